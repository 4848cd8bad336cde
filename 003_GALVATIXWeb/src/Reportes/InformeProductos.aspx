<%@ Page Title="GALVATIX - Informe de productos" Language="C#" MasterPageFile="~/MasterPage.Master" AutoEventWireup="true" CodeBehind="InformeProductos.aspx.cs" Inherits="GALVATIX.Web.Reportes.InformeProductos" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolderMain" runat="server">
    <table id="HeaderTable">
        <tr><td><h2>Informe de productos</h2></td></tr>
    </table>
    <rsweb:ReportViewer ID="ReportViewer1" runat="server" Visible="false" Width="100%" />
    <asp:ObjectDataSource ID="odsProductos" runat="server" TypeName="GALVATIX.DL.ProductoRepository" SelectMethod="GetProductosParaReporte" />
</asp:Content>
