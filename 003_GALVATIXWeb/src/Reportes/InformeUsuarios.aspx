<%@ Page Title="GALVATIX - Informe de usuarios" Language="C#" MasterPageFile="~/MasterPage.Master" AutoEventWireup="true" CodeBehind="InformeUsuarios.aspx.cs" Inherits="GALVATIX.Web.Reportes.InformeUsuarios" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolderMain" runat="server">
    <table id="HeaderTable">
        <tr><td><h2>Informe de usuarios</h2></td></tr>
    </table>
    <rsweb:ReportViewer ID="ReportViewer1" runat="server" Visible="false" Width="100%" />
    <asp:ObjectDataSource ID="odsUsuarios" runat="server" TypeName="GALVATIX.DL.UsuarioRepository" SelectMethod="GetUsuarios" />
</asp:Content>
