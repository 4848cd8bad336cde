<%@ Page Title="GALVATIX - Líneas de factura" Language="C#" MasterPageFile="~/MasterPage.Master" AutoEventWireup="true" CodeBehind="GestionLineasFactura.aspx.cs" Inherits="GALVATIX.Web.Gestion.GestionLineasFactura" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolderMain" runat="server">
    <table id="HeaderTable" runat="server">
        <tr><td><h2>Líneas de factura</h2></td></tr>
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
                    <asp:ListItem Value="fechaEmision" Text="Fecha" />
                </asp:DropDownList></td>
        </tr>
    </table>
    <table id="GridViewTable" runat="server">
        <tr><td>
            <asp:GridView ID="GridView1" runat="server" DataSourceID="odsGeneral" AutoGenerateColumns="false" DataKeyNames="FacturaID"
                OnSelectedIndexChanged="GridView1_SelectedIndexChanged" EmptyDataText="No hay facturas sin emitir">
                <Columns>
                    <asp:CommandField ShowSelectButton="true" SelectText="Seleccionar" />
                    <asp:BoundField DataField="FacturaID" HeaderText="Código" />
                    <asp:TemplateField HeaderText="Cliente"><ItemTemplate><%# Eval("Cliente.Denominacion") %></ItemTemplate></asp:TemplateField>
                    <asp:BoundField DataField="FechaEmision" HeaderText="Fecha" DataFormatString="{0:d}" />
                    <asp:BoundField DataField="Descripcion" HeaderText="Descripción" />
                    <asp:BoundField DataField="ImporteTotal" HeaderText="Total" DataFormatString="{0:N2}" />
                </Columns>
            </asp:GridView>
            <asp:GridView ID="GridViewUnico" runat="server" DataSourceID="odsUnaFactura" AutoGenerateColumns="false" DataKeyNames="FacturaID"
                OnRowCommand="GridViewUnico_RowCommand" Visible="false">
                <Columns>
                    <asp:ButtonField CommandName="NuevaLinea" Text="Nueva línea" />
                    <asp:BoundField DataField="FacturaID" HeaderText="Código" />
                    <asp:TemplateField HeaderText="Cliente"><ItemTemplate><%# Eval("Cliente.Denominacion") %></ItemTemplate></asp:TemplateField>
                    <asp:BoundField DataField="Descripcion" HeaderText="Descripción" />
                    <asp:BoundField DataField="Importe" HeaderText="Importe" DataFormatString="{0:N2}" />
                    <asp:BoundField DataField="TipoIVA" HeaderText="% IVA" />
                    <asp:BoundField DataField="ImporteIva" HeaderText="IVA" DataFormatString="{0:N2}" />
                    <asp:BoundField DataField="ImporteTotal" HeaderText="Total" DataFormatString="{0:N2}" />
                </Columns>
            </asp:GridView>
        </td></tr>
    </table>
    <table id="FormViewTable" runat="server">
        <tr><td>
            <asp:FormView ID="FormView1" runat="server" DataSourceID="odsDetalle" DataKeyNames="LineaID" Visible="false"
                OnItemCommand="FormView1_ItemCommand" OnItemInserting="FormView1_ItemInserting" OnItemInserted="FormView1_ItemInserted"
                OnItemUpdating="FormView1_ItemUpdating" OnItemUpdated="FormView1_ItemUpdated" OnDataBound="FormView1_DataBound">
                <EditItemTemplate>
                    <table>
                        <tr><td>Orden</td>
                            <td><asp:TextBox ID="OrdenTextBox" runat="server" Text='<%# Bind("Orden") %>' Width="60px" />
                                <asp:RequiredFieldValidator ID="RequiredFieldValidator_OrdenTextBox" runat="server" ControlToValidate="OrdenTextBox" ErrorMessage="El orden es obligatorio" Text="*" ForeColor="Red" />
                                <asp:CompareValidator ID="CompareValidator_OrdenTextBox" runat="server" ControlToValidate="OrdenTextBox" Operator="DataTypeCheck" Type="Integer" ErrorMessage="El orden debe ser un número entero" Text="*" ForeColor="Red" /></td></tr>
                        <tr><td>Texto</td>
                            <td><asp:TextBox ID="TextoTextBox" runat="server" Text='<%# Bind("Texto") %>' Width="400px" />
                                <asp:RequiredFieldValidator ID="RequiredFieldValidator_TextoTextBox" runat="server" ControlToValidate="TextoTextBox" ErrorMessage="El texto es obligatorio" Text="*" ForeColor="Red" /></td></tr>
                        <tr><td>Importe</td>
                            <td><asp:TextBox ID="ImporteTextBox" runat="server" Text='<%# Bind("Importe", "{0:0.00}") %>' Width="100px" />
                                <asp:RequiredFieldValidator ID="RequiredFieldValidator_ImporteTextBox" runat="server" ControlToValidate="ImporteTextBox" ErrorMessage="El importe es obligatorio" Text="*" ForeColor="Red" />
                                <asp:CompareValidator ID="CompareValidator_ImporteTextBox" runat="server" ControlToValidate="ImporteTextBox" Operator="DataTypeCheck" Type="Double" ErrorMessage="El importe debe ser un número" Text="*" ForeColor="Red" /></td></tr>
                    </table>
                    <asp:Button ID="UpdateButton" runat="server" CommandName="Update" Text="Guardar" />
                    <asp:Button ID="UpdateCancelButton" runat="server" CommandName="Cancel" Text="Cancelar" CausesValidation="false" />
                </EditItemTemplate>
                <InsertItemTemplate>
                    <table>
                        <tr><td>Texto</td>
                            <td><asp:TextBox ID="TextoTextBox" runat="server" Text='<%# Bind("Texto") %>' Width="400px" />
                                <asp:RequiredFieldValidator ID="RequiredFieldValidator_TextoTextBox" runat="server" ControlToValidate="TextoTextBox" ErrorMessage="El texto es obligatorio" Text="*" ForeColor="Red" /></td></tr>
                        <tr><td>Importe</td>
                            <td><asp:TextBox ID="ImporteTextBox" runat="server" Text='<%# Bind("Importe") %>' Width="100px" />
                                <asp:RequiredFieldValidator ID="RequiredFieldValidator_ImporteTextBox" runat="server" ControlToValidate="ImporteTextBox" ErrorMessage="El importe es obligatorio" Text="*" ForeColor="Red" />
                                <asp:CompareValidator ID="CompareValidator_ImporteTextBox" runat="server" ControlToValidate="ImporteTextBox" Operator="DataTypeCheck" Type="Double" ErrorMessage="El importe debe ser un número" Text="*" ForeColor="Red" /></td></tr>
                    </table>
                    <asp:Button ID="InsertButton" runat="server" CommandName="Insert" Text="Añadir" />
                    <asp:Button ID="InsertCancelButton" runat="server" CommandName="Cancel" Text="Cancelar" CausesValidation="false" />
                </InsertItemTemplate>
            </asp:FormView>
        </td></tr>
    </table>
    <table id="LineasTable" runat="server">
        <tr><td>
            <asp:GridView ID="GridView2" runat="server" DataSourceID="odsGeneralLineas" AutoGenerateColumns="false" DataKeyNames="LineaID"
                OnRowDeleting="GridView2_RowDeleting" OnRowDeleted="GridView2_RowDeleted" OnSelectedIndexChanged="GridView2_SelectedIndexChanged"
                OnRowDataBound="GridView2_RowDataBound" OnPreRender="GridView2_PreRender" EmptyDataText="La factura no tiene líneas" Visible="false">
                <Columns>
                    <asp:CommandField ButtonType="Image" ShowDeleteButton="true" DeleteImageUrl="~/Imagenes/Borrar.png" DeleteText="Borrar" />
                    <asp:CommandField ShowSelectButton="true" SelectText="Modificar" />
                    <asp:BoundField DataField="Orden" HeaderText="Orden" />
                    <asp:BoundField DataField="Texto" HeaderText="Texto" />
                    <asp:BoundField DataField="Importe" HeaderText="Importe" DataFormatString="{0:N2}" />
                </Columns>
            </asp:GridView>
        </td></tr>
    </table>
    <asp:ObjectDataSource ID="odsGeneral" runat="server" TypeName="GALVATIX.DL.FacturaRepository" SelectMethod="GetFacturasSinEmitirConLineas">
        <SelectParameters>
            <asp:ControlParameter Name="Descripcion" ControlID="txtFilter" PropertyName="Text" Type="String" />
            <asp:ControlParameter Name="OrdenarPor" ControlID="ddlOrdenar" PropertyName="SelectedValue" Type="String" />
        </SelectParameters>
    </asp:ObjectDataSource>
    <asp:ObjectDataSource ID="odsUnaFactura" runat="server" TypeName="GALVATIX.DL.FacturaRepository" SelectMethod="GetUnaFacturaSinEmitirConLineas">
        <SelectParameters>
            <asp:ControlParameter Name="FacturaID" ControlID="GridView1" PropertyName="SelectedValue" Type="Int32" />
        </SelectParameters>
    </asp:ObjectDataSource>
    <asp:ObjectDataSource ID="odsGeneralLineas" runat="server" TypeName="GALVATIX.DL.LineaFacturaRepository" SelectMethod="GetLineasFactura"
        DeleteMethod="Eliminar" OnDeleted="odsGeneralLineas_Deleted">
        <SelectParameters>
            <asp:ControlParameter Name="FacturaID" ControlID="GridView1" PropertyName="SelectedValue" Type="Int32" />
        </SelectParameters>
        <DeleteParameters>
            <asp:Parameter Name="LineaID" Type="Int32" />
        </DeleteParameters>
    </asp:ObjectDataSource>
    <asp:ObjectDataSource ID="odsDetalle" runat="server" TypeName="GALVATIX.DL.LineaFacturaRepository" SelectMethod="ObtenerPorID"
        InsertMethod="Insertar" UpdateMethod="Actualizar" OnInserted="odsDetalle_Inserted" OnUpdated="odsDetalle_Updated">
        <SelectParameters>
            <asp:ControlParameter Name="LineaID" ControlID="GridView2" PropertyName="SelectedValue" Type="Int32" />
        </SelectParameters>
        <InsertParameters>
            <asp:Parameter Name="FacturaID" Type="Int32" />
            <asp:Parameter Name="Texto" Type="String" />
            <asp:Parameter Name="Importe" Type="Decimal" />
        </InsertParameters>
        <UpdateParameters>
            <asp:Parameter Name="LineaID" Type="Int32" />
            <asp:Parameter Name="Orden" Type="Int32" />
            <asp:Parameter Name="Texto" Type="String" />
            <asp:Parameter Name="Importe" Type="Decimal" />
        </UpdateParameters>
    </asp:ObjectDataSource>
</asp:Content>
