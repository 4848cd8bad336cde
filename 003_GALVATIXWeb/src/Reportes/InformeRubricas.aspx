<%@ Page Title="GALVATIX - Informe de rúbricas de gasto" Language="C#" MasterPageFile="~/MasterPage.Master" AutoEventWireup="true" CodeBehind="InformeRubricas.aspx.cs" Inherits="GALVATIX.Web.Reportes.InformeRubricas" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolderMain" runat="server">
    <table id="HeaderTable">
        <tr><td><h2>Informe de rúbricas de gasto</h2></td></tr>
    </table>
    <rsweb:ReportViewer ID="ReportViewer1" runat="server" Visible="false" Width="100%" />
    <asp:ObjectDataSource ID="odsRubricas" runat="server" TypeName="GALVATIX.DL.RubricaRepository" SelectMethod="GetRubricas" />
</asp:Content>
