<%@ Page Title="GALVATIX - Productos" Language="C#" MasterPageFile="~/MasterPage.Master" AutoEventWireup="true" CodeBehind="GestionProductos.aspx.cs" Inherits="GALVATIX.Web.Gestion.GestionProductos" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolderMain" runat="server">
    <table id="HeaderTable" runat="server">
        <tr><td><h2>Productos</h2></td></tr>
    </table>
    <asp:ValidationSummary ID="ValidationSummaryMessage" runat="server" ForeColor="Red" />
    <table id="SearchTable" runat="server">
        <tr>
            <td><asp:Label ID="lblFilter" runat="server" Text="Nombre" /></td>
            <td><asp:TextBox ID="txtFilter" runat="server" /></td>
            <td><asp:Button ID="btnFilter" runat="server" Text="Filtrar" OnClick="btnFilter_Click" CausesValidation="false" /></td>
            <td><asp:Button ID="btnAñadirRegistro" runat="server" Text="Añadir" OnClick="btnAñadirRegistro_Click" CausesValidation="false" /></td>
            <td><asp:Label ID="lblOrdenarPor" runat="server" Text="Ordenar por" /></td>
            <td><asp:DropDownList ID="ddlOrdenar" runat="server" AutoPostBack="true">
                    <asp:ListItem Value="nombre" Text="Nombre" />
                    <asp:ListItem Value="productoID" Text="Código" />
                    <asp:ListItem Value="proveedor" Text="Proveedor" />
                </asp:DropDownList></td>
        </tr>
    </table>
    <table id="GridViewTable" runat="server">
        <tr><td>
            <asp:GridView ID="GridView1" runat="server" DataSourceID="odsGeneral" AutoGenerateColumns="false" DataKeyNames="ProductoID"
                OnRowDeleting="GridView1_RowDeleting" OnRowDeleted="GridView1_RowDeleted" OnSelectedIndexChanged="GridView1_SelectedIndexChanged"
                OnRowDataBound="GridView1_RowDataBound" OnPreRender="GridView1_PreRender" EmptyDataText="No hay productos">
                <Columns>
                    <asp:CommandField ButtonType="Image" ShowDeleteButton="true" DeleteImageUrl="~/Imagenes/Borrar.png" DeleteText="Borrar" />
                    <asp:CommandField ShowSelectButton="true" SelectText="Modificar" />
                    <asp:BoundField DataField="ProductoID" HeaderText="Código" />
                    <asp:BoundField DataField="Nombre" HeaderText="Nombre" />
                    <asp:TemplateField HeaderText="Tipo"><ItemTemplate><%# Eval("TipoProducto.Descripcion") %></ItemTemplate></asp:TemplateField>
                    <asp:TemplateField HeaderText="Facturación"><ItemTemplate><%# Eval("TipoFacturacion.Descripcion") %></ItemTemplate></asp:TemplateField>
                    <asp:BoundField DataField="Activo" HeaderText="Activo" />
                    <asp:BoundField DataField="Precio" HeaderText="Precio" DataFormatString="{0:N2}" />
                    <asp:BoundField DataField="Coste" HeaderText="Coste" DataFormatString="{0:N2}" />
                    <asp:TemplateField HeaderText="Proveedor"><ItemTemplate><%# Eval("Proveedor.Denominacion") %></ItemTemplate></asp:TemplateField>
                </Columns>
            </asp:GridView>
        </td></tr>
    </table>
    <table id="BodyTable" runat="server">
        <tr><td>
            <asp:FormView ID="FormView1" runat="server" DataSourceID="odsDetalle" DataKeyNames="ProductoID" Visible="false"
                OnItemCommand="FormView1_ItemCommand" OnItemInserting="FormView1_ItemInserting" OnItemInserted="FormView1_ItemInserted"
                OnItemUpdating="FormView1_ItemUpdating" OnItemUpdated="FormView1_ItemUpdated" OnDataBound="FormView1_DataBound">
                <EditItemTemplate>
                    <table>
                        <tr><td>Código</td><td><asp:Label ID="ProductoIDLabel" runat="server" Text='<%# Eval("ProductoID") %>' /></td></tr>
                    </table>
                    <table>
                        <tr><td>Nombre</td>
                            <td><asp:TextBox ID="NombreTextBox" runat="server" Text='<%# Bind("Nombre") %>' Width="300px" />
                                <asp:RequiredFieldValidator ID="RequiredFieldValidator_NombreTextBox" runat="server" ControlToValidate="NombreTextBox" ErrorMessage="El nombre es obligatorio" Text="*" ForeColor="Red" /></td></tr>
                        <tr><td>Descripción para el presupuesto</td>
                            <td><asp:TextBox ID="DescripcionPresupuestoTextBox" runat="server" Text='<%# Bind("DescripcionPresupuesto") %>' Width="300px" />
                                <asp:RequiredFieldValidator ID="RequiredFieldValidator_DescripcionPresupuestoTextBox" runat="server" ControlToValidate="DescripcionPresupuestoTextBox" ErrorMessage="La descripción para el presupuesto es obligatoria" Text="*" ForeColor="Red" /></td></tr>
                        <tr><td>Tipo de producto</td>
                            <td><asp:DropDownList ID="ddlTipoProductoID" runat="server" DataSourceID="odsTiposProducto" DataValueField="TipoProductoID" DataTextField="Descripcion" SelectedValue='<%# Bind("TipoProductoID") %>' /></td></tr>
                        <tr><td>Facturación</td>
                            <td><asp:DropDownList ID="ddlFacturacionID" runat="server" DataSourceID="odsTiposFacturacion" DataValueField="TipoFacturacionID" DataTextField="Descripcion" SelectedValue='<%# Bind("FacturacionID") %>' />
                                <asp:CustomValidator ID="CustomValidator_ddlFacturacionID" runat="server" ControlToValidate="ddlFacturacionID" OnServerValidate="CustomValidator_ddlFacturacionID_ServerValidate" ErrorMessage="Los materiales no se pueden facturar por tiempo" Text="*" ForeColor="Red" /></td></tr>
                        <tr><td>Precio</td>
                            <td><asp:TextBox ID="PrecioTextBox" runat="server" Text='<%# Bind("Precio") %>' />
                                <asp:RequiredFieldValidator ID="RequiredFieldValidator_PrecioTextBox" runat="server" ControlToValidate="PrecioTextBox" ErrorMessage="El precio es obligatorio" Text="*" ForeColor="Red" />
                                <asp:CompareValidator ID="CompareValidator_PrecioTextBox" runat="server" ControlToValidate="PrecioTextBox" Operator="DataTypeCheck" Type="Currency" ErrorMessage="El precio debe ser un importe" Text="*" ForeColor="Red" /></td></tr>
                        <tr><td>Coste</td>
                            <td><asp:TextBox ID="CosteTextBox" runat="server" Text='<%# Bind("Coste") %>' />
                                <asp:RequiredFieldValidator ID="RequiredFieldValidator_CosteTextBox" runat="server" ControlToValidate="CosteTextBox" ErrorMessage="El coste es obligatorio" Text="*" ForeColor="Red" />
                                <asp:CompareValidator ID="CompareValidator_CosteTextBox" runat="server" ControlToValidate="CosteTextBox" Operator="DataTypeCheck" Type="Currency" ErrorMessage="El coste debe ser un importe" Text="*" ForeColor="Red" /></td></tr>
                        <tr><td>Activo</td><td><asp:CheckBox ID="ActivoCheckBox" runat="server" Checked='<%# Bind("Activo") %>' /></td></tr>
                        <tr><td>Proveedor</td>
                            <td><asp:DropDownList ID="ddlProveedorID" runat="server" DataSourceID="odsProveedores" DataValueField="ProveedorID" DataTextField="Denominacion" AppendDataBoundItems="true" SelectedValue='<%# Bind("ProveedorID") %>'>
                                    <asp:ListItem Value="" Text="(sin proveedor)" />
                                </asp:DropDownList>
                                <asp:CustomValidator ID="CustomValidator_ddlProveedorID" runat="server" ControlToValidate="ddlProveedorID" OnServerValidate="CustomValidator_ddlProveedorID_ServerValidate" ErrorMessage="El proveedor solicitado no está activo" Text="*" ForeColor="Red" /></td></tr>
                        <tr id="trVerificacion" runat="server" visible="false"><td>Verificación</td>
                            <td><asp:CheckBox ID="VerificacionCheckBox" runat="server" Text="Usar el proveedor aunque no esté activo" /></td></tr>
                        <tr><td>Observaciones</td><td><asp:TextBox ID="ObservacionesTextBox" runat="server" Text='<%# Bind("Observaciones") %>' Width="300px" /></td></tr>
                    </table>
                    <asp:Button ID="UpdateButton" runat="server" CommandName="Update" Text="Guardar" />
                    <asp:Button ID="UpdateCancelButton" runat="server" CommandName="Cancel" Text="Cancelar" CausesValidation="false" />
                </EditItemTemplate>
                <InsertItemTemplate>
                    <table>
                        <tr><td>Nombre</td>
                            <td><asp:TextBox ID="NombreTextBox" runat="server" Text='<%# Bind("Nombre") %>' Width="300px" />
                                <asp:RequiredFieldValidator ID="RequiredFieldValidator_NombreTextBox" runat="server" ControlToValidate="NombreTextBox" ErrorMessage="El nombre es obligatorio" Text="*" ForeColor="Red" /></td></tr>
                        <tr><td>Descripción para el presupuesto</td>
                            <td><asp:TextBox ID="DescripcionPresupuestoTextBox" runat="server" Text='<%# Bind("DescripcionPresupuesto") %>' Width="300px" />
                                <asp:RequiredFieldValidator ID="RequiredFieldValidator_DescripcionPresupuestoTextBox" runat="server" ControlToValidate="DescripcionPresupuestoTextBox" ErrorMessage="La descripción para el presupuesto es obligatoria" Text="*" ForeColor="Red" /></td></tr>
                        <tr><td>Tipo de producto</td>
                            <td><asp:DropDownList ID="ddlTipoProductoID" runat="server" DataSourceID="odsTiposProducto" DataValueField="TipoProductoID" DataTextField="Descripcion" SelectedValue='<%# Bind("TipoProductoID") %>' /></td></tr>
                        <tr><td>Facturación</td>
                            <td><asp:DropDownList ID="ddlFacturacionID" runat="server" DataSourceID="odsTiposFacturacion" DataValueField="TipoFacturacionID" DataTextField="Descripcion" SelectedValue='<%# Bind("FacturacionID") %>' />
                                <asp:CustomValidator ID="CustomValidator_ddlFacturacionID" runat="server" ControlToValidate="ddlFacturacionID" OnServerValidate="CustomValidator_ddlFacturacionID_ServerValidate" ErrorMessage="Los materiales no se pueden facturar por tiempo" Text="*" ForeColor="Red" /></td></tr>
                        <tr><td>Precio</td>
                            <td><asp:TextBox ID="PrecioTextBox" runat="server" Text='<%# Bind("Precio") %>' />
                                <asp:RequiredFieldValidator ID="RequiredFieldValidator_PrecioTextBox" runat="server" ControlToValidate="PrecioTextBox" ErrorMessage="El precio es obligatorio" Text="*" ForeColor="Red" />
                                <asp:CompareValidator ID="CompareValidator_PrecioTextBox" runat="server" ControlToValidate="PrecioTextBox" Operator="DataTypeCheck" Type="Currency" ErrorMessage="El precio debe ser un importe" Text="*" ForeColor="Red" /></td></tr>
                        <tr><td>Coste</td>
                            <td><asp:TextBox ID="CosteTextBox" runat="server" Text='<%# Bind("Coste") %>' />
                                <asp:RequiredFieldValidator ID="RequiredFieldValidator_CosteTextBox" runat="server" ControlToValidate="CosteTextBox" ErrorMessage="El coste es obligatorio" Text="*" ForeColor="Red" />
                                <asp:CompareValidator ID="CompareValidator_CosteTextBox" runat="server" ControlToValidate="CosteTextBox" Operator="DataTypeCheck" Type="Currency" ErrorMessage="El coste debe ser un importe" Text="*" ForeColor="Red" /></td></tr>
                        <tr><td>Activo</td><td><asp:CheckBox ID="ActivoCheckBox" runat="server" Checked='<%# Bind("Activo") %>' /></td></tr>
                        <tr><td>Proveedor</td>
                            <td><asp:DropDownList ID="ddlProveedorID" runat="server" DataSourceID="odsProveedores" DataValueField="ProveedorID" DataTextField="Denominacion" AppendDataBoundItems="true" SelectedValue='<%# Bind("ProveedorID") %>'>
                                    <asp:ListItem Value="" Text="(sin proveedor)" />
                                </asp:DropDownList>
                                <asp:CustomValidator ID="CustomValidator_ddlProveedorID" runat="server" ControlToValidate="ddlProveedorID" OnServerValidate="CustomValidator_ddlProveedorID_ServerValidate" ErrorMessage="El proveedor solicitado no está activo" Text="*" ForeColor="Red" /></td></tr>
                        <tr id="trVerificacion" runat="server" visible="false"><td>Verificación</td>
                            <td><asp:CheckBox ID="VerificacionCheckBox" runat="server" Text="Usar el proveedor aunque no esté activo" /></td></tr>
                        <tr><td>Observaciones</td><td><asp:TextBox ID="ObservacionesTextBox" runat="server" Text='<%# Bind("Observaciones") %>' Width="300px" /></td></tr>
                    </table>
                    <asp:Button ID="InsertButton" runat="server" CommandName="Insert" Text="Añadir" />
                    <asp:Button ID="InsertCancelButton" runat="server" CommandName="Cancel" Text="Cancelar" CausesValidation="false" />
                </InsertItemTemplate>
            </asp:FormView>
        </td></tr>
    </table>
    <asp:ObjectDataSource ID="odsGeneral" runat="server" TypeName="GALVATIX.DL.ProductoRepository" SelectMethod="GetProductos"
        DeleteMethod="Eliminar" OnDeleted="odsGeneral_Deleted">
        <SelectParameters>
            <asp:ControlParameter Name="Nombre" ControlID="txtFilter" PropertyName="Text" Type="String" />
            <asp:ControlParameter Name="OrdenarPor" ControlID="ddlOrdenar" PropertyName="SelectedValue" Type="String" />
        </SelectParameters>
        <DeleteParameters>
            <asp:Parameter Name="ProductoID" Type="Int32" />
        </DeleteParameters>
    </asp:ObjectDataSource>
    <asp:ObjectDataSource ID="odsDetalle" runat="server" TypeName="GALVATIX.DL.ProductoRepository" SelectMethod="ObtenerPorID"
        InsertMethod="Insertar" UpdateMethod="Actualizar" OnInserted="odsDetalle_Inserted" OnUpdated="odsDetalle_Updated">
        <SelectParameters>
            <asp:ControlParameter Name="ProductoID" ControlID="GridView1" PropertyName="SelectedValue" Type="Int32" />
        </SelectParameters>
        <InsertParameters>
            <asp:Parameter Name="Nombre" Type="String" />
            <asp:Parameter Name="DescripcionPresupuesto" Type="String" />
            <asp:Parameter Name="TipoProductoID" Type="Int32" />
            <asp:Parameter Name="FacturacionID" Type="Int32" />
            <asp:Parameter Name="Precio" Type="Decimal" />
            <asp:Parameter Name="Activo" Type="Boolean" />
            <asp:Parameter Name="Observaciones" Type="String" />
            <asp:Parameter Name="ProveedorID" Type="Int32" />
            <asp:Parameter Name="Coste" Type="Decimal" />
        </InsertParameters>
        <UpdateParameters>
            <asp:Parameter Name="ProductoID" Type="Int32" />
            <asp:Parameter Name="Nombre" Type="String" />
            <asp:Parameter Name="DescripcionPresupuesto" Type="String" />
            <asp:Parameter Name="TipoProductoID" Type="Int32" />
            <asp:Parameter Name="FacturacionID" Type="Int32" />
            <asp:Parameter Name="Precio" Type="Decimal" />
            <asp:Parameter Name="Activo" Type="Boolean" />
            <asp:Parameter Name="Observaciones" Type="String" />
            <asp:Parameter Name="ProveedorID" Type="Int32" />
            <asp:Parameter Name="Coste" Type="Decimal" />
        </UpdateParameters>
    </asp:ObjectDataSource>
    <asp:ObjectDataSource ID="odsTiposProducto" runat="server" TypeName="GALVATIX.DL.TipoProductoRepository" SelectMethod="GetTiposProducto" />
    <asp:ObjectDataSource ID="odsTiposFacturacion" runat="server" TypeName="GALVATIX.DL.TipoFacturacionRepository" SelectMethod="GetTiposFacturacion" />
    <asp:ObjectDataSource ID="odsProveedores" runat="server" TypeName="GALVATIX.DL.ProveedorRepository" SelectMethod="GetProveedores" />
</asp:Content>
