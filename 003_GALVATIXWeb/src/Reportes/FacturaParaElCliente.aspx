<%@ Page Title="GALVATIX - Imprimir factura" Language="C#" MasterPageFile="~/MasterPage.Master" AutoEventWireup="true" CodeBehind="FacturaParaElCliente.aspx.cs" Inherits="GALVATIX.Web.Reportes.FacturaParaElCliente" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolderMain" runat="server">
    <table id="HeaderTable" runat="server">
        <tr><td><h2>Imprimir factura para el cliente</h2></td></tr>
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
                    <asp:ListItem Value="fechaEmision" Text="Fecha de emisión" />
                    <asp:ListItem Value="cliente" Text="Cliente" />
                </asp:DropDownList></td>
        </tr>
    </table>
    <table id="GridViewTable" runat="server">
        <tr><td>
            <asp:GridView ID="GridView1" runat="server" DataSourceID="odsGeneral" AutoGenerateColumns="false" DataKeyNames="FacturaID"
                OnSelectedIndexChanged="GridView1_SelectedIndexChanged" EmptyDataText="No hay facturas emitidas">
                <Columns>
                    <asp:CommandField ShowSelectButton="true" SelectText="Seleccionar" />
                    <asp:BoundField DataField="FacturaID" HeaderText="Código" />
                    <asp:TemplateField HeaderText="Número"><ItemTemplate><%# Eval("AñoFiscal") %>/<%# Eval("Numero") %></ItemTemplate></asp:TemplateField>
                    <asp:BoundField DataField="FechaEmision" HeaderText="Fecha" DataFormatString="{0:d}" />
                    <asp:TemplateField HeaderText="Cliente"><ItemTemplate><%# Eval("Cliente.Denominacion") %></ItemTemplate></asp:TemplateField>
                    <asp:BoundField DataField="Descripcion" HeaderText="Descripción" />
                    <asp:BoundField DataField="Importe" HeaderText="Base" DataFormatString="{0:N2}" />
                    <asp:BoundField DataField="ImporteTotal" HeaderText="Total" DataFormatString="{0:N2}" />
                </Columns>
            </asp:GridView>
            <asp:GridView ID="GridViewUnico" runat="server" DataSourceID="odsUnaFactura" AutoGenerateColumns="false" DataKeyNames="FacturaID"
                OnRowCommand="GridViewUnico_RowCommand" Visible="false">
                <Columns>
                    <asp:ButtonField ButtonType="Button" CommandName="Imprimir" Text="Imprimir" />
                    <asp:BoundField DataField="FacturaID" HeaderText="Código" />
                    <asp:TemplateField HeaderText="Número"><ItemTemplate><%# Eval("AñoFiscal") %>/<%# Eval("Numero") %></ItemTemplate></asp:TemplateField>
                    <asp:BoundField DataField="FechaEmision" HeaderText="Fecha" DataFormatString="{0:d}" />
                    <asp:TemplateField HeaderText="Cliente"><ItemTemplate><%# Eval("Cliente.Denominacion") %></ItemTemplate></asp:TemplateField>
                    <asp:BoundField DataField="Descripcion" HeaderText="Descripción" />
                    <asp:BoundField DataField="Importe" HeaderText="Base" DataFormatString="{0:N2}" />
                    <asp:BoundField DataField="ImporteIva" HeaderText="IVA" DataFormatString="{0:N2}" />
                    <asp:BoundField DataField="ImporteTotal" HeaderText="Total" DataFormatString="{0:N2}" />
                </Columns>
            </asp:GridView>
        </td></tr>
    </table>
    <table id="LineasTable" runat="server">
        <tr><td>
            <asp:GridView ID="GridView2" runat="server" DataSourceID="odsGeneralLineas" AutoGenerateColumns="false" DataKeyNames="LineaID"
                OnRowDataBound="GridView2_RowDataBound" OnPreRender="GridView2_PreRender" Visible="false" EmptyDataText="La factura no tiene líneas">
                <Columns>
                    <asp:BoundField DataField="Orden" HeaderText="Orden" />
                    <asp:BoundField DataField="Texto" HeaderText="Texto" />
                    <asp:BoundField DataField="Importe" HeaderText="Importe" DataFormatString="{0:N2}" />
                </Columns>
            </asp:GridView>
        </td></tr>
    </table>
    <rsweb:ReportViewer ID="ReportViewer1" runat="server" Visible="false" />
    <asp:ObjectDataSource ID="odsGeneral" runat="server" TypeName="GALVATIX.DL.FacturaRepository" SelectMethod="GetFacturasEmitidasConLineas">
        <SelectParameters>
            <asp:ControlParameter Name="Descripcion" ControlID="txtFilter" PropertyName="Text" Type="String" />
            <asp:ControlParameter Name="OrdenarPor" ControlID="ddlOrdenar" PropertyName="SelectedValue" Type="String" />
        </SelectParameters>
    </asp:ObjectDataSource>
    <asp:ObjectDataSource ID="odsUnaFactura" runat="server" TypeName="GALVATIX.DL.FacturaRepository" SelectMethod="GetFacturaConLineas">
        <SelectParameters>
            <asp:ControlParameter Name="FacturaID" ControlID="GridView1" PropertyName="SelectedValue" Type="Int32" />
        </SelectParameters>
    </asp:ObjectDataSource>
    <asp:ObjectDataSource ID="odsGeneralLineas" runat="server" TypeName="GALVATIX.DL.LineaFacturaRepository" SelectMethod="GetLineasFactura">
        <SelectParameters>
            <asp:ControlParameter Name="FacturaID" ControlID="GridView1" PropertyName="SelectedValue" Type="Int32" />
        </SelectParameters>
    </asp:ObjectDataSource>
    <asp:ObjectDataSource ID="odsFactura" runat="server" TypeName="GALVATIX.DL.FacturaRepository" SelectMethod="GetUnaFacturaParaImprimir">
        <SelectParameters>
            <asp:ControlParameter Name="FacturaID" ControlID="GridView1" PropertyName="SelectedValue" Type="Int32" />
        </SelectParameters>
    </asp:ObjectDataSource>
    <asp:ObjectDataSource ID="odsDatosPropios" runat="server" TypeName="GALVATIX.DL.DatoPropioRepository" SelectMethod="GetDatosPropiosParaReporte" />
</asp:Content>
