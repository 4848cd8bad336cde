<%@ Page Title="GALVATIX - Error" Language="C#" MasterPageFile="~/MasterPage.Master" AutoEventWireup="true" CodeBehind="Oops.aspx.cs" Inherits="GALVATIX.Web.ErrorPages.Oops" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolderMain" runat="server">
    <h2><asp:Label ID="Label1" runat="server" Text="Se ha producido un error inesperado" /></h2>
    <p><asp:Label ID="Label2" runat="server" Text="Página:" /> <asp:Label ID="lblPagina" runat="server" /></p>
    <p><asp:Label ID="Label3" runat="server" Text="El error ha quedado registrado." /></p>
    <p><asp:Label ID="Label4" runat="server" Text="Vuelva a intentarlo y, si se repite, avise a un administrador." /></p>
</asp:Content>
