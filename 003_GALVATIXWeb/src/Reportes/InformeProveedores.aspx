<%@ Page Title="GALVATIX - Informe de proveedores" Language="C#" MasterPageFile="~/MasterPage.Master" AutoEventWireup="true" CodeBehind="InformeProveedores.aspx.cs" Inherits="GALVATIX.Web.Reportes.InformeProveedores" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolderMain" runat="server">
    <table id="HeaderTable">
        <tr><td><h2>Informe de proveedores</h2></td></tr>
    </table>
    <rsweb:ReportViewer ID="ReportViewer1" runat="server" Visible="false" Width="100%" />
    <asp:ObjectDataSource ID="odsProveedores" runat="server" TypeName="GALVATIX.DL.ProveedorRepository" SelectMethod="GetProveedoresParaReporte" />
</asp:Content>
