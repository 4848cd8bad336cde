<%@ Page Title="GALVATIX - Datos propios" Language="C#" MasterPageFile="~/MasterPage.Master" AutoEventWireup="true" CodeBehind="GestionDatosPropios.aspx.cs" Inherits="GALVATIX.Web.Gestion.GestionDatosPropios" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolderMain" runat="server">
    <table id="HeaderTable" runat="server">
        <tr><td><h2>Datos propios de la empresa</h2></td></tr>
    </table>
    <asp:ValidationSummary ID="ValidationSummaryMessage" runat="server" ForeColor="Red" />
    <table id="GridViewTable" runat="server">
        <tr><td>
            <asp:GridView ID="GridView1" runat="server" DataSourceID="odsGeneral" AutoGenerateColumns="false" DataKeyNames="ID"
                OnSelectedIndexChanged="GridView1_SelectedIndexChanged" OnRowDataBound="GridView1_RowDataBound" OnPreRender="GridView1_PreRender"
                EmptyDataText="No hay datos de la empresa">
                <Columns>
                    <asp:CommandField ShowSelectButton="true" SelectText="Modificar" />
                    <asp:BoundField DataField="NIF" HeaderText="NIF" />
                    <asp:BoundField DataField="Denominacion" HeaderText="Denominación" />
                    <asp:BoundField DataField="Responsable" HeaderText="Responsable" />
                    <asp:BoundField DataField="Domicilio" HeaderText="Domicilio" />
                    <asp:BoundField DataField="Codigo_postal" HeaderText="Código postal" />
                    <asp:TemplateField HeaderText="Municipio">
                        <ItemTemplate><%# Eval("Municipio.Nombre") %></ItemTemplate>
                    </asp:TemplateField>
                    <asp:BoundField DataField="TelefonoUno" HeaderText="Teléfono" />
                    <asp:BoundField DataField="CorreoElectronico" HeaderText="Correo electrónico" />
                    <asp:BoundField DataField="IBAN" HeaderText="IBAN" />
                    <asp:BoundField DataField="MesesCambioContraseña" HeaderText="Meses de validez de la contraseña" />
                    <asp:BoundField DataField="IVA" HeaderText="IVA (%)" />
                </Columns>
            </asp:GridView>
        </td></tr>
    </table>
    <table id="BodyTable" runat="server">
        <tr><td>
            <asp:FormView ID="FormView1" runat="server" DataSourceID="odsDetalle" DataKeyNames="ID" Visible="false"
                OnItemCommand="FormView1_ItemCommand" OnItemUpdating="FormView1_ItemUpdating" OnItemUpdated="FormView1_ItemUpdated" OnDataBound="FormView1_DataBound">
                <EditItemTemplate>
                    <table>
                        <tr><td>NIF</td>
                            <td><asp:TextBox ID="NIFTextBox" runat="server" Text='<%# Bind("NIF") %>' MaxLength="9" />
                                <asp:RequiredFieldValidator ID="RequiredFieldValidator_NIFTextBox" runat="server" ControlToValidate="NIFTextBox" ErrorMessage="El NIF es obligatorio" Text="*" ForeColor="Red" Display="Dynamic" />
                                <asp:CustomValidator ID="CustomValidator_NIFTextBox" runat="server" ControlToValidate="NIFTextBox" OnServerValidate="CustomValidator_NIFTextBox_ServerValidate" ErrorMessage="El NIF es erróneo" Text="*" ForeColor="Red" Display="Dynamic" /></td></tr>
                        <tr><td>Denominación</td>
                            <td><asp:TextBox ID="DenominacionTextBox" runat="server" Text='<%# Bind("Denominacion") %>' Width="300px" />
                                <asp:RequiredFieldValidator ID="RequiredFieldValidator_DenominacionTextBox" runat="server" ControlToValidate="DenominacionTextBox" ErrorMessage="La denominación es obligatoria" Text="*" ForeColor="Red" /></td></tr>
                        <tr><td>Responsable</td><td><asp:TextBox ID="ResponsableTextBox" runat="server" Text='<%# Bind("Responsable") %>' Width="300px" /></td></tr>
                        <tr><td>Domicilio</td><td><asp:TextBox ID="DomicilioTextBox" runat="server" Text='<%# Bind("Domicilio") %>' Width="300px" /></td></tr>
                        <tr><td>Municipio</td>
                            <td><asp:DropDownList ID="ddlCodigo_INE" runat="server" DataSourceID="odsMunicipios" DataValueField="Codigo_INE" DataTextField="Nombre" SelectedValue='<%# Bind("Codigo_INE") %>' /></td></tr>
                        <tr><td>Código postal</td>
                            <td><asp:TextBox ID="Codigo_postalTextBox" runat="server" Text='<%# Bind("Codigo_postal") %>' MaxLength="5" />
                                <asp:CustomValidator ID="CustomValidator_Codigo_postalTextBox" runat="server" ControlToValidate="Codigo_postalTextBox" ValidateEmptyText="true" OnServerValidate="CustomValidator_Codigo_postalTextBox_ServerValidate" ErrorMessage="El código postal no corresponde a la provincia del municipio" Text="*" ForeColor="Red" /></td></tr>
                        <tr><td>Teléfono 1</td>
                            <td><asp:TextBox ID="AliasTelefonoUnoTextBox" runat="server" Text='<%# Bind("AliasTelefonoUno") %>' ToolTip="Nombre del teléfono" />
                                <asp:TextBox ID="TelefonoUnoTextBox" runat="server" Text='<%# Bind("TelefonoUno") %>' /></td></tr>
                        <tr><td>Teléfono 2</td>
                            <td><asp:TextBox ID="AliasTelefonoDosTextBox" runat="server" Text='<%# Bind("AliasTelefonoDos") %>' ToolTip="Nombre del teléfono" />
                                <asp:TextBox ID="TelefonoDosTextBox" runat="server" Text='<%# Bind("TelefonoDos") %>' /></td></tr>
                        <tr><td>Teléfono 3</td>
                            <td><asp:TextBox ID="AliasTelefonoTresTextBox" runat="server" Text='<%# Bind("AliasTelefonoTres") %>' ToolTip="Nombre del teléfono" />
                                <asp:TextBox ID="TelefonoTresTextBox" runat="server" Text='<%# Bind("TelefonoTres") %>' /></td></tr>
                        <tr><td>Correo electrónico</td><td><asp:TextBox ID="CorreoElectronicoTextBox" runat="server" Text='<%# Bind("CorreoElectronico") %>' Width="300px" /></td></tr>
                        <tr><td>Web</td><td><asp:TextBox ID="WebTextBox" runat="server" Text='<%# Bind("Web") %>' Width="300px" /></td></tr>
                        <tr><td>Domicilio de la entidad bancaria</td><td><asp:TextBox ID="DomicilioEntidadBancariaTextBox" runat="server" Text='<%# Bind("DomicilioEntidadBancaria") %>' Width="300px" /></td></tr>
                        <tr><td>IBAN</td>
                            <td><asp:TextBox ID="IBANTextBox" runat="server" Text='<%# Bind("IBAN") %>' MaxLength="34" Width="300px" />
                                <asp:CustomValidator ID="CustomValidator_IBANTextBox" runat="server" ControlToValidate="IBANTextBox" OnServerValidate="CustomValidator_IBANTextBox_ServerValidate" ErrorMessage="IBAN incorrecto" Text="*" ForeColor="Red" /></td></tr>
                        <tr><td>Meses de validez de la contraseña</td>
                            <td><asp:TextBox ID="MesesCambioContraseñaTextBox" runat="server" Text='<%# Bind("MesesCambioContraseña") %>' />
                                <asp:RequiredFieldValidator ID="RequiredFieldValidator_MesesCambioContraseñaTextBox" runat="server" ControlToValidate="MesesCambioContraseñaTextBox" ErrorMessage="Los meses de validez de la contraseña son obligatorios" Text="*" ForeColor="Red" Display="Dynamic" />
                                <asp:CompareValidator ID="CompareValidator_MesesCambioContraseñaTextBox" runat="server" ControlToValidate="MesesCambioContraseñaTextBox" Operator="DataTypeCheck" Type="Integer" ErrorMessage="Los meses de validez de la contraseña deben ser un número entero" Text="*" ForeColor="Red" Display="Dynamic" /></td></tr>
                        <tr><td>IVA (%)</td>
                            <td><asp:TextBox ID="IVATextBox" runat="server" Text='<%# Bind("IVA") %>' />
                                <asp:RequiredFieldValidator ID="RequiredFieldValidator_IVATextBox" runat="server" ControlToValidate="IVATextBox" ErrorMessage="El IVA es obligatorio" Text="*" ForeColor="Red" Display="Dynamic" />
                                <asp:CompareValidator ID="CompareValidator_IVATextBox" runat="server" ControlToValidate="IVATextBox" Operator="DataTypeCheck" Type="Integer" ErrorMessage="El IVA debe ser un número entero" Text="*" ForeColor="Red" Display="Dynamic" /></td></tr>
                    </table>
                    <asp:ObjectDataSource ID="odsMunicipios" runat="server" TypeName="GALVATIX.DL.MunicipioRepository" SelectMethod="GetMunicipios" />
                    <asp:Button ID="UpdateButton" runat="server" CommandName="Update" Text="Guardar" />
                    <asp:Button ID="UpdateCancelButton" runat="server" CommandName="Cancel" Text="Cancelar" CausesValidation="false" />
                </EditItemTemplate>
            </asp:FormView>
        </td></tr>
    </table>
    <asp:ObjectDataSource ID="odsGeneral" runat="server" TypeName="GALVATIX.DL.DatoPropioRepository" SelectMethod="ObtenerUnico" />
    <asp:ObjectDataSource ID="odsDetalle" runat="server" TypeName="GALVATIX.DL.DatoPropioRepository" SelectMethod="ObtenerUnico"
        UpdateMethod="Actualizar" OnUpdated="odsDetalle_Updated">
        <UpdateParameters>
            <asp:Parameter Name="NIF" Type="String" />
            <asp:Parameter Name="Responsable" Type="String" />
            <asp:Parameter Name="Denominacion" Type="String" />
            <asp:Parameter Name="Domicilio" Type="String" />
            <asp:Parameter Name="Codigo_INE" Type="String" />
            <asp:Parameter Name="Codigo_postal" Type="String" />
            <asp:Parameter Name="AliasTelefonoUno" Type="String" />
            <asp:Parameter Name="TelefonoUno" Type="String" />
            <asp:Parameter Name="AliasTelefonoDos" Type="String" />
            <asp:Parameter Name="TelefonoDos" Type="String" />
            <asp:Parameter Name="AliasTelefonoTres" Type="String" />
            <asp:Parameter Name="TelefonoTres" Type="String" />
            <asp:Parameter Name="CorreoElectronico" Type="String" />
            <asp:Parameter Name="Web" Type="String" />
            <asp:Parameter Name="DomicilioEntidadBancaria" Type="String" />
            <asp:Parameter Name="IBAN" Type="String" />
            <asp:Parameter Name="MesesCambioContraseña" Type="Int32" />
            <asp:Parameter Name="IVA" Type="Int32" />
            <asp:Parameter Name="ID" Type="Int32" />
        </UpdateParameters>
    </asp:ObjectDataSource>
</asp:Content>
