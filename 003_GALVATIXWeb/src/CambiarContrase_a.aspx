<%@ Page Title="GALVATIX - Cambiar contraseña" Language="C#" MasterPageFile="~/MasterPage.Master" AutoEventWireup="true" CodeBehind="CambiarContrase_a.aspx.cs" Inherits="GALVATIX.Web.CambiarContraseña" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolderMain" runat="server">
    <p>Su contraseña ha vencido: vuelva a entrar para cambiarla.</p>
</asp:Content>
