<%@ Page Title="GALVATIX - Municipios" Language="C#" MasterPageFile="~/MasterPage.Master" AutoEventWireup="true" CodeBehind="GestionMunicipios.aspx.cs" Inherits="GALVATIX.Web.Gestion.GestionMunicipios" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolderMain" runat="server">
    <table id="HeaderTable" runat="server">
        <tr><td><h2>Municipios</h2></td></tr>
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
                    <asp:ListItem Value="provincia" Text="Provincia" />
                    <asp:ListItem Value="codigo_INE" Text="Código INE" />
                    <asp:ListItem Value="municipio" Text="Código de municipio" />
                </asp:DropDownList></td>
        </tr>
    </table>
    <table id="GridViewTable" runat="server">
        <tr><td>
            <asp:GridView ID="GridView1" runat="server" DataSourceID="odsGeneral" AutoGenerateColumns="false" DataKeyNames="Codigo_INE"
                OnRowDeleting="GridView1_RowDeleting" OnRowDeleted="GridView1_RowDeleted" OnSelectedIndexChanged="GridView1_SelectedIndexChanged"
                OnRowDataBound="GridView1_RowDataBound" OnPreRender="GridView1_PreRender" EmptyDataText="No hay municipios">
                <Columns>
                    <asp:CommandField ButtonType="Image" ShowDeleteButton="true" DeleteImageUrl="~/Imagenes/Borrar.png" DeleteText="Borrar" />
                    <asp:CommandField ShowSelectButton="true" SelectText="Modificar" />
                    <asp:BoundField DataField="Codigo_INE" HeaderText="Código INE" />
                    <asp:BoundField DataField="Nombre" HeaderText="Nombre" />
                    <asp:BoundField DataField="MunicipioID" HeaderText="Código de municipio" />
                    <asp:TemplateField HeaderText="Provincia">
                        <ItemTemplate><%# Eval("Provincia.Descripcion") %></ItemTemplate>
                    </asp:TemplateField>
                </Columns>
            </asp:GridView>
        </td></tr>
    </table>
    <table id="BodyTable" runat="server">
        <tr><td>
            <asp:FormView ID="FormView1" runat="server" DataSourceID="odsDetalle" DataKeyNames="Codigo_INE" Visible="false"
                OnItemCommand="FormView1_ItemCommand" OnItemInserting="FormView1_ItemInserting" OnItemInserted="FormView1_ItemInserted"
                OnItemUpdating="FormView1_ItemUpdating" OnItemUpdated="FormView1_ItemUpdated" OnDataBound="FormView1_DataBound">
                <EditItemTemplate>
                    <table>
                        <tr><td>Código INE</td><td><asp:Label ID="Codigo_INELabel" runat="server" Text='<%# Eval("Codigo_INE") %>' /></td></tr>
                        <tr><td>Provincia</td>
                            <td><asp:DropDownList ID="ddlProvinciaID" runat="server" DataSourceID="odsProvincias" DataValueField="ProvinciaID" DataTextField="Descripcion" SelectedValue='<%# Bind("ProvinciaID") %>' /></td></tr>
                        <tr><td>Código de municipio</td>
                            <td><asp:TextBox ID="MunicipioIDTextBox" runat="server" Text='<%# Bind("MunicipioID") %>' MaxLength="3" />
                                <asp:RequiredFieldValidator ID="RequiredFieldValidator_MunicipioIDTextBox" runat="server" ControlToValidate="MunicipioIDTextBox" ErrorMessage="El código de municipio es obligatorio" Text="*" ForeColor="Red" /></td></tr>
                        <tr><td>Nombre</td>
                            <td><asp:TextBox ID="NombreTextBox" runat="server" Text='<%# Bind("Nombre") %>' Width="300px" />
                                <asp:RequiredFieldValidator ID="RequiredFieldValidator_NombreTextBox" runat="server" ControlToValidate="NombreTextBox" ErrorMessage="El nombre es obligatorio" Text="*" ForeColor="Red" /></td></tr>
                    </table>
                    <asp:ObjectDataSource ID="odsProvincias" runat="server" TypeName="GALVATIX.DL.ProvinciaRepository" SelectMethod="GetProvincias" />
                    <asp:Button ID="UpdateButton" runat="server" CommandName="Update" Text="Guardar" />
                    <asp:Button ID="UpdateCancelButton" runat="server" CommandName="Cancel" Text="Cancelar" CausesValidation="false" />
                </EditItemTemplate>
                <InsertItemTemplate>
                    <table>
                        <tr><td>Código INE</td>
                            <td><asp:TextBox ID="Codigo_INETextBox" runat="server" Text='<%# Bind("Codigo_INE") %>' MaxLength="5" />
                                <asp:RequiredFieldValidator ID="RequiredFieldValidator_Codigo_INETextBox" runat="server" ControlToValidate="Codigo_INETextBox" ErrorMessage="El código INE es obligatorio" Text="*" ForeColor="Red" /></td></tr>
                        <tr><td>Provincia</td>
                            <td><asp:DropDownList ID="ddlProvinciaID" runat="server" DataSourceID="odsProvincias" DataValueField="ProvinciaID" DataTextField="Descripcion" SelectedValue='<%# Bind("ProvinciaID") %>' /></td></tr>
                        <tr><td>Código de municipio</td>
                            <td><asp:TextBox ID="MunicipioIDTextBox" runat="server" Text='<%# Bind("MunicipioID") %>' MaxLength="3" />
                                <asp:RequiredFieldValidator ID="RequiredFieldValidator_MunicipioIDTextBox" runat="server" ControlToValidate="MunicipioIDTextBox" ErrorMessage="El código de municipio es obligatorio" Text="*" ForeColor="Red" /></td></tr>
                        <tr><td>Nombre</td>
                            <td><asp:TextBox ID="NombreTextBox" runat="server" Text='<%# Bind("Nombre") %>' Width="300px" />
                                <asp:RequiredFieldValidator ID="RequiredFieldValidator_NombreTextBox" runat="server" ControlToValidate="NombreTextBox" ErrorMessage="El nombre es obligatorio" Text="*" ForeColor="Red" /></td></tr>
                    </table>
                    <asp:ObjectDataSource ID="odsProvincias" runat="server" TypeName="GALVATIX.DL.ProvinciaRepository" SelectMethod="GetProvincias" />
                    <asp:Button ID="InsertButton" runat="server" CommandName="Insert" Text="Añadir" />
                    <asp:Button ID="InsertCancelButton" runat="server" CommandName="Cancel" Text="Cancelar" CausesValidation="false" />
                </InsertItemTemplate>
            </asp:FormView>
        </td></tr>
    </table>
    <asp:ObjectDataSource ID="odsGeneral" runat="server" TypeName="GALVATIX.DL.MunicipioRepository" SelectMethod="GetMunicipios"
        DeleteMethod="Eliminar" OnDeleted="odsGeneral_Deleted">
        <SelectParameters>
            <asp:ControlParameter Name="Nombre" ControlID="txtFilter" PropertyName="Text" Type="String" />
            <asp:ControlParameter Name="OrdenarPor" ControlID="ddlOrdenar" PropertyName="SelectedValue" Type="String" />
        </SelectParameters>
        <DeleteParameters>
            <asp:Parameter Name="Codigo_INE" Type="String" />
        </DeleteParameters>
    </asp:ObjectDataSource>
    <asp:ObjectDataSource ID="odsDetalle" runat="server" TypeName="GALVATIX.DL.MunicipioRepository" SelectMethod="ObtenerPorID"
        InsertMethod="Insertar" UpdateMethod="Actualizar" OnInserted="odsDetalle_Inserted" OnUpdated="odsDetalle_Updated">
        <SelectParameters>
            <asp:ControlParameter Name="Codigo_INE" ControlID="GridView1" PropertyName="SelectedValue" Type="String" />
        </SelectParameters>
        <InsertParameters>
            <asp:Parameter Name="Codigo_INE" Type="String" />
            <asp:Parameter Name="MunicipioID" Type="String" />
            <asp:Parameter Name="ProvinciaID" Type="String" />
            <asp:Parameter Name="Nombre" Type="String" />
        </InsertParameters>
        <UpdateParameters>
            <asp:Parameter Name="Codigo_INE" Type="String" />
            <asp:Parameter Name="MunicipioID" Type="String" />
            <asp:Parameter Name="ProvinciaID" Type="String" />
            <asp:Parameter Name="Nombre" Type="String" />
        </UpdateParameters>
    </asp:ObjectDataSource>
</asp:Content>
