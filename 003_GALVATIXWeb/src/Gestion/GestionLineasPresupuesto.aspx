<%@ Page Title="GALVATIX - Líneas de presupuesto" Language="C#" MasterPageFile="~/MasterPage.Master" AutoEventWireup="true" CodeBehind="GestionLineasPresupuesto.aspx.cs" Inherits="GALVATIX.Web.Gestion.GestionLineasPresupuesto" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolderMain" runat="server">
    <table id="HeaderTable" runat="server">
        <tr><td><h2>Líneas de presupuesto</h2></td></tr>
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
                    <asp:ListItem Value="fechaCreacion" Text="Fecha de creación" />
                    <asp:ListItem Value="cliente" Text="Cliente" />
                </asp:DropDownList></td>
        </tr>
    </table>
    <table id="GridViewTable" runat="server">
        <tr><td>
            <asp:GridView ID="GridView1" runat="server" DataSourceID="odsGeneral" AutoGenerateColumns="false" DataKeyNames="PresupuestoID"
                OnSelectedIndexChanged="GridView1_SelectedIndexChanged" EmptyDataText="No hay presupuestos sin aceptar">
                <Columns>
                    <asp:CommandField ShowSelectButton="true" SelectText="Seleccionar" CausesValidation="false" />
                    <asp:BoundField DataField="PresupuestoID" HeaderText="Número" />
                    <asp:BoundField DataField="FechaCreacion" HeaderText="Fecha" DataFormatString="{0:d}" />
                    <asp:TemplateField HeaderText="Cliente"><ItemTemplate><%# Eval("Cliente.Denominacion") %></ItemTemplate></asp:TemplateField>
                    <asp:BoundField DataField="Descripcion" HeaderText="Descripción" />
                    <asp:BoundField DataField="Importe" HeaderText="Importe" DataFormatString="{0:N2}" />
                    <asp:BoundField DataField="Beneficio" HeaderText="Beneficio" DataFormatString="{0:N2}" />
                </Columns>
            </asp:GridView>
            <asp:GridView ID="GridViewUnico" runat="server" DataSourceID="odsUnPresupuesto" AutoGenerateColumns="false" DataKeyNames="PresupuestoID"
                OnRowCommand="GridViewUnico_RowCommand" Visible="false">
                <Columns>
                    <asp:ButtonField CommandName="NuevaLinea" Text="Nueva línea" CausesValidation="false" />
                    <asp:BoundField DataField="PresupuestoID" HeaderText="Número" />
                    <asp:BoundField DataField="FechaCreacion" HeaderText="Fecha" DataFormatString="{0:d}" />
                    <asp:TemplateField HeaderText="Cliente"><ItemTemplate><%# Eval("Cliente.Denominacion") %></ItemTemplate></asp:TemplateField>
                    <asp:BoundField DataField="Descripcion" HeaderText="Descripción" />
                    <asp:BoundField DataField="DescuentoAplicado" HeaderText="Descuento %" />
                    <asp:BoundField DataField="Importe" HeaderText="Importe" DataFormatString="{0:N2}" />
                    <asp:BoundField DataField="Beneficio" HeaderText="Beneficio" DataFormatString="{0:N2}" />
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
                            <td><asp:TextBox ID="OrdenTextBox" runat="server" Text='<%# Bind("Orden") %>' Width="50px" />
                                <asp:RequiredFieldValidator ID="RequiredFieldValidator_OrdenTextBox" runat="server" ControlToValidate="OrdenTextBox" ErrorMessage="El orden es obligatorio" Text="*" ForeColor="Red" />
                                <asp:CompareValidator ID="CompareValidator_OrdenTextBox" runat="server" ControlToValidate="OrdenTextBox" Operator="DataTypeCheck" Type="Integer" ErrorMessage="El orden debe ser un número entero" Text="*" ForeColor="Red" /></td></tr>
                        <tr><td>Producto</td>
                            <td><asp:DropDownList ID="ddlProductoID" runat="server" DataSourceID="odsTodosLosProductos" DataTextField="Nombre" DataValueField="ProductoID"
                                    AppendDataBoundItems="true" SelectedValue='<%# Bind("ProductoID") %>'>
                                    <asp:ListItem Value="" Text="(Seleccione un producto)" />
                                </asp:DropDownList>
                                <asp:RequiredFieldValidator ID="RequiredFieldValidator_ddlProductoID" runat="server" ControlToValidate="ddlProductoID" ErrorMessage="El producto es obligatorio" Text="*" ForeColor="Red" /></td></tr>
                        <tr><td>Cantidad</td>
                            <td><asp:TextBox ID="CantidadTextBox" runat="server" Text='<%# Bind("Cantidad") %>' Width="80px" />
                                <asp:RequiredFieldValidator ID="RequiredFieldValidator_CantidadTextBox" runat="server" ControlToValidate="CantidadTextBox" ErrorMessage="La cantidad es obligatoria" Text="*" ForeColor="Red" />
                                <asp:CompareValidator ID="CompareValidator_CantidadTextBox" runat="server" ControlToValidate="CantidadTextBox" Operator="DataTypeCheck" Type="Double" ErrorMessage="La cantidad debe ser un número (decimales con coma)" Text="*" ForeColor="Red" /></td></tr>
                        <tr><td>Texto</td>
                            <td><asp:TextBox ID="TextoTextBox" runat="server" Text='<%# Bind("Texto") %>' Width="400px" />
                                <asp:RequiredFieldValidator ID="RequiredFieldValidator_TextoTextBox" runat="server" ControlToValidate="TextoTextBox" ErrorMessage="El texto es obligatorio" Text="*" ForeColor="Red" /></td></tr>
                        <tr><td>Precio</td><td><asp:Label ID="PrecioLabel" runat="server" Text='<%# Eval("Precio", "{0:N2}") %>' /></td></tr>
                        <tr><td>Coste</td><td><asp:Label ID="CosteLabel" runat="server" Text='<%# Eval("Coste", "{0:N2}") %>' /></td></tr>
                    </table>
                    <asp:Button ID="UpdateButton" runat="server" CommandName="Update" Text="Guardar" />
                    <asp:Button ID="UpdateCancelButton" runat="server" CommandName="Cancel" Text="Cancelar" CausesValidation="false" />
                </EditItemTemplate>
                <InsertItemTemplate>
                    <table>
                        <tr><td>Producto</td>
                            <td><asp:DropDownList ID="ddlProductoID" runat="server" DataSourceID="odsProductos" DataTextField="Nombre" DataValueField="ProductoID"
                                    AppendDataBoundItems="true" SelectedValue='<%# Bind("ProductoID") %>'>
                                    <asp:ListItem Value="" Text="(Seleccione un producto)" />
                                </asp:DropDownList>
                                <asp:RequiredFieldValidator ID="RequiredFieldValidator_ddlProductoID" runat="server" ControlToValidate="ddlProductoID" ErrorMessage="El producto es obligatorio" Text="*" ForeColor="Red" /></td></tr>
                        <tr><td>Cantidad</td>
                            <td><asp:TextBox ID="CantidadTextBox" runat="server" Text='<%# Bind("Cantidad") %>' Width="80px" />
                                <asp:RequiredFieldValidator ID="RequiredFieldValidator_CantidadTextBox" runat="server" ControlToValidate="CantidadTextBox" ErrorMessage="La cantidad es obligatoria" Text="*" ForeColor="Red" />
                                <asp:CompareValidator ID="CompareValidator_CantidadTextBox" runat="server" ControlToValidate="CantidadTextBox" Operator="DataTypeCheck" Type="Double" ErrorMessage="La cantidad debe ser un número (decimales con coma)" Text="*" ForeColor="Red" /></td></tr>
                        <tr><td>Texto</td>
                            <td><asp:TextBox ID="TextoTextBox" runat="server" Text='<%# Bind("Texto") %>' Width="400px" />
                                <asp:RequiredFieldValidator ID="RequiredFieldValidator_TextoTextBox" runat="server" ControlToValidate="TextoTextBox" ErrorMessage="El texto es obligatorio" Text="*" ForeColor="Red" /></td></tr>
                    </table>
                    <asp:Button ID="InsertButton" runat="server" CommandName="Insert" Text="Añadir" />
                    <asp:Button ID="InsertCancelButton" runat="server" CommandName="Cancel" Text="Cancelar" CausesValidation="false" />
                </InsertItemTemplate>
            </asp:FormView>
        </td></tr>
    </table>
    <table id="LineasTable" runat="server">
        <tr><td>
            <asp:GridView ID="GridView2" runat="server" DataSourceID="odsGeneralLineas" AutoGenerateColumns="false" DataKeyNames="LineaID" Visible="false"
                OnRowDeleting="GridView2_RowDeleting" OnRowDeleted="GridView2_RowDeleted" OnSelectedIndexChanged="GridView2_SelectedIndexChanged"
                OnRowDataBound="GridView2_RowDataBound" OnPreRender="GridView2_PreRender" EmptyDataText="El presupuesto no tiene líneas">
                <Columns>
                    <asp:CommandField ButtonType="Image" ShowDeleteButton="true" DeleteImageUrl="~/Imagenes/Borrar.png" DeleteText="Borrar" CausesValidation="false" />
                    <asp:CommandField ShowSelectButton="true" SelectText="Modificar" CausesValidation="false" />
                    <asp:BoundField DataField="Orden" HeaderText="Orden" />
                    <asp:TemplateField HeaderText="Producto"><ItemTemplate><%# Eval("Producto.Nombre") %></ItemTemplate></asp:TemplateField>
                    <asp:BoundField DataField="Texto" HeaderText="Texto" />
                    <asp:BoundField DataField="Cantidad" HeaderText="Cantidad" DataFormatString="{0:N2}" />
                    <asp:BoundField DataField="Precio" HeaderText="Precio" DataFormatString="{0:N2}" />
                    <asp:BoundField DataField="Coste" HeaderText="Coste" DataFormatString="{0:N2}" />
                </Columns>
            </asp:GridView>
        </td></tr>
    </table>
    <asp:ObjectDataSource ID="odsGeneral" runat="server" TypeName="GALVATIX.DL.PresupuestoRepository" SelectMethod="GetPresupuestosSinAceptarConLineas">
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
    <asp:ObjectDataSource ID="odsGeneralLineas" runat="server" TypeName="GALVATIX.DL.LineaPresupuestoRepository" SelectMethod="GetLineasPresupuesto"
        DeleteMethod="Eliminar" OnDeleted="odsGeneralLineas_Deleted">
        <SelectParameters>
            <asp:ControlParameter Name="PresupuestoID" ControlID="GridView1" PropertyName="SelectedValue" Type="Int32" />
        </SelectParameters>
        <DeleteParameters>
            <asp:Parameter Name="LineaID" Type="Int32" />
        </DeleteParameters>
    </asp:ObjectDataSource>
    <asp:ObjectDataSource ID="odsDetalle" runat="server" TypeName="GALVATIX.DL.LineaPresupuestoRepository" SelectMethod="ObtenerPorID"
        InsertMethod="Insertar" UpdateMethod="Actualizar" OnInserted="odsDetalle_Inserted" OnUpdated="odsDetalle_Updated">
        <SelectParameters>
            <asp:ControlParameter Name="LineaID" ControlID="GridView2" PropertyName="SelectedValue" Type="Int32" />
        </SelectParameters>
        <InsertParameters>
            <asp:Parameter Name="ProductoID" Type="Int32" />
            <asp:Parameter Name="Cantidad" Type="Decimal" />
            <asp:Parameter Name="Texto" Type="String" />
            <asp:Parameter Name="PresupuestoID" Type="Int32" />
        </InsertParameters>
        <UpdateParameters>
            <asp:Parameter Name="LineaID" Type="Int32" />
            <asp:Parameter Name="Orden" Type="Int32" />
            <asp:Parameter Name="ProductoID" Type="Int32" />
            <asp:Parameter Name="Cantidad" Type="Decimal" />
            <asp:Parameter Name="Texto" Type="String" />
        </UpdateParameters>
    </asp:ObjectDataSource>
    <%-- Al añadir se ofrecen los productos activos; al modificar, todos, porque la línea puede tener un producto dado de baja. --%>
    <asp:ObjectDataSource ID="odsProductos" runat="server" TypeName="GALVATIX.DL.ProductoRepository" SelectMethod="GetProductosActivos" />
    <asp:ObjectDataSource ID="odsTodosLosProductos" runat="server" TypeName="GALVATIX.DL.ProductoRepository" SelectMethod="GetProductos" />
</asp:Content>
