<%@ Page Title="GALVATIX - Informe de datos propios" Language="C#" MasterPageFile="~/MasterPage.Master" AutoEventWireup="true" CodeBehind="InformeDatosPropios.aspx.cs" Inherits="GALVATIX.Web.Reportes.InformeDatosPropios" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolderMain" runat="server">
    <table id="HeaderTable">
        <tr><td><h2>Informe de datos propios</h2></td></tr>
    </table>
    <rsweb:ReportViewer ID="ReportViewer1" runat="server" Visible="false" Width="100%" />
    <asp:ObjectDataSource ID="odsDatosPropios" runat="server" TypeName="GALVATIX.DL.DatoPropioRepository" SelectMethod="GetDatosPropiosParaReporte" />
</asp:Content>
