<%@ Page Title="GALVATIX - Cobro de facturas" Language="C#" MasterPageFile="~/MasterPage.Master" AutoEventWireup="true" CodeBehind="GestionPagoFacturas.aspx.cs" Inherits="GALVATIX.Web.Gestion.GestionPagoFacturas" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolderMain" runat="server">
    <table id="HeaderTable" runat="server">
        <tr><td><h2>Cobro de facturas</h2></td></tr>
    </table>
    <asp:ValidationSummary ID="ValidationSummaryMessage" runat="server" ForeColor="Red" />
    <table id="SearchTable" runat="server">
        <tr>
            <td><asp:Label ID="lblFilter" runat="server" Text="Descripción" /></td>
            <td><asp:TextBox ID="txtFilter" runat="server" /></td>
            <td><asp:Button ID="btnFilter" runat="server" Text="Filtrar" OnClick="btnFilter_Click" CausesValidation="false" /></td>
            <td><asp:Label ID="lblOrdenarPor" runat="server" Text="Ordenar por" /></td>
            <td><asp:DropDownList ID="ddlOrdenar" runat="server" AutoPostBack="true">
                    <asp:ListItem Value="descripcion" Text="Descripción" />
                    <asp:ListItem Value="facturaID" Text="Código" />
                    <asp:ListItem Value="cliente" Text="Cliente" />
                    <asp:ListItem Value="fechaEmision" Text="Fecha de emisión" />
                </asp:DropDownList></td>
        </tr>
    </table>
    <table id="GridViewTable" runat="server">
        <tr><td>
            <asp:GridView ID="GridView1" runat="server" DataSourceID="odsGeneral" AutoGenerateColumns="false" DataKeyNames="FacturaID"
                OnSelectedIndexChanged="GridView1_SelectedIndexChanged" OnRowDataBound="GridView1_RowDataBound" EmptyDataText="No hay facturas pendientes de cobro">
                <Columns>
                    <asp:CommandField ShowSelectButton="true" SelectText="Cobrar" />
                    <asp:BoundField DataField="FacturaID" HeaderText="Código" />
                    <asp:BoundField DataField="AñoFiscal" HeaderText="Año" />
                    <asp:BoundField DataField="Numero" HeaderText="Número" />
                    <asp:TemplateField HeaderText="Cliente"><ItemTemplate><%# Eval("Cliente.Denominacion") %></ItemTemplate></asp:TemplateField>
                    <asp:BoundField DataField="FechaEmision" HeaderText="Fecha de emisión" DataFormatString="{0:d}" />
                    <asp:BoundField DataField="Descripcion" HeaderText="Descripción" />
                    <asp:BoundField DataField="ImporteTotal" HeaderText="Total" DataFormatString="{0:N2}" />
                    <asp:BoundField DataField="ImportePagado" HeaderText="Pagado" DataFormatString="{0:N2}" />
                </Columns>
            </asp:GridView>
        </td></tr>
    </table>
    <table id="BodyTable" runat="server">
        <tr><td>
            <asp:FormView ID="FormView1" runat="server" DataSourceID="odsDetalle" DataKeyNames="FacturaID" Visible="false"
                OnItemCommand="FormView1_ItemCommand" OnItemUpdating="FormView1_ItemUpdating" OnItemUpdated="FormView1_ItemUpdated" OnDataBound="FormView1_DataBound">
                <EditItemTemplate>
                    <table>
                        <tr><td>Factura</td><td><asp:Label ID="NumeroLabel" runat="server" Text='<%# Eval("Numero") + "/" + Eval("AñoFiscal") %>' /></td></tr>
                        <tr><td>Descripción</td><td><asp:Label ID="DescripcionLabel" runat="server" Text='<%# Eval("Descripcion") %>' /></td></tr>
                        <tr><td>Total</td><td><asp:Label ID="ImporteTotalLabel" runat="server" Text='<%# Eval("ImporteTotal", "{0:N2}") %>' /></td></tr>
                        <tr><td>Importe pagado</td>
                            <td><asp:TextBox ID="ImportePagadoTextBox" runat="server" Text='<%# Bind("ImportePagado", "{0:0.00}") %>' Width="100px" />
                                <asp:RequiredFieldValidator ID="RequiredFieldValidator_ImportePagadoTextBox" runat="server" ControlToValidate="ImportePagadoTextBox" ErrorMessage="El importe pagado es obligatorio" Text="*" ForeColor="Red" />
                                <asp:CompareValidator ID="CompareValidator_ImportePagadoTextBox" runat="server" ControlToValidate="ImportePagadoTextBox" Operator="DataTypeCheck" Type="Double" ErrorMessage="El importe pagado debe ser un número" Text="*" ForeColor="Red" /></td></tr>
                    </table>
                    <asp:Button ID="UpdateButton" runat="server" CommandName="Update" Text="Guardar" />
                    <asp:Button ID="UpdateCancelButton" runat="server" CommandName="Cancel" Text="Cancelar" CausesValidation="false" />
                </EditItemTemplate>
            </asp:FormView>
        </td></tr>
    </table>
    <asp:ObjectDataSource ID="odsGeneral" runat="server" TypeName="GALVATIX.DL.FacturaRepository" SelectMethod="GetFacturasEmitidasPendientesDePago">
        <SelectParameters>
            <asp:ControlParameter Name="Descripcion" ControlID="txtFilter" PropertyName="Text" Type="String" />
            <asp:ControlParameter Name="OrdenarPor" ControlID="ddlOrdenar" PropertyName="SelectedValue" Type="String" />
        </SelectParameters>
    </asp:ObjectDataSource>
    <asp:ObjectDataSource ID="odsDetalle" runat="server" TypeName="GALVATIX.DL.FacturaRepository" SelectMethod="ObtenerPorID"
        UpdateMethod="Actualizar_pago" OnUpdated="odsDetalle_Updated">
        <SelectParameters>
            <asp:ControlParameter Name="FacturaID" ControlID="GridView1" PropertyName="SelectedValue" Type="Int32" />
        </SelectParameters>
        <UpdateParameters>
            <asp:Parameter Name="FacturaID" Type="Int32" />
            <asp:Parameter Name="ImportePagado" Type="Decimal" />
        </UpdateParameters>
    </asp:ObjectDataSource>
</asp:Content>
