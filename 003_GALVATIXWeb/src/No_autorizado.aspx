<%@ Page Title="GALVATIX - No autorizado" Language="C#" MasterPageFile="~/MasterPage.Master" AutoEventWireup="true" CodeBehind="No_autorizado.aspx.cs" Inherits="GALVATIX.Web.No_autorizado" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolderMain" runat="server">
    <h2><asp:Label ID="Label1" runat="server" Text="Acceso no autorizado" /></h2>
    <p><asp:Label ID="Label3" runat="server" Text="Su usuario no tiene permiso para abrir esa página. Si lo necesita, pídalo a un administrador." /></p>
</asp:Content>
