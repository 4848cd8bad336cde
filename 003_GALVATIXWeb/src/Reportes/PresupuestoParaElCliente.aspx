<%@ Page Title="GALVATIX - Imprimir presupuesto" Language="C#" MasterPageFile="~/MasterPage.Master" AutoEventWireup="true" CodeBehind="PresupuestoParaElCliente.aspx.cs" Inherits="GALVATIX.Web.Reportes.PresupuestoParaElCliente" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolderMain" runat="server">
    <table id="HeaderTable" runat="server">
        <tr><td><h2>Imprimir presupuesto para el cliente</h2></td></tr>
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
                    <asp:ListItem Value="presupuestoID" Text="Número" />
                    <asp:ListItem Value="fechaCreacion" Text="Fecha" />
                    <asp:ListItem Value="cliente" Text="Cliente" />
                    <asp:ListItem Value="aceptado" Text="Aceptado" />
                </asp:DropDownList></td>
        </tr>
    </table>
    <table id="GridViewTable" runat="server">
        <tr><td>
            <asp:GridView ID="GridView1" runat="server" DataSourceID="odsGeneral" AutoGenerateColumns="false" DataKeyNames="PresupuestoID"
                OnSelectedIndexChanged="GridView1_SelectedIndexChanged" EmptyDataText="No hay presupuestos">
                <Columns>
                    <asp:CommandField ShowSelectButton="true" SelectText="Seleccionar" />
                    <asp:BoundField DataField="PresupuestoID" HeaderText="Número" />
                    <asp:BoundField DataField="FechaCreacion" HeaderText="Fecha" DataFormatString="{0:d}" />
                    <asp:TemplateField HeaderText="Cliente"><ItemTemplate><%# Eval("Cliente.Denominacion") %></ItemTemplate></asp:TemplateField>
                    <asp:BoundField DataField="Descripcion" HeaderText="Descripción" />
                    <asp:CheckBoxField DataField="Aceptado" HeaderText="Aceptado" />
                    <asp:CheckBoxField DataField="Facturado" HeaderText="Facturado" />
                    <asp:BoundField DataField="Importe" HeaderText="Importe" DataFormatString="{0:N2}" />
                </Columns>
            </asp:GridView>
            <asp:GridView ID="GridViewUnico" runat="server" DataSourceID="odsUnPresupuesto" AutoGenerateColumns="false" DataKeyNames="PresupuestoID"
                OnRowCommand="GridViewUnico_RowCommand" Visible="false">
                <Columns>
                    <asp:ButtonField ButtonType="Button" CommandName="Imprimir" Text="Imprimir" />
                    <asp:BoundField DataField="PresupuestoID" HeaderText="Número" />
                    <asp:BoundField DataField="FechaCreacion" HeaderText="Fecha" DataFormatString="{0:d}" />
                    <asp:BoundField DataField="ValidoHasta" HeaderText="Válido hasta" DataFormatString="{0:d}" />
                    <asp:TemplateField HeaderText="Cliente"><ItemTemplate><%# Eval("Cliente.Denominacion") %></ItemTemplate></asp:TemplateField>
                    <asp:BoundField DataField="Descripcion" HeaderText="Descripción" />
                    <asp:BoundField DataField="DescuentoAplicado" HeaderText="Descuento %" />
                    <asp:BoundField DataField="Importe" HeaderText="Importe" DataFormatString="{0:N2}" />
                </Columns>
            </asp:GridView>
        </td></tr>
    </table>
    <table id="LineasTable" runat="server">
        <tr><td>
            <asp:GridView ID="GridView2" runat="server" DataSourceID="odsGeneralLineas" AutoGenerateColumns="false" DataKeyNames="LineaID"
                OnRowDataBound="GridView2_RowDataBound" OnPreRender="GridView2_PreRender" Visible="false" EmptyDataText="El presupuesto no tiene líneas">
                <Columns>
                    <asp:BoundField DataField="Orden" HeaderText="Orden" />
                    <asp:TemplateField HeaderText="Producto"><ItemTemplate><%# Eval("Producto.Nombre") %></ItemTemplate></asp:TemplateField>
                    <asp:BoundField DataField="Texto" HeaderText="Texto" />
                    <asp:BoundField DataField="Cantidad" HeaderText="Cantidad" DataFormatString="{0:N2}" />
                    <asp:BoundField DataField="Precio" HeaderText="Precio" DataFormatString="{0:N2}" />
                </Columns>
            </asp:GridView>
        </td></tr>
    </table>
    <rsweb:ReportViewer ID="ReportViewer1" runat="server" Visible="false" />
    <asp:ObjectDataSource ID="odsGeneral" runat="server" TypeName="GALVATIX.DL.PresupuestoRepository" SelectMethod="GetPresupuestos">
        <SelectParameters>
            <asp:ControlParameter Name="Descripcion" ControlID="txtFilter" PropertyName="Text" Type="String" />
            <asp:ControlParameter Name="OrdenarPor" ControlID="ddlOrdenar" PropertyName="SelectedValue" Type="String" />
        </SelectParameters>
    </asp:ObjectDataSource>
    <asp:ObjectDataSource ID="odsUnPresupuesto" runat="server" TypeName="GALVATIX.DL.PresupuestoRepository" SelectMethod="GetUnPresupuestoSinAceptarConLineas">
        <SelectParameters>
            <asp:ControlParameter Name="PresupuestoID" ControlID="GridView1" PropertyName="SelectedValue" Type="Int32" />
        </SelectParameters>
    </asp:ObjectDataSource>
    <asp:ObjectDataSource ID="odsGeneralLineas" runat="server" TypeName="GALVATIX.DL.LineaPresupuestoRepository" SelectMethod="GetLineasPresupuesto" OnDeleted="odsGeneralLineas_Deleted">
        <SelectParameters>
            <asp:ControlParameter Name="PresupuestoID" ControlID="GridView1" PropertyName="SelectedValue" Type="Int32" />
        </SelectParameters>
    </asp:ObjectDataSource>
    <asp:ObjectDataSource ID="odsDetalle" runat="server" TypeName="GALVATIX.DL.PresupuestoRepository" SelectMethod="ObtenerPorID" OnInserted="odsDetalle_Inserted" OnUpdated="odsDetalle_Updated">
        <SelectParameters>
            <asp:ControlParameter Name="PresupuestoID" ControlID="GridView1" PropertyName="SelectedValue" Type="Int32" />
        </SelectParameters>
    </asp:ObjectDataSource>
    <asp:ObjectDataSource ID="odsPresupuesto" runat="server" TypeName="GALVATIX.DL.PresupuestoRepository" SelectMethod="GetUnPresupuestosParaImprimir">
        <SelectParameters>
            <asp:ControlParameter Name="PresupuestoID" ControlID="GridView1" PropertyName="SelectedValue" Type="Int32" />
        </SelectParameters>
    </asp:ObjectDataSource>
    <asp:ObjectDataSource ID="odsDatosPropios" runat="server" TypeName="GALVATIX.DL.DatoPropioRepository" SelectMethod="GetDatosPropiosParaReporte" />
</asp:Content>
