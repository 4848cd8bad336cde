<%@ Page Title="GALVATIX - Clientes" Language="C#" MasterPageFile="~/MasterPage.Master" AutoEventWireup="true" CodeBehind="GestionClientes.aspx.cs" Inherits="GALVATIX.Web.Gestion.GestionClientes" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolderMain" runat="server">
    <table id="HeaderTable" runat="server">
        <tr><td><h2>Clientes</h2></td></tr>
    </table>
    <asp:ValidationSummary ID="ValidationSummaryMessage" runat="server" ForeColor="Red" />
    <table id="SearchTable" runat="server">
        <tr>
            <td><asp:Label ID="lblFilter" runat="server" Text="Denominación" /></td>
            <td><asp:TextBox ID="txtFilter" runat="server" /></td>
            <td><asp:Button ID="btnFilter" runat="server" Text="Filtrar" OnClick="btnFilter_Click" CausesValidation="false" /></td>
            <td><asp:Button ID="btnAñadirRegistro" runat="server" Text="Añadir" OnClick="btnAñadirRegistro_Click" CausesValidation="false" /></td>
            <td><asp:Label ID="lblOrdenarPor" runat="server" Text="Ordenar por" /></td>
            <td><asp:DropDownList ID="ddlOrdenar" runat="server" AutoPostBack="true">
                    <asp:ListItem Value="denominacion" Text="Denominación" />
                    <asp:ListItem Value="clienteID" Text="Código" />
                    <asp:ListItem Value="nif" Text="NIF" />
                    <asp:ListItem Value="activo" Text="Activo" />
                </asp:DropDownList></td>
        </tr>
    </table>
    <table id="GridViewTable" runat="server">
        <tr><td>
            <asp:GridView ID="GridView1" runat="server" DataSourceID="odsGeneral" AutoGenerateColumns="false" DataKeyNames="ClienteID"
                OnRowDeleting="GridView1_RowDeleting" OnRowDeleted="GridView1_RowDeleted" OnSelectedIndexChanged="GridView1_SelectedIndexChanged"
                OnRowDataBound="GridView1_RowDataBound" OnPreRender="GridView1_PreRender" EmptyDataText="No hay clientes">
                <Columns>
                    <asp:CommandField ButtonType="Image" ShowDeleteButton="true" DeleteImageUrl="~/Imagenes/Borrar.png" DeleteText="Borrar" />
                    <asp:CommandField ShowSelectButton="true" SelectText="Modificar" />
                    <asp:BoundField DataField="ClienteID" HeaderText="Código" />
                    <asp:BoundField DataField="Denominacion" HeaderText="Denominación" />
                    <asp:BoundField DataField="Activo" HeaderText="Activo" />
                    <asp:BoundField DataField="NIF" HeaderText="NIF" />
                    <asp:BoundField DataField="Codigo_postal" HeaderText="Código postal" />
                    <asp:BoundField DataField="TelefonoMovil" HeaderText="Teléfono móvil" />
                    <asp:BoundField DataField="CorreoElectronico" HeaderText="Correo electrónico" />
                </Columns>
            </asp:GridView>
        </td></tr>
    </table>
    <table id="BodyTable" runat="server">
        <tr><td>
            <asp:FormView ID="FormView1" runat="server" DataSourceID="odsDetalle" DataKeyNames="ClienteID" Visible="false"
                OnItemCommand="FormView1_ItemCommand" OnItemInserting="FormView1_ItemInserting" OnItemInserted="FormView1_ItemInserted"
                OnItemUpdating="FormView1_ItemUpdating" OnItemUpdated="FormView1_ItemUpdated" OnDataBound="FormView1_DataBound">
                <EditItemTemplate>
                    <table>
                        <tr><td>Código</td><td><asp:Label ID="ClienteIDLabel" runat="server" Text='<%# Eval("ClienteID") %>' /></td></tr>
                    </table>
                    <table>
                        <tr><td>NIF</td>
                            <td><asp:TextBox ID="NIFTextBox" runat="server" Text='<%# Bind("NIF") %>' />
                                <asp:RequiredFieldValidator ID="RequiredFieldValidator_NIFTextBox" runat="server" ControlToValidate="NIFTextBox" ErrorMessage="El NIF es obligatorio" Text="*" ForeColor="Red" />
                                <asp:CustomValidator ID="CustomValidator_NIFTextBox" runat="server" ControlToValidate="NIFTextBox" OnServerValidate="CustomValidator_NIFTextBox_ServerValidate" ErrorMessage="El NIF es erróneo" Text="*" ForeColor="Red" /></td></tr>
                        <tr><td>Denominación</td>
                            <td><asp:TextBox ID="DenominacionTextBox" runat="server" Text='<%# Bind("Denominacion") %>' Width="300px" />
                                <asp:RequiredFieldValidator ID="RequiredFieldValidator_DenominacionTextBox" runat="server" ControlToValidate="DenominacionTextBox" ErrorMessage="La denominación es obligatoria" Text="*" ForeColor="Red" /></td></tr>
                        <tr><td>Activo</td><td><asp:CheckBox ID="ActivoCheckBox" runat="server" Checked='<%# Bind("Activo") %>' /></td></tr>
                        <tr><td>Persona física</td><td><asp:CheckBox ID="PersonaFisicaCheckBox" runat="server" Checked='<%# Bind("PersonaFisica") %>' /></td></tr>
                        <tr><td>Dirección</td><td><asp:TextBox ID="DireccionTextBox" runat="server" Text='<%# Bind("Direccion") %>' Width="300px" /></td></tr>
                        <tr><td>Municipio</td>
                            <td><asp:DropDownList ID="ddlCodigo_INE" runat="server" DataSourceID="odsMunicipios" DataValueField="Codigo_INE" DataTextField="Nombre" SelectedValue='<%# Bind("Codigo_INE") %>' /></td></tr>
                        <tr><td>Código postal</td>
                            <td><asp:TextBox ID="Codigo_postalTextBox" runat="server" Text='<%# Bind("Codigo_postal") %>' MaxLength="5" />
                                <asp:CustomValidator ID="CustomValidator_Codigo_postalTextBox" runat="server" ControlToValidate="Codigo_postalTextBox" OnServerValidate="CustomValidator_Codigo_postalTextBox_ServerValidate" ErrorMessage="El código postal no corresponde a la provincia del municipio" Text="*" ForeColor="Red" /></td></tr>
                        <tr><td>Teléfono fijo</td><td><asp:TextBox ID="TelefonoFijoTextBox" runat="server" Text='<%# Bind("TelefonoFijo") %>' /></td></tr>
                        <tr><td>Teléfono móvil</td><td><asp:TextBox ID="TelefonoMovilTextBox" runat="server" Text='<%# Bind("TelefonoMovil") %>' /></td></tr>
                        <tr><td>Correo electrónico</td><td><asp:TextBox ID="CorreoElectronicoTextBox" runat="server" Text='<%# Bind("CorreoElectronico") %>' Width="300px" /></td></tr>
                        <tr><td>IBAN</td>
                            <td><asp:TextBox ID="IBANTextBox" runat="server" Text='<%# Bind("IBAN") %>' Width="300px" />
                                <asp:CustomValidator ID="CustomValidator_IBANTextBox" runat="server" ControlToValidate="IBANTextBox" OnServerValidate="CustomValidator_IBANTextBox_ServerValidate" ErrorMessage="IBAN incorrecto" Text="*" ForeColor="Red" /></td></tr>
                        <tr><td>Observaciones</td><td><asp:TextBox ID="ObservacionesTextBox" runat="server" Text='<%# Bind("Observaciones") %>' Width="300px" /></td></tr>
                        <tr><td>Descuento habitual (%)</td>
                            <td><asp:TextBox ID="DescuentoHabitualTextBox" runat="server" Text='<%# Bind("DescuentoHabitual") %>' />
                                <asp:RequiredFieldValidator ID="RequiredFieldValidator_DescuentoHabitualTextBox" runat="server" ControlToValidate="DescuentoHabitualTextBox" ErrorMessage="El descuento habitual es obligatorio" Text="*" ForeColor="Red" />
                                <asp:CompareValidator ID="CompareValidator_DescuentoHabitualTextBox" runat="server" ControlToValidate="DescuentoHabitualTextBox" Operator="DataTypeCheck" Type="Integer" ErrorMessage="El descuento habitual debe ser un número entero" Text="*" ForeColor="Red" /></td></tr>
                    </table>
                    <asp:Button ID="UpdateButton" runat="server" CommandName="Update" Text="Guardar" />
                    <asp:Button ID="UpdateCancelButton" runat="server" CommandName="Cancel" Text="Cancelar" CausesValidation="false" />
                </EditItemTemplate>
                <InsertItemTemplate>
                    <table>
                        <tr><td>NIF</td>
                            <td><asp:TextBox ID="NIFTextBox" runat="server" Text='<%# Bind("NIF") %>' />
                                <asp:RequiredFieldValidator ID="RequiredFieldValidator_NIFTextBox" runat="server" ControlToValidate="NIFTextBox" ErrorMessage="El NIF es obligatorio" Text="*" ForeColor="Red" />
                                <asp:CustomValidator ID="CustomValidator_NIFTextBox" runat="server" ControlToValidate="NIFTextBox" OnServerValidate="CustomValidator_NIFTextBox_ServerValidate" ErrorMessage="El NIF es erróneo" Text="*" ForeColor="Red" /></td></tr>
                        <tr><td>Denominación</td>
                            <td><asp:TextBox ID="DenominacionTextBox" runat="server" Text='<%# Bind("Denominacion") %>' Width="300px" />
                                <asp:RequiredFieldValidator ID="RequiredFieldValidator_DenominacionTextBox" runat="server" ControlToValidate="DenominacionTextBox" ErrorMessage="La denominación es obligatoria" Text="*" ForeColor="Red" /></td></tr>
                        <tr><td>Activo</td><td><asp:CheckBox ID="ActivoCheckBox" runat="server" Checked='<%# Bind("Activo") %>' /></td></tr>
                        <tr><td>Persona física</td><td><asp:CheckBox ID="PersonaFisicaCheckBox" runat="server" Checked='<%# Bind("PersonaFisica") %>' /></td></tr>
                        <tr><td>Dirección</td><td><asp:TextBox ID="DireccionTextBox" runat="server" Text='<%# Bind("Direccion") %>' Width="300px" /></td></tr>
                        <tr><td>Municipio</td>
                            <td><asp:DropDownList ID="ddlCodigo_INE" runat="server" DataSourceID="odsMunicipios" DataValueField="Codigo_INE" DataTextField="Nombre" SelectedValue='<%# Bind("Codigo_INE") %>' /></td></tr>
                        <tr><td>Código postal</td>
                            <td><asp:TextBox ID="Codigo_postalTextBox" runat="server" Text='<%# Bind("Codigo_postal") %>' MaxLength="5" />
                                <asp:CustomValidator ID="CustomValidator_Codigo_postalTextBox" runat="server" ControlToValidate="Codigo_postalTextBox" OnServerValidate="CustomValidator_Codigo_postalTextBox_ServerValidate" ErrorMessage="El código postal no corresponde a la provincia del municipio" Text="*" ForeColor="Red" /></td></tr>
                        <tr><td>Teléfono fijo</td><td><asp:TextBox ID="TelefonoFijoTextBox" runat="server" Text='<%# Bind("TelefonoFijo") %>' /></td></tr>
                        <tr><td>Teléfono móvil</td><td><asp:TextBox ID="TelefonoMovilTextBox" runat="server" Text='<%# Bind("TelefonoMovil") %>' /></td></tr>
                        <tr><td>Correo electrónico</td><td><asp:TextBox ID="CorreoElectronicoTextBox" runat="server" Text='<%# Bind("CorreoElectronico") %>' Width="300px" /></td></tr>
                        <tr><td>IBAN</td>
                            <td><asp:TextBox ID="IBANTextBox" runat="server" Text='<%# Bind("IBAN") %>' Width="300px" />
                                <asp:CustomValidator ID="CustomValidator_IBANTextBox" runat="server" ControlToValidate="IBANTextBox" OnServerValidate="CustomValidator_IBANTextBox_ServerValidate" ErrorMessage="IBAN incorrecto" Text="*" ForeColor="Red" /></td></tr>
                        <tr><td>Observaciones</td><td><asp:TextBox ID="ObservacionesTextBox" runat="server" Text='<%# Bind("Observaciones") %>' Width="300px" /></td></tr>
                        <tr><td>Descuento habitual (%)</td>
                            <td><asp:TextBox ID="DescuentoHabitualTextBox" runat="server" Text='<%# Bind("DescuentoHabitual") %>' />
                                <asp:RequiredFieldValidator ID="RequiredFieldValidator_DescuentoHabitualTextBox" runat="server" ControlToValidate="DescuentoHabitualTextBox" ErrorMessage="El descuento habitual es obligatorio" Text="*" ForeColor="Red" />
                                <asp:CompareValidator ID="CompareValidator_DescuentoHabitualTextBox" runat="server" ControlToValidate="DescuentoHabitualTextBox" Operator="DataTypeCheck" Type="Integer" ErrorMessage="El descuento habitual debe ser un número entero" Text="*" ForeColor="Red" /></td></tr>
                    </table>
                    <asp:Button ID="InsertButton" runat="server" CommandName="Insert" Text="Añadir" />
                    <asp:Button ID="InsertCancelButton" runat="server" CommandName="Cancel" Text="Cancelar" CausesValidation="false" />
                </InsertItemTemplate>
            </asp:FormView>
        </td></tr>
    </table>
    <asp:ObjectDataSource ID="odsGeneral" runat="server" TypeName="GALVATIX.DL.ClienteRepository" SelectMethod="GetClientes"
        DeleteMethod="Eliminar" OnDeleted="odsGeneral_Deleted">
        <SelectParameters>
            <asp:ControlParameter Name="Denominacion" ControlID="txtFilter" PropertyName="Text" Type="String" />
            <asp:ControlParameter Name="OrdenarPor" ControlID="ddlOrdenar" PropertyName="SelectedValue" Type="String" />
        </SelectParameters>
        <DeleteParameters>
            <asp:Parameter Name="ClienteID" Type="Int32" />
        </DeleteParameters>
    </asp:ObjectDataSource>
    <asp:ObjectDataSource ID="odsDetalle" runat="server" TypeName="GALVATIX.DL.ClienteRepository" SelectMethod="ObtenerPorID"
        InsertMethod="Insertar" UpdateMethod="Actualizar" OnInserted="odsDetalle_Inserted" OnUpdated="odsDetalle_Updated">
        <SelectParameters>
            <asp:ControlParameter Name="ClienteID" ControlID="GridView1" PropertyName="SelectedValue" Type="Int32" />
        </SelectParameters>
        <InsertParameters>
            <asp:Parameter Name="NIF" Type="String" />
            <asp:Parameter Name="Denominacion" Type="String" />
            <asp:Parameter Name="Activo" Type="Boolean" />
            <asp:Parameter Name="PersonaFisica" Type="Boolean" />
            <asp:Parameter Name="Direccion" Type="String" />
            <asp:Parameter Name="Codigo_INE" Type="String" />
            <asp:Parameter Name="Codigo_postal" Type="String" />
            <asp:Parameter Name="TelefonoFijo" Type="String" />
            <asp:Parameter Name="TelefonoMovil" Type="String" />
            <asp:Parameter Name="CorreoElectronico" Type="String" />
            <asp:Parameter Name="IBAN" Type="String" />
            <asp:Parameter Name="Observaciones" Type="String" />
            <asp:Parameter Name="DescuentoHabitual" Type="Int32" />
        </InsertParameters>
        <UpdateParameters>
            <asp:Parameter Name="ClienteID" Type="Int32" />
            <asp:Parameter Name="NIF" Type="String" />
            <asp:Parameter Name="Denominacion" Type="String" />
            <asp:Parameter Name="Activo" Type="Boolean" />
            <asp:Parameter Name="PersonaFisica" Type="Boolean" />
            <asp:Parameter Name="Direccion" Type="String" />
            <asp:Parameter Name="Codigo_INE" Type="String" />
            <asp:Parameter Name="Codigo_postal" Type="String" />
            <asp:Parameter Name="TelefonoFijo" Type="String" />
            <asp:Parameter Name="TelefonoMovil" Type="String" />
            <asp:Parameter Name="CorreoElectronico" Type="String" />
            <asp:Parameter Name="IBAN" Type="String" />
            <asp:Parameter Name="Observaciones" Type="String" />
            <asp:Parameter Name="DescuentoHabitual" Type="Int32" />
        </UpdateParameters>
    </asp:ObjectDataSource>
    <asp:ObjectDataSource ID="odsMunicipios" runat="server" TypeName="GALVATIX.DL.MunicipioRepository" SelectMethod="GetMunicipios" />
</asp:Content>
