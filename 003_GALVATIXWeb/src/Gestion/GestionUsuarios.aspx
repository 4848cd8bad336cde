<%@ Page Title="GALVATIX - Usuarios" Language="C#" MasterPageFile="~/MasterPage.Master" AutoEventWireup="true" CodeBehind="GestionUsuarios.aspx.cs" Inherits="GALVATIX.Web.Gestion.GestionUsuarios" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolderMain" runat="server">
    <table id="HeaderTable" runat="server">
        <tr><td><h2>Usuarios</h2></td></tr>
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
                    <asp:ListItem Value="alias" Text="Alias" />
                    <asp:ListItem Value="nombre" Text="Nombre" />
                    <asp:ListItem Value="usuarioID" Text="Código" />
                </asp:DropDownList></td>
        </tr>
    </table>
    <table id="Table1" runat="server">
        <tr>
            <td><asp:Button ID="btnVencerContraseñas" runat="server" Text="Vencer todas las contraseñas" OnClick="btnVencerContraseñas_Click" CausesValidation="false"
                OnClientClick="if(!confirm('Todos los usuarios, salvo adm, deberán cambiar la contraseña en su próxima entrada. ¿Está seguro?'))return false;" /></td>
            <td><asp:Button ID="btnBloquear" runat="server" Text="Bloquear a todos los usuarios" OnClick="btnBloquear_Click" CausesValidation="false"
                OnClientClick="if(!confirm('Se bloquearán todos los usuarios salvo adm. ¿Está seguro?'))return false;" /></td>
        </tr>
    </table>
    <table id="GridViewTable" runat="server">
        <tr><td>
            <asp:GridView ID="GridView1" runat="server" DataSourceID="odsGeneral" AutoGenerateColumns="false" DataKeyNames="UsuarioID"
                OnRowDeleting="GridView1_RowDeleting" OnRowDeleted="GridView1_RowDeleted" OnSelectedIndexChanged="GridView1_SelectedIndexChanged"
                OnRowDataBound="GridView1_RowDataBound" OnPreRender="GridView1_PreRender" EmptyDataText="No hay usuarios">
                <Columns>
                    <asp:CommandField ButtonType="Image" ShowDeleteButton="true" DeleteImageUrl="~/Imagenes/Borrar.png" DeleteText="Borrar" />
                    <asp:CommandField ShowSelectButton="true" SelectText="Modificar" />
                    <asp:BoundField DataField="Alias" HeaderText="Alias" />
                    <asp:BoundField DataField="Nombre" HeaderText="Nombre" />
                    <asp:BoundField DataField="Activo" HeaderText="Activo" />
                    <asp:BoundField DataField="Bloqueado" HeaderText="Bloqueado" />
                    <asp:CheckBoxField DataField="Administracion" HeaderText="Administración" />
                    <asp:CheckBoxField DataField="Presupuesto" HeaderText="Presupuesto" />
                    <asp:CheckBoxField DataField="Factura" HeaderText="Factura" />
                    <asp:CheckBoxField DataField="Gasto" HeaderText="Gasto" />
                    <asp:CheckBoxField DataField="Contabilidad" HeaderText="Contabilidad" />
                    <asp:BoundField DataField="FechaCambioContraseña" HeaderText="Cambio de contraseña" DataFormatString="{0:d}" />
                    <asp:BoundField DataField="UltimaEntrada" HeaderText="Última entrada" />
                </Columns>
            </asp:GridView>
        </td></tr>
    </table>
    <table id="BodyTable" runat="server">
        <tr><td>
            <asp:FormView ID="FormView1" runat="server" DataSourceID="odsDetalle" DataKeyNames="UsuarioID" Visible="false"
                OnItemCommand="FormView1_ItemCommand" OnItemInserting="FormView1_ItemInserting" OnItemInserted="FormView1_ItemInserted"
                OnItemUpdating="FormView1_ItemUpdating" OnItemUpdated="FormView1_ItemUpdated" OnDataBound="FormView1_DataBound">
                <EditItemTemplate>
                    <table>
                        <tr><td>Código</td><td><asp:Label ID="UsuarioIDLabel" runat="server" Text='<%# Eval("UsuarioID") %>' /></td></tr>
                        <tr><td>Alias</td>
                            <td><asp:TextBox ID="AliasTextBox" runat="server" Text='<%# Bind("Alias") %>' />
                                <asp:RequiredFieldValidator ID="RequiredFieldValidator_AliasTextBox" runat="server" ControlToValidate="AliasTextBox" ErrorMessage="El alias es obligatorio" Text="*" ForeColor="Red" /></td></tr>
                        <tr><td>Nombre</td>
                            <td><asp:TextBox ID="NombreTextBox" runat="server" Text='<%# Bind("Nombre") %>' Width="300px" />
                                <asp:RequiredFieldValidator ID="RequiredFieldValidator_NombreTextBox" runat="server" ControlToValidate="NombreTextBox" ErrorMessage="El nombre es obligatorio" Text="*" ForeColor="Red" /></td></tr>
                        <tr><td>Último cambio de contraseña</td>
                            <td><asp:TextBox ID="FechaCambioContraseñaTextBox" runat="server" Text='<%# Bind("FechaCambioContraseña", "{0:d}") %>' />
                                <asp:ImageButton ID="FechaCambioContraseñaImageButton" runat="server" ImageUrl="~/Imagenes/Calendario.png" CausesValidation="false" OnClientClick="return false;" />
                                <ajaxToolkit:CalendarExtender ID="FechaCambioContraseñaCalendarExtender" runat="server" TargetControlID="FechaCambioContraseñaTextBox" PopupButtonID="FechaCambioContraseñaImageButton" Format="dd/MM/yyyy" />
                                <asp:RequiredFieldValidator ID="RequiredFieldValidator_FechaCambioContraseñaTextBox" runat="server" ControlToValidate="FechaCambioContraseñaTextBox" ErrorMessage="La fecha de cambio de contraseña es obligatoria" Text="*" ForeColor="Red" Display="Dynamic" />
                                <asp:CompareValidator ID="CompareValidator_FechaCambioContraseñaTextBox" runat="server" ControlToValidate="FechaCambioContraseñaTextBox" Operator="DataTypeCheck" Type="Date" ErrorMessage="La fecha de cambio de contraseña no es válida (dd/mm/aaaa)" Text="*" ForeColor="Red" Display="Dynamic" /></td></tr>
                        <tr><td>Permisos</td>
                            <td><asp:CheckBox ID="AdministracionCheckBox" runat="server" Checked='<%# Bind("Administracion") %>' Text="Administración" />
                                <asp:CheckBox ID="PresupuestoCheckBox" runat="server" Checked='<%# Bind("Presupuesto") %>' Text="Presupuesto" />
                                <asp:CheckBox ID="FacturaCheckBox" runat="server" Checked='<%# Bind("Factura") %>' Text="Factura" />
                                <asp:CheckBox ID="GastoCheckBox" runat="server" Checked='<%# Bind("Gasto") %>' Text="Gasto" />
                                <asp:CheckBox ID="ContabilidadCheckBox" runat="server" Checked='<%# Bind("Contabilidad") %>' Text="Contabilidad" />
                                <asp:CustomValidator ID="CustomValidatorGenerico" runat="server" OnServerValidate="CustomValidatorGenerico_ServerValidate" ErrorMessage="El usuario debe tener al menos un rol asignado" Text="*" ForeColor="Red" /></td></tr>
                        <tr><td>Activo</td><td><asp:CheckBox ID="ActivoCheckBox" runat="server" Checked='<%# Bind("Activo") %>' /></td></tr>
                        <tr><td>Bloqueado</td><td><asp:CheckBox ID="BloqueadoCheckBox" runat="server" Checked='<%# Bind("Bloqueado") %>' /></td></tr>
                    </table>
                    <asp:Button ID="UpdateButton" runat="server" CommandName="Update" Text="Guardar" />
                    <asp:Button ID="UpdateCancelButton" runat="server" CommandName="Cancel" Text="Cancelar" CausesValidation="false" />
                </EditItemTemplate>
                <InsertItemTemplate>
                    <table>
                        <tr><td>Alias</td>
                            <td><asp:TextBox ID="AliasTextBox" runat="server" Text='<%# Bind("Alias") %>' />
                                <asp:RequiredFieldValidator ID="RequiredFieldValidator_AliasTextBox" runat="server" ControlToValidate="AliasTextBox" ErrorMessage="El alias es obligatorio" Text="*" ForeColor="Red" />
                                (su primera contraseña es el alias)</td></tr>
                        <tr><td>Nombre</td>
                            <td><asp:TextBox ID="NombreTextBox" runat="server" Text='<%# Bind("Nombre") %>' Width="300px" />
                                <asp:RequiredFieldValidator ID="RequiredFieldValidator_NombreTextBox" runat="server" ControlToValidate="NombreTextBox" ErrorMessage="El nombre es obligatorio" Text="*" ForeColor="Red" /></td></tr>
                        <tr><td>Permisos</td>
                            <td><asp:CheckBox ID="AdministracionCheckBox" runat="server" Checked='<%# Bind("Administracion") %>' Text="Administración" />
                                <asp:CheckBox ID="PresupuestoCheckBox" runat="server" Checked='<%# Bind("Presupuesto") %>' Text="Presupuesto" />
                                <asp:CheckBox ID="FacturaCheckBox" runat="server" Checked='<%# Bind("Factura") %>' Text="Factura" />
                                <asp:CheckBox ID="GastoCheckBox" runat="server" Checked='<%# Bind("Gasto") %>' Text="Gasto" />
                                <asp:CheckBox ID="ContabilidadCheckBox" runat="server" Checked='<%# Bind("Contabilidad") %>' Text="Contabilidad" />
                                <asp:CustomValidator ID="CustomValidatorGenerico" runat="server" OnServerValidate="CustomValidatorGenerico_ServerValidate" ErrorMessage="El usuario debe tener al menos un rol asignado" Text="*" ForeColor="Red" /></td></tr>
                        <tr><td>Activo</td><td><asp:CheckBox ID="ActivoCheckBox" runat="server" Checked='<%# Bind("Activo") %>' /></td></tr>
                        <tr><td>Bloqueado</td><td><asp:CheckBox ID="BloqueadoCheckBox" runat="server" Checked='<%# Bind("Bloqueado") %>' /></td></tr>
                    </table>
                    <asp:Button ID="InsertButton" runat="server" CommandName="Insert" Text="Añadir" />
                    <asp:Button ID="InsertCancelButton" runat="server" CommandName="Cancel" Text="Cancelar" CausesValidation="false" />
                </InsertItemTemplate>
            </asp:FormView>
        </td></tr>
    </table>
    <asp:ObjectDataSource ID="odsGeneral" runat="server" TypeName="GALVATIX.DL.UsuarioRepository" SelectMethod="GetUsuarios"
        DeleteMethod="Eliminar" OnDeleted="odsGeneral_Deleted">
        <SelectParameters>
            <asp:ControlParameter Name="Nombre" ControlID="txtFilter" PropertyName="Text" Type="String" />
            <asp:ControlParameter Name="OrdenarPor" ControlID="ddlOrdenar" PropertyName="SelectedValue" Type="String" />
        </SelectParameters>
        <DeleteParameters>
            <asp:Parameter Name="UsuarioID" Type="Int32" />
        </DeleteParameters>
    </asp:ObjectDataSource>
    <asp:ObjectDataSource ID="odsDetalle" runat="server" TypeName="GALVATIX.DL.UsuarioRepository" SelectMethod="ObtenerPorID"
        InsertMethod="Insertar" UpdateMethod="Actualizar" OnInserted="odsDetalle_Inserted" OnUpdated="odsDetalle_Updated">
        <SelectParameters>
            <asp:ControlParameter Name="UsuarioID" ControlID="GridView1" PropertyName="SelectedValue" Type="Int32" />
        </SelectParameters>
        <InsertParameters>
            <asp:Parameter Name="Alias" Type="String" />
            <asp:Parameter Name="Nombre" Type="String" />
            <asp:Parameter Name="Administracion" Type="Boolean" />
            <asp:Parameter Name="Presupuesto" Type="Boolean" />
            <asp:Parameter Name="Factura" Type="Boolean" />
            <asp:Parameter Name="Gasto" Type="Boolean" />
            <asp:Parameter Name="Contabilidad" Type="Boolean" />
            <asp:Parameter Name="Activo" Type="Boolean" />
            <asp:Parameter Name="Bloqueado" Type="Boolean" />
        </InsertParameters>
        <UpdateParameters>
            <asp:Parameter Name="UsuarioID" Type="Int32" />
            <asp:Parameter Name="Alias" Type="String" />
            <asp:Parameter Name="Nombre" Type="String" />
            <asp:Parameter Name="FechaCambioContraseña" Type="DateTime" />
            <asp:Parameter Name="Administracion" Type="Boolean" />
            <asp:Parameter Name="Presupuesto" Type="Boolean" />
            <asp:Parameter Name="Factura" Type="Boolean" />
            <asp:Parameter Name="Gasto" Type="Boolean" />
            <asp:Parameter Name="Contabilidad" Type="Boolean" />
            <asp:Parameter Name="Activo" Type="Boolean" />
            <asp:Parameter Name="Bloqueado" Type="Boolean" />
        </UpdateParameters>
    </asp:ObjectDataSource>
</asp:Content>
