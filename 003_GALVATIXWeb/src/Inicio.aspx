<%@ Page Title="GALVATIX - Inicio" Language="C#" MasterPageFile="~/MasterPage.Master" AutoEventWireup="true" CodeBehind="Inicio.aspx.cs" Inherits="GALVATIX.Web.Inicio" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolderMain" runat="server">
    <asp:ScriptManagerProxy ID="ScriptManagerProxy1" runat="server" />
    <h2>Bienvenido</h2>
    <table id="SearchTable" runat="server">
        <tr>
            <td><asp:Label ID="lblUsuario" runat="server" Text="Usuario" /></td>
            <td><asp:TextBox ID="AliasTextBox" runat="server" ReadOnly="true" /></td>
        </tr>
        <tr>
            <td><asp:Label ID="lblUltima" runat="server" Text="Última entrada" /></td>
            <td><asp:TextBox ID="UltimaEntrada" runat="server" ReadOnly="true" Width="300px" Text="Es su primera entrada" /></td>
        </tr>
    </table>
</asp:Content>
