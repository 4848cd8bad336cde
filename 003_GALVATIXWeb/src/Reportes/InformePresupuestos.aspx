<%@ Page Title="GALVATIX - Informe de presupuestos" Language="C#" MasterPageFile="~/MasterPage.Master" AutoEventWireup="true" CodeBehind="InformePresupuestos.aspx.cs" Inherits="GALVATIX.Web.Reportes.InformePresupuestos" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolderMain" runat="server">
    <table id="HeaderTable" runat="server">
        <tr><td><h2>Informe de presupuestos</h2></td></tr>
    </table>
    <asp:ValidationSummary ID="ValidationSummaryMessage" runat="server" ForeColor="Red" />
    <table id="SearchTable" runat="server">
        <tr>
            <td><asp:Label ID="lblFechaDesde" runat="server" Text="Fecha desde" /></td>
            <td><asp:TextBox ID="FechaDesdeTextBox" runat="server" />
                <asp:ImageButton ID="ImageButton_FechaDesdeTextBox" runat="server" ImageUrl="~/Imagenes/Calendario.png" CausesValidation="false" />
                <ajaxToolkit:CalendarExtender ID="CalendarExtender_FechaDesdeTextBox" runat="server" TargetControlID="FechaDesdeTextBox" PopupButtonID="ImageButton_FechaDesdeTextBox" Format="dd/MM/yyyy" />
                <asp:RequiredFieldValidator ID="RequiredFieldValidator_FechaDesdeTextBox" runat="server" ControlToValidate="FechaDesdeTextBox" ErrorMessage="La fecha desde es obligatoria" Text="*" ForeColor="Red" />
                <asp:CompareValidator ID="CompareValidator_FechaCreacionTextBox" runat="server" ControlToValidate="FechaDesdeTextBox" Operator="DataTypeCheck" Type="Date" ErrorMessage="La fecha desde no es una fecha válida (dd/mm/aaaa)" Text="*" ForeColor="Red" /></td>
        </tr>
        <tr>
            <td><asp:Label ID="lblFechaHasta" runat="server" Text="Fecha hasta" /></td>
            <td><asp:TextBox ID="FechaHastaTextBox" runat="server" />
                <asp:ImageButton ID="ImageButton_FechaHastaTextBox" runat="server" ImageUrl="~/Imagenes/Calendario.png" CausesValidation="false" />
                <ajaxToolkit:CalendarExtender ID="CalendarExtender_FechaHastaTextBox" runat="server" TargetControlID="FechaHastaTextBox" PopupButtonID="ImageButton_FechaHastaTextBox" Format="dd/MM/yyyy" />
                <asp:RequiredFieldValidator ID="RequiredFieldValidator_FechaHastaTextBox" runat="server" ControlToValidate="FechaHastaTextBox" ErrorMessage="La fecha hasta es obligatoria" Text="*" ForeColor="Red" />
                <asp:CompareValidator ID="CompareValidator_FechaHastaTextBox" runat="server" ControlToValidate="FechaHastaTextBox" Operator="DataTypeCheck" Type="Date" ErrorMessage="La fecha hasta no es una fecha válida (dd/mm/aaaa)" Text="*" ForeColor="Red" />
                <asp:CompareValidator ID="CompareValidator2_FechaHastaTextBox" runat="server" ControlToValidate="FechaHastaTextBox" ControlToCompare="FechaDesdeTextBox" Operator="GreaterThanEqual" Type="Date" ErrorMessage="La fecha hasta no puede ser anterior a la fecha desde" Text="*" ForeColor="Red" /></td>
        </tr>
        <tr>
            <td><asp:Label ID="lblObservaciones" runat="server" Text="Mostrar observaciones" /></td>
            <td><asp:CheckBox ID="ObservacionesCheckBox" runat="server" /></td>
        </tr>
        <tr>
            <td><asp:Label ID="lblLineas" runat="server" Text="Mostrar líneas" /></td>
            <td><asp:CheckBox ID="LineasCheckBox" runat="server" Checked="true" /></td>
        </tr>
        <tr>
            <td><asp:Label ID="Label1" runat="server" Text="Aceptados no facturados" /></td>
            <td><asp:CheckBox ID="AceptadosNoFacturadosCheckBox" runat="server" Checked="true" /></td>
        </tr>
        <tr>
            <td><asp:Label ID="Label2" runat="server" Text="Facturados" /></td>
            <td><asp:CheckBox ID="FacturadosCheckBox" runat="server" Checked="true" /></td>
        </tr>
        <tr>
            <td><asp:Label ID="Label3" runat="server" Text="No aceptados" /></td>
            <td><asp:CheckBox ID="NoAceptadosCheckBox" runat="server" Checked="true" /></td>
        </tr>
        <tr><td colspan="2"><asp:Button ID="btnMostrar" runat="server" Text="Mostrar informe" OnClick="btnMostrar_Click" /></td></tr>
    </table>
    <rsweb:ReportViewer ID="ReportViewer1" runat="server" Visible="false" />
    <asp:ObjectDataSource ID="odsPresupuestos" runat="server" TypeName="GALVATIX.DL.PresupuestoRepository" SelectMethod="GetPresupuestosParaReporte" />
</asp:Content>
