<%@ Page Title="GALVATIX - Informe de clientes" Language="C#" MasterPageFile="~/MasterPage.Master" AutoEventWireup="true" CodeBehind="InformeClientes.aspx.cs" Inherits="GALVATIX.Web.Reportes.InformeClientes" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolderMain" runat="server">
    <table id="HeaderTable">
        <tr><td><h2>Informe de clientes</h2></td></tr>
    </table>
    <rsweb:ReportViewer ID="ReportViewer1" runat="server" Visible="false" Width="100%" />
    <asp:ObjectDataSource ID="odsClientes" runat="server" TypeName="GALVATIX.DL.ClienteRepository" SelectMethod="GetClientesParaReporte" />
</asp:Content>
