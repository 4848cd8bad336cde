<%@ Page Title="GALVATIX - Presupuestos" Language="C#" MasterPageFile="~/MasterPage.Master" AutoEventWireup="true" CodeBehind="GestionPresupuestos.aspx.cs" Inherits="GALVATIX.Web.Gestion.GestionPresupuestos" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolderMain" runat="server">
    <table id="HeaderTable" runat="server">
        <tr><td><h2>Presupuestos</h2></td></tr>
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
                    <asp:ListItem Value="presupuestoID" Text="Número" />
                    <asp:ListItem Value="fechaCreacion" Text="Fecha de creación" />
                    <asp:ListItem Value="cliente" Text="Cliente" />
                    <asp:ListItem Value="aceptado" Text="Aceptado" />
                </asp:DropDownList></td>
        </tr>
    </table>
    <table id="GridViewTable" runat="server">
        <tr><td>
            <asp:GridView ID="GridView1" runat="server" DataSourceID="odsGeneral" AutoGenerateColumns="false" DataKeyNames="PresupuestoID"
                OnRowDeleting="GridView1_RowDeleting" OnRowDeleted="GridView1_RowDeleted" OnSelectedIndexChanged="GridView1_SelectedIndexChanged"
                OnRowDataBound="GridView1_RowDataBound" OnPreRender="GridView1_PreRender" EmptyDataText="No hay presupuestos">
                <Columns>
                    <asp:CommandField ButtonType="Image" ShowDeleteButton="true" DeleteImageUrl="~/Imagenes/Borrar.png" DeleteText="Borrar"
                        ShowSelectButton="true" SelectImageUrl="~/Imagenes/Modificar.png" SelectText="Modificar" CausesValidation="false" />
                    <asp:BoundField DataField="PresupuestoID" HeaderText="Número" />
                    <asp:BoundField DataField="FechaCreacion" HeaderText="Fecha" DataFormatString="{0:d}" />
                    <asp:TemplateField HeaderText="Cliente"><ItemTemplate><%# Eval("Cliente.Denominacion") %></ItemTemplate></asp:TemplateField>
                    <asp:BoundField DataField="Descripcion" HeaderText="Descripción" />
                    <asp:BoundField DataField="Aceptado" HeaderText="Aceptado" />
                    <asp:BoundField DataField="Facturado" HeaderText="Facturado" />
                    <asp:BoundField DataField="ValidoHasta" HeaderText="Válido hasta" DataFormatString="{0:d}" />
                    <asp:BoundField DataField="DescuentoAplicado" HeaderText="Descuento %" />
                    <asp:BoundField DataField="Importe" HeaderText="Importe" DataFormatString="{0:N2}" />
                    <asp:BoundField DataField="Beneficio" HeaderText="Beneficio" DataFormatString="{0:N2}" />
                </Columns>
            </asp:GridView>
        </td></tr>
    </table>
    <table id="BodyTable" runat="server">
        <tr><td>
            <asp:FormView ID="FormView1" runat="server" DataSourceID="odsDetalle" DataKeyNames="PresupuestoID" Visible="false"
                OnItemCommand="FormView1_ItemCommand" OnItemInserting="FormView1_ItemInserting" OnItemInserted="FormView1_ItemInserted"
                OnItemUpdating="FormView1_ItemUpdating" OnItemUpdated="FormView1_ItemUpdated" OnDataBound="FormView1_DataBound">
                <EditItemTemplate>
                    <table>
                        <tr><td>Número</td><td><asp:Label ID="PresupuestoIDLabel" runat="server" Text='<%# Eval("PresupuestoID") %>' /></td></tr>
                        <tr><td>Cliente</td>
                            <td><asp:DropDownList ID="ddlClienteID" runat="server" DataSourceID="odsTodosLosClientes" DataTextField="Denominacion" DataValueField="ClienteID"
                                    AppendDataBoundItems="true" SelectedValue='<%# Bind("ClienteID") %>'>
                                    <asp:ListItem Value="" Text="(Seleccione un cliente)" />
                                </asp:DropDownList>
                                <asp:RequiredFieldValidator ID="RequiredFieldValidator_ddlClienteID" runat="server" ControlToValidate="ddlClienteID" ErrorMessage="El cliente es obligatorio" Text="*" ForeColor="Red" />
                                <asp:CustomValidator ID="CustomValidator_ddlClienteID" runat="server" ControlToValidate="ddlClienteID" OnServerValidate="CustomValidator_ddlClienteID_ServerValidate" Text="*" ForeColor="Red" /></td></tr>
                        <tr id="trVerificacion" runat="server" visible="false"><td>Verificación</td>
                            <td><asp:CheckBox ID="VerificacionCheckBox" runat="server" Text="Usar el cliente aunque no esté activo" /></td></tr>
                        <tr><td>Fecha de creación</td>
                            <td><asp:TextBox ID="FechaCreacionTextBox" runat="server" Text='<%# Bind("FechaCreacion", "{0:d}") %>' />
                                <asp:ImageButton ID="FechaCreacionImageButton" runat="server" ImageUrl="~/Imagenes/Calendario.png" CausesValidation="false" OnClientClick="return false;" />
                                <ajaxToolkit:CalendarExtender ID="FechaCreacionCalendarExtender" runat="server" TargetControlID="FechaCreacionTextBox" PopupButtonID="FechaCreacionImageButton" Format="dd/MM/yyyy" />
                                <asp:RequiredFieldValidator ID="RequiredFieldValidator_FechaCreacionTextBox" runat="server" ControlToValidate="FechaCreacionTextBox" ErrorMessage="La fecha de creación es obligatoria" Text="*" ForeColor="Red" />
                                <asp:CompareValidator ID="CompareValidator_FechaCreacionTextBox" runat="server" ControlToValidate="FechaCreacionTextBox" Operator="DataTypeCheck" Type="Date" ErrorMessage="La fecha de creación no es una fecha válida" Text="*" ForeColor="Red" /></td></tr>
                        <tr><td>Válido hasta</td>
                            <td><asp:TextBox ID="ValidoHastaTextBox" runat="server" Text='<%# Bind("ValidoHasta", "{0:d}") %>' />
                                <asp:ImageButton ID="ValidoHastaImageButton" runat="server" ImageUrl="~/Imagenes/Calendario.png" CausesValidation="false" OnClientClick="return false;" />
                                <ajaxToolkit:CalendarExtender ID="ValidoHastaCalendarExtender" runat="server" TargetControlID="ValidoHastaTextBox" PopupButtonID="ValidoHastaImageButton" Format="dd/MM/yyyy" />
                                <asp:RequiredFieldValidator ID="RequiredFieldValidator_ValidoHastaTextBox" runat="server" ControlToValidate="ValidoHastaTextBox" ErrorMessage="La fecha de validez es obligatoria" Text="*" ForeColor="Red" />
                                <asp:CompareValidator ID="CompareValidator_ValidoHastaTextBox" runat="server" ControlToValidate="ValidoHastaTextBox" Operator="DataTypeCheck" Type="Date" ErrorMessage="La fecha de validez no es una fecha válida" Text="*" ForeColor="Red" /></td></tr>
                        <tr><td>Descripción</td>
                            <td><asp:TextBox ID="DescripcionTextBox" runat="server" Text='<%# Bind("Descripcion") %>' Width="400px" />
                                <asp:RequiredFieldValidator ID="RequiredFieldValidator_DescripcionTextBox" runat="server" ControlToValidate="DescripcionTextBox" ErrorMessage="La descripción es obligatoria" Text="*" ForeColor="Red" /></td></tr>
                        <tr><td>Observaciones para el cliente</td>
                            <td><asp:TextBox ID="ObservacionesClienteTextBox" runat="server" Text='<%# Bind("ObservacionesCliente") %>' Width="400px" /></td></tr>
                        <tr><td>Observaciones internas</td>
                            <td><asp:TextBox ID="ObservacionesInternasTextBox" runat="server" Text='<%# Bind("ObservacionesInternas") %>' Width="400px" /></td></tr>
                        <tr><td>Descuento aplicado (%)</td>
                            <td><asp:TextBox ID="DescuentoAplicadoTextBox" runat="server" Text='<%# Bind("DescuentoAplicado") %>' Width="50px" />
                                <asp:RequiredFieldValidator ID="RequiredFieldValidator_DescuentoAplicadoTextBox" runat="server" ControlToValidate="DescuentoAplicadoTextBox" ErrorMessage="El descuento es obligatorio (0 si no hay)" Text="*" ForeColor="Red" />
                                <asp:RangeValidator ID="RangeValidator_DescuentoAplicadoTextBox" runat="server" ControlToValidate="DescuentoAplicadoTextBox" Type="Integer" MinimumValue="0" MaximumValue="100" ErrorMessage="El descuento debe ser un número entero entre 0 y 100" Text="*" ForeColor="Red" /></td></tr>
                        <tr><td>Importe</td><td><asp:Label ID="ImporteLabel" runat="server" Text='<%# Eval("Importe", "{0:N2}") %>' /></td></tr>
                        <tr><td>Beneficio</td><td><asp:Label ID="BeneficioLabel" runat="server" Text='<%# Eval("Beneficio", "{0:N2}") %>' /></td></tr>
                    </table>
                    <asp:Button ID="UpdateButton" runat="server" CommandName="Update" Text="Guardar" />
                    <asp:Button ID="UpdateCancelButton" runat="server" CommandName="Cancel" Text="Cancelar" CausesValidation="false" />
                </EditItemTemplate>
                <InsertItemTemplate>
                    <table>
                        <tr><td>Cliente</td>
                            <td><asp:DropDownList ID="ddlClienteID" runat="server" DataSourceID="odsClientes" DataTextField="Denominacion" DataValueField="ClienteID"
                                    AppendDataBoundItems="true" SelectedValue='<%# Bind("ClienteID") %>'>
                                    <asp:ListItem Value="" Text="(Seleccione un cliente)" />
                                </asp:DropDownList>
                                <asp:RequiredFieldValidator ID="RequiredFieldValidator_ddlClienteID" runat="server" ControlToValidate="ddlClienteID" ErrorMessage="El cliente es obligatorio" Text="*" ForeColor="Red" />
                                <asp:CustomValidator ID="CustomValidator_ddlClienteID" runat="server" ControlToValidate="ddlClienteID" OnServerValidate="CustomValidator_ddlClienteID_ServerValidate" Text="*" ForeColor="Red" /></td></tr>
                        <tr id="trVerificacion" runat="server" visible="false"><td>Verificación</td>
                            <td><asp:CheckBox ID="VerificacionCheckBox" runat="server" Text="Usar el cliente aunque no esté activo" /></td></tr>
                        <tr><td>Fecha de creación</td>
                            <td><asp:TextBox ID="FechaCreacionTextBox" runat="server" Text='<%# Bind("FechaCreacion", "{0:d}") %>' />
                                <asp:ImageButton ID="FechaCreacionImageButton" runat="server" ImageUrl="~/Imagenes/Calendario.png" CausesValidation="false" OnClientClick="return false;" />
                                <ajaxToolkit:CalendarExtender ID="FechaCreacionCalendarExtender" runat="server" TargetControlID="FechaCreacionTextBox" PopupButtonID="FechaCreacionImageButton" Format="dd/MM/yyyy" />
                                <asp:RequiredFieldValidator ID="RequiredFieldValidator_FechaCreacionTextBox" runat="server" ControlToValidate="FechaCreacionTextBox" ErrorMessage="La fecha de creación es obligatoria" Text="*" ForeColor="Red" />
                                <asp:CompareValidator ID="CompareValidator_FechaCreacionTextBox" runat="server" ControlToValidate="FechaCreacionTextBox" Operator="DataTypeCheck" Type="Date" ErrorMessage="La fecha de creación no es una fecha válida" Text="*" ForeColor="Red" /></td></tr>
                        <tr><td>Válido hasta</td>
                            <td><asp:TextBox ID="ValidoHastaTextBox" runat="server" Text='<%# Bind("ValidoHasta", "{0:d}") %>' />
                                <asp:ImageButton ID="ValidoHastaImageButton" runat="server" ImageUrl="~/Imagenes/Calendario.png" CausesValidation="false" OnClientClick="return false;" />
                                <ajaxToolkit:CalendarExtender ID="ValidoHastaCalendarExtender" runat="server" TargetControlID="ValidoHastaTextBox" PopupButtonID="ValidoHastaImageButton" Format="dd/MM/yyyy" />
                                <asp:RequiredFieldValidator ID="RequiredFieldValidator_ValidoHastaTextBox" runat="server" ControlToValidate="ValidoHastaTextBox" ErrorMessage="La fecha de validez es obligatoria" Text="*" ForeColor="Red" />
                                <asp:CompareValidator ID="CompareValidator_ValidoHastaTextBox" runat="server" ControlToValidate="ValidoHastaTextBox" Operator="DataTypeCheck" Type="Date" ErrorMessage="La fecha de validez no es una fecha válida" Text="*" ForeColor="Red" /></td></tr>
                        <tr><td>Descripción</td>
                            <td><asp:TextBox ID="DescripcionTextBox" runat="server" Text='<%# Bind("Descripcion") %>' Width="400px" />
                                <asp:RequiredFieldValidator ID="RequiredFieldValidator_DescripcionTextBox" runat="server" ControlToValidate="DescripcionTextBox" ErrorMessage="La descripción es obligatoria" Text="*" ForeColor="Red" /></td></tr>
                        <tr><td>Observaciones para el cliente</td>
                            <td><asp:TextBox ID="ObservacionesClienteTextBox" runat="server" Text='<%# Bind("ObservacionesCliente") %>' Width="400px" /></td></tr>
                        <tr><td>Observaciones internas</td>
                            <td><asp:TextBox ID="ObservacionesInternasTextBox" runat="server" Text='<%# Bind("ObservacionesInternas") %>' Width="400px" /></td></tr>
                        <tr><td>Descuento aplicado (%)</td>
                            <td><asp:TextBox ID="DescuentoAplicadoTextBox" runat="server" Text='<%# Bind("DescuentoAplicado") %>' Width="50px" />
                                <asp:RequiredFieldValidator ID="RequiredFieldValidator_DescuentoAplicadoTextBox" runat="server" ControlToValidate="DescuentoAplicadoTextBox" ErrorMessage="El descuento es obligatorio (0 si no hay)" Text="*" ForeColor="Red" />
                                <asp:RangeValidator ID="RangeValidator_DescuentoAplicadoTextBox" runat="server" ControlToValidate="DescuentoAplicadoTextBox" Type="Integer" MinimumValue="0" MaximumValue="100" ErrorMessage="El descuento debe ser un número entero entre 0 y 100" Text="*" ForeColor="Red" /></td></tr>
                    </table>
                    <asp:Button ID="InsertButton" runat="server" CommandName="Insert" Text="Añadir" />
                    <asp:Button ID="InsertCancelButton" runat="server" CommandName="Cancel" Text="Cancelar" CausesValidation="false" />
                </InsertItemTemplate>
            </asp:FormView>
        </td></tr>
    </table>
    <asp:ObjectDataSource ID="odsGeneral" runat="server" TypeName="GALVATIX.DL.PresupuestoRepository" SelectMethod="GetPresupuestos"
        DeleteMethod="Eliminar" OnDeleted="odsGeneral_Deleted">
        <SelectParameters>
            <asp:ControlParameter Name="Descripcion" ControlID="txtFilter" PropertyName="Text" Type="String" />
            <asp:ControlParameter Name="OrdenarPor" ControlID="ddlOrdenar" PropertyName="SelectedValue" Type="String" />
        </SelectParameters>
        <DeleteParameters>
            <asp:Parameter Name="PresupuestoID" Type="Int32" />
        </DeleteParameters>
    </asp:ObjectDataSource>
    <asp:ObjectDataSource ID="odsDetalle" runat="server" TypeName="GALVATIX.DL.PresupuestoRepository" SelectMethod="ObtenerPorID"
        InsertMethod="Insertar" UpdateMethod="Actualizar" OnInserted="odsDetalle_Inserted" OnUpdated="odsDetalle_Updated">
        <SelectParameters>
            <asp:ControlParameter Name="PresupuestoID" ControlID="GridView1" PropertyName="SelectedValue" Type="Int32" />
        </SelectParameters>
        <InsertParameters>
            <asp:Parameter Name="ClienteID" Type="Int32" />
            <asp:Parameter Name="FechaCreacion" Type="DateTime" />
            <asp:Parameter Name="ValidoHasta" Type="DateTime" />
            <asp:Parameter Name="Descripcion" Type="String" />
            <asp:Parameter Name="ObservacionesCliente" Type="String" />
            <asp:Parameter Name="ObservacionesInternas" Type="String" />
            <asp:Parameter Name="DescuentoAplicado" Type="Int32" />
        </InsertParameters>
        <UpdateParameters>
            <asp:Parameter Name="PresupuestoID" Type="Int32" />
            <asp:Parameter Name="ClienteID" Type="Int32" />
            <asp:Parameter Name="FechaCreacion" Type="DateTime" />
            <asp:Parameter Name="ValidoHasta" Type="DateTime" />
            <asp:Parameter Name="Descripcion" Type="String" />
            <asp:Parameter Name="ObservacionesCliente" Type="String" />
            <asp:Parameter Name="ObservacionesInternas" Type="String" />
            <asp:Parameter Name="DescuentoAplicado" Type="Int32" />
        </UpdateParameters>
    </asp:ObjectDataSource>
    <%-- Al añadir se ofrecen los clientes activos; al modificar, todos, porque el presupuesto puede tener un cliente dado de baja
         (CustomValidator_ddlClienteID pide entonces la casilla de verificación). --%>
    <asp:ObjectDataSource ID="odsClientes" runat="server" TypeName="GALVATIX.DL.ClienteRepository" SelectMethod="GetClientesActivos" />
    <asp:ObjectDataSource ID="odsTodosLosClientes" runat="server" TypeName="GALVATIX.DL.ClienteRepository" SelectMethod="GetClientes" />
</asp:Content>
