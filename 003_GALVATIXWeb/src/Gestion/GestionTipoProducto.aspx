<%@ Page Title="GALVATIX - Tipos de producto" Language="C#" MasterPageFile="~/MasterPage.Master" AutoEventWireup="true" CodeBehind="GestionTipoProducto.aspx.cs" Inherits="GALVATIX.Web.Gestion.GestionTipoProducto" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolderMain" runat="server">
    <table id="HeaderTable" runat="server">
        <tr><td><h2>Tipos de producto</h2></td></tr>
    </table>
    <asp:ValidationSummary ID="ValidationSummaryMessage" runat="server" ForeColor="Red" />
    <table id="SearchTable" runat="server">
        <tr>
            <td><asp:Label ID="lblFilter" runat="server" Text="Descripción" /></td>
            <td><asp:TextBox ID="txtFilter" runat="server" /></td>
            <td><asp:Button ID="btnFilter" runat="server" Text="Filtrar" OnClick="btnFilter_Click" CausesValidation="false" /></td>
            <td><asp:Button ID="btnAñadirRegistro" runat="server" Text="Añadir" OnClick="btnAñadirRegistro_Click" CausesValidation="false" /></td>
            <td><asp:Label ID="lblOrdenarPor" runat="server" Text="Ordenar por" /></td>
            <td><asp:DropDownList ID="ddlOrdenar" runat="server" AutoPostBack="true">
                    <asp:ListItem Value="descripcion" Text="Descripción" />
                    <asp:ListItem Value="tipoProducto" Text="Código" />
                </asp:DropDownList></td>
        </tr>
    </table>
    <table id="GridViewTable" runat="server">
        <tr><td>
            <asp:GridView ID="GridView1" runat="server" DataSourceID="odsGeneral" AutoGenerateColumns="false" DataKeyNames="TipoProductoID"
                OnRowDeleting="GridView1_RowDeleting" OnRowDeleted="GridView1_RowDeleted" OnSelectedIndexChanged="GridView1_SelectedIndexChanged"
                OnRowDataBound="GridView1_RowDataBound" OnPreRender="GridView1_PreRender" EmptyDataText="No hay tipos de producto">
                <Columns>
                    <asp:CommandField ButtonType="Image" ShowDeleteButton="true" DeleteImageUrl="~/Imagenes/Borrar.png" DeleteText="Borrar" />
                    <asp:CommandField ShowSelectButton="true" SelectText="Modificar" />
                    <asp:BoundField DataField="TipoProductoID" HeaderText="Código" />
                    <asp:BoundField DataField="Descripcion" HeaderText="Descripción" />
                </Columns>
            </asp:GridView>
        </td></tr>
    </table>
    <table id="BodyTable" runat="server">
        <tr><td>
            <asp:FormView ID="FormView1" runat="server" DataSourceID="odsDetalle" DataKeyNames="TipoProductoID" Visible="false"
                OnItemCommand="FormView1_ItemCommand" OnItemInserting="FormView1_ItemInserting" OnItemInserted="FormView1_ItemInserted"
                OnItemUpdating="FormView1_ItemUpdating" OnItemUpdated="FormView1_ItemUpdated" OnDataBound="FormView1_DataBound">
                <EditItemTemplate>
                    <table>
                        <tr><td>Código</td><td><asp:Label ID="TipoProductoIDLabel" runat="server" Text='<%# Eval("TipoProductoID") %>' /></td></tr>
                        <tr><td>Descripción</td>
                            <td><asp:TextBox ID="DescripcionTextBox" runat="server" Text='<%# Bind("Descripcion") %>' Width="300px" />
                                <asp:RequiredFieldValidator ID="RequiredFieldValidator_DescripcionTextBox" runat="server" ControlToValidate="DescripcionTextBox" ErrorMessage="La descripción es obligatoria" Text="*" ForeColor="Red" /></td></tr>
                    </table>
                    <asp:Button ID="UpdateButton" runat="server" CommandName="Update" Text="Guardar" />
                    <asp:Button ID="UpdateCancelButton" runat="server" CommandName="Cancel" Text="Cancelar" CausesValidation="false" />
                </EditItemTemplate>
                <InsertItemTemplate>
                    <table>
                        <tr><td>Descripción</td>
                            <td><asp:TextBox ID="DescripcionTextBox" runat="server" Text='<%# Bind("Descripcion") %>' Width="300px" />
                                <asp:RequiredFieldValidator ID="RequiredFieldValidator_DescripcionTextBox" runat="server" ControlToValidate="DescripcionTextBox" ErrorMessage="La descripción es obligatoria" Text="*" ForeColor="Red" /></td></tr>
                    </table>
                    <asp:Button ID="InsertButton" runat="server" CommandName="Insert" Text="Añadir" />
                    <asp:Button ID="InsertCancelButton" runat="server" CommandName="Cancel" Text="Cancelar" CausesValidation="false" />
                </InsertItemTemplate>
            </asp:FormView>
        </td></tr>
    </table>
    <asp:ObjectDataSource ID="odsGeneral" runat="server" TypeName="GALVATIX.DL.TipoProductoRepository" SelectMethod="GetTiposProducto"
        DeleteMethod="Eliminar" OnDeleted="odsGeneral_Deleted">
        <SelectParameters>
            <asp:ControlParameter Name="Descripcion" ControlID="txtFilter" PropertyName="Text" Type="String" />
            <asp:ControlParameter Name="OrdenarPor" ControlID="ddlOrdenar" PropertyName="SelectedValue" Type="String" />
        </SelectParameters>
        <DeleteParameters>
            <asp:Parameter Name="TipoProductoID" Type="Int32" />
        </DeleteParameters>
    </asp:ObjectDataSource>
    <asp:ObjectDataSource ID="odsDetalle" runat="server" TypeName="GALVATIX.DL.TipoProductoRepository" SelectMethod="ObtenerPorID"
        InsertMethod="Insertar" UpdateMethod="Actualizar" OnInserted="odsDetalle_Inserted" OnUpdated="odsDetalle_Updated">
        <SelectParameters>
            <asp:ControlParameter Name="TipoProductoID" ControlID="GridView1" PropertyName="SelectedValue" Type="Int32" />
        </SelectParameters>
        <InsertParameters>
            <asp:Parameter Name="Descripcion" Type="String" />
        </InsertParameters>
        <UpdateParameters>
            <asp:Parameter Name="TipoProductoID" Type="Int32" />
            <asp:Parameter Name="Descripcion" Type="String" />
        </UpdateParameters>
    </asp:ObjectDataSource>
</asp:Content>
