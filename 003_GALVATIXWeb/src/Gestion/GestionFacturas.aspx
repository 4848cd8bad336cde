<%@ Page Title="GALVATIX - Facturas" Language="C#" MasterPageFile="~/MasterPage.Master" AutoEventWireup="true" CodeBehind="GestionFacturas.aspx.cs" Inherits="GALVATIX.Web.Gestion.GestionFacturas" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolderMain" runat="server">
    <table id="HeaderTable" runat="server">
        <tr><td><h2>Facturas</h2></td></tr>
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
                    <asp:ListItem Value="facturaID" Text="Código" />
                    <asp:ListItem Value="cliente" Text="Cliente" />
                    <asp:ListItem Value="fechaEmision" Text="Fecha de emisión" />
                    <asp:ListItem Value="emitida" Text="Emitida" />
                </asp:DropDownList></td>
        </tr>
    </table>
    <table id="GridViewTable" runat="server">
        <tr><td>
            <asp:GridView ID="GridView1" runat="server" DataSourceID="odsGeneral" AutoGenerateColumns="false" DataKeyNames="FacturaID"
                OnRowDeleting="GridView1_RowDeleting" OnRowDeleted="GridView1_RowDeleted" OnSelectedIndexChanged="GridView1_SelectedIndexChanged"
                OnRowDataBound="GridView1_RowDataBound" OnPreRender="GridView1_PreRender" EmptyDataText="No hay facturas">
                <Columns>
                    <asp:CommandField ButtonType="Image" ShowDeleteButton="true" DeleteImageUrl="~/Imagenes/Borrar.png" DeleteText="Borrar"
                        ShowSelectButton="true" SelectImageUrl="~/Imagenes/Modificar.png" SelectText="Modificar" />
                    <asp:BoundField DataField="FacturaID" HeaderText="Código" />
                    <asp:TemplateField HeaderText="Cliente"><ItemTemplate><%# Eval("Cliente.Denominacion") %></ItemTemplate></asp:TemplateField>
                    <asp:BoundField DataField="FechaEmision" HeaderText="Fecha de emisión" DataFormatString="{0:d}" />
                    <asp:BoundField DataField="AñoFiscal" HeaderText="Año" />
                    <asp:BoundField DataField="Numero" HeaderText="Número" />
                    <asp:BoundField DataField="Descripcion" HeaderText="Descripción" />
                    <asp:BoundField DataField="Emitida" HeaderText="Emitida" />
                    <asp:BoundField DataField="ImporteTotal" HeaderText="Total" DataFormatString="{0:N2}" />
                    <asp:BoundField DataField="ImportePagado" HeaderText="Pagado" DataFormatString="{0:N2}" />
                </Columns>
            </asp:GridView>
        </td></tr>
    </table>
    <table id="BodyTable" runat="server">
        <tr><td>
            <asp:FormView ID="FormView1" runat="server" DataSourceID="odsDetalle" DataKeyNames="FacturaID" Visible="false"
                OnItemCommand="FormView1_ItemCommand" OnItemInserting="FormView1_ItemInserting" OnItemInserted="FormView1_ItemInserted"
                OnItemUpdating="FormView1_ItemUpdating" OnItemUpdated="FormView1_ItemUpdated" OnDataBound="FormView1_DataBound">
                <EditItemTemplate>
                    <table>
                        <tr><td>Código</td><td><asp:Label ID="FacturaIDLabel" runat="server" Text='<%# Eval("FacturaID") %>' /></td></tr>
                        <tr><td>Cliente</td>
                            <td><asp:DropDownList ID="ddlClienteID" runat="server" DataSourceID="odsClientes" DataValueField="ClienteID" DataTextField="Denominacion"
                                    SelectedValue='<%# Bind("ClienteID") %>' AppendDataBoundItems="true">
                                    <asp:ListItem Value="" Text="(Seleccione un cliente)" />
                                </asp:DropDownList>
                                <asp:RequiredFieldValidator ID="RequiredFieldValidator_ddlClienteID" runat="server" ControlToValidate="ddlClienteID" ErrorMessage="El cliente es obligatorio" Text="*" ForeColor="Red" />
                                <asp:CustomValidator ID="CustomValidator_ddlClienteID" runat="server" ControlToValidate="ddlClienteID" OnServerValidate="CustomValidator_ddlClienteID_ServerValidate" Text="*" ForeColor="Red" /></td></tr>
                        <tr id="trVerificacion" runat="server" visible="false"><td></td>
                            <td><asp:CheckBox ID="VerificacionCheckBox" runat="server" Text="Usar el cliente aunque no esté activo" /></td></tr>
                        <tr><td>Fecha de emisión</td>
                            <td><asp:TextBox ID="FechaEmisionTextBox" runat="server" Text='<%# Bind("FechaEmision", "{0:d}") %>' />
                                <asp:ImageButton ID="FechaEmisionImageButton" runat="server" ImageUrl="~/Imagenes/Calendario.png" CausesValidation="false" OnClientClick="return false;" />
                                <ajaxToolkit:CalendarExtender ID="FechaEmisionCalendarExtender" runat="server" TargetControlID="FechaEmisionTextBox" PopupButtonID="FechaEmisionImageButton" Format="dd/MM/yyyy" />
                                <asp:RequiredFieldValidator ID="RequiredFieldValidator_FechaEmisionTextBox" runat="server" ControlToValidate="FechaEmisionTextBox" ErrorMessage="La fecha de emisión es obligatoria" Text="*" ForeColor="Red" />
                                <asp:CompareValidator ID="CompareValidator_FechaEmisionTextBox" runat="server" ControlToValidate="FechaEmisionTextBox" Operator="DataTypeCheck" Type="Date" ErrorMessage="La fecha de emisión no es válida" Text="*" ForeColor="Red" /></td></tr>
                        <tr><td>Año fiscal / Número</td><td><asp:Label ID="AñoFiscalLabel" runat="server" Text='<%# Eval("AñoFiscal") %>' /> / <asp:Label ID="NumeroLabel" runat="server" Text='<%# Eval("Numero") %>' /></td></tr>
                        <tr><td>Descripción</td>
                            <td><asp:TextBox ID="DescripcionTextBox" runat="server" Text='<%# Bind("Descripcion") %>' Width="400px" />
                                <asp:RequiredFieldValidator ID="RequiredFieldValidator_DescripcionTextBox" runat="server" ControlToValidate="DescripcionTextBox" ErrorMessage="La descripción es obligatoria" Text="*" ForeColor="Red" /></td></tr>
                        <tr><td>Observaciones para el cliente</td><td><asp:TextBox ID="ObservacionesClienteTextBox" runat="server" Text='<%# Bind("ObservacionesCliente") %>' Width="400px" /></td></tr>
                        <tr><td>Observaciones internas</td><td><asp:TextBox ID="ObservacionesInternasTextBox" runat="server" Text='<%# Bind("ObservacionesInternas") %>' Width="400px" /></td></tr>
                        <tr><td>Importe</td><td><asp:Label ID="ImporteLabel" runat="server" Text='<%# Eval("Importe", "{0:N2}") %>' /></td></tr>
                        <tr><td>IVA (<asp:Label ID="TipoIVALabel" runat="server" Text='<%# Eval("TipoIVA") %>' /> %)</td><td><asp:Label ID="ImporteIvaLabel" runat="server" Text='<%# Eval("ImporteIva", "{0:N2}") %>' /></td></tr>
                        <tr><td>Total</td><td><asp:Label ID="ImporteTotalLabel" runat="server" Text='<%# Eval("ImporteTotal", "{0:N2}") %>' /></td></tr>
                        <tr><td>Pagado</td><td><asp:Label ID="ImportePagadoLabel" runat="server" Text='<%# Eval("ImportePagado", "{0:N2}") %>' /></td></tr>
                    </table>
                    <asp:Button ID="UpdateButton" runat="server" CommandName="Update" Text="Guardar" />
                    <asp:Button ID="UpdateCancelButton" runat="server" CommandName="Cancel" Text="Cancelar" CausesValidation="false" />
                </EditItemTemplate>
                <InsertItemTemplate>
                    <table>
                        <tr><td>Cliente</td>
                            <td><asp:DropDownList ID="ddlClienteID" runat="server" DataSourceID="odsClientes" DataValueField="ClienteID" DataTextField="Denominacion"
                                    SelectedValue='<%# Bind("ClienteID") %>' AppendDataBoundItems="true">
                                    <asp:ListItem Value="" Text="(Seleccione un cliente)" />
                                </asp:DropDownList>
                                <asp:RequiredFieldValidator ID="RequiredFieldValidator_ddlClienteID" runat="server" ControlToValidate="ddlClienteID" ErrorMessage="El cliente es obligatorio" Text="*" ForeColor="Red" />
                                <asp:CustomValidator ID="CustomValidator_ddlClienteID" runat="server" ControlToValidate="ddlClienteID" OnServerValidate="CustomValidator_ddlClienteID_ServerValidate" Text="*" ForeColor="Red" /></td></tr>
                        <tr id="trVerificacion" runat="server" visible="false"><td></td>
                            <td><asp:CheckBox ID="VerificacionCheckBox" runat="server" Text="Usar el cliente aunque no esté activo" /></td></tr>
                        <tr><td>Fecha de emisión</td>
                            <td><asp:TextBox ID="FechaEmisionTextBox" runat="server" Text='<%# Bind("FechaEmision", "{0:d}") %>' />
                                <asp:ImageButton ID="FechaEmisionImageButton" runat="server" ImageUrl="~/Imagenes/Calendario.png" CausesValidation="false" OnClientClick="return false;" />
                                <ajaxToolkit:CalendarExtender ID="FechaEmisionCalendarExtender" runat="server" TargetControlID="FechaEmisionTextBox" PopupButtonID="FechaEmisionImageButton" Format="dd/MM/yyyy" />
                                <asp:RequiredFieldValidator ID="RequiredFieldValidator_FechaEmisionTextBox" runat="server" ControlToValidate="FechaEmisionTextBox" ErrorMessage="La fecha de emisión es obligatoria" Text="*" ForeColor="Red" />
                                <asp:CompareValidator ID="CompareValidator_FechaEmisionTextBox" runat="server" ControlToValidate="FechaEmisionTextBox" Operator="DataTypeCheck" Type="Date" ErrorMessage="La fecha de emisión no es válida" Text="*" ForeColor="Red" /></td></tr>
                        <tr><td>Descripción</td>
                            <td><asp:TextBox ID="DescripcionTextBox" runat="server" Text='<%# Bind("Descripcion") %>' Width="400px" />
                                <asp:RequiredFieldValidator ID="RequiredFieldValidator_DescripcionTextBox" runat="server" ControlToValidate="DescripcionTextBox" ErrorMessage="La descripción es obligatoria" Text="*" ForeColor="Red" /></td></tr>
                        <tr><td>Observaciones para el cliente</td><td><asp:TextBox ID="ObservacionesClienteTextBox" runat="server" Text='<%# Bind("ObservacionesCliente") %>' Width="400px" /></td></tr>
                        <tr><td>Observaciones internas</td><td><asp:TextBox ID="ObservacionesInternasTextBox" runat="server" Text='<%# Bind("ObservacionesInternas") %>' Width="400px" /></td></tr>
                        <tr><td>Año fiscal, número e importes</td><td>Se asignan al añadir las líneas y al emitir la factura</td></tr>
                    </table>
                    <asp:Button ID="InsertButton" runat="server" CommandName="Insert" Text="Añadir" />
                    <asp:Button ID="InsertCancelButton" runat="server" CommandName="Cancel" Text="Cancelar" CausesValidation="false" />
                </InsertItemTemplate>
            </asp:FormView>
        </td></tr>
    </table>
    <asp:ObjectDataSource ID="odsGeneral" runat="server" TypeName="GALVATIX.DL.FacturaRepository" SelectMethod="GetFacturas"
        DeleteMethod="Eliminar" OnDeleted="odsGeneral_Deleted">
        <SelectParameters>
            <asp:ControlParameter Name="Descripcion" ControlID="txtFilter" PropertyName="Text" Type="String" />
            <asp:ControlParameter Name="OrdenarPor" ControlID="ddlOrdenar" PropertyName="SelectedValue" Type="String" />
        </SelectParameters>
        <DeleteParameters>
            <asp:Parameter Name="FacturaID" Type="Int32" />
        </DeleteParameters>
    </asp:ObjectDataSource>
    <asp:ObjectDataSource ID="odsDetalle" runat="server" TypeName="GALVATIX.DL.FacturaRepository" SelectMethod="ObtenerPorID"
        InsertMethod="Insertar" UpdateMethod="Actualizar" OnInserted="odsDetalle_Inserted" OnUpdated="odsDetalle_Updated">
        <SelectParameters>
            <asp:ControlParameter Name="FacturaID" ControlID="GridView1" PropertyName="SelectedValue" Type="Int32" />
        </SelectParameters>
        <InsertParameters>
            <asp:Parameter Name="ClienteID" Type="Int32" />
            <asp:Parameter Name="FechaEmision" Type="DateTime" />
            <asp:Parameter Name="AñoFiscal" Type="Int32" DefaultValue="0" />
            <asp:Parameter Name="Numero" Type="Int32" DefaultValue="0" />
            <asp:Parameter Name="PresupuestoID" Type="Int32" DefaultValue="0" />
            <asp:Parameter Name="Descripcion" Type="String" />
            <asp:Parameter Name="ImporteTotal" Type="Decimal" DefaultValue="0" />
            <asp:Parameter Name="ImportePagado" Type="Decimal" DefaultValue="0" />
            <asp:Parameter Name="ObservacionesCliente" Type="String" />
            <asp:Parameter Name="ObservacionesInternas" Type="String" />
        </InsertParameters>
        <UpdateParameters>
            <asp:Parameter Name="FacturaID" Type="Int32" />
            <asp:Parameter Name="ClienteID" Type="Int32" />
            <asp:Parameter Name="FechaEmision" Type="DateTime" />
            <asp:Parameter Name="Descripcion" Type="String" />
            <asp:Parameter Name="ObservacionesCliente" Type="String" />
            <asp:Parameter Name="ObservacionesInternas" Type="String" />
        </UpdateParameters>
    </asp:ObjectDataSource>
    <asp:ObjectDataSource ID="odsClientes" runat="server" TypeName="GALVATIX.DL.ClienteRepository" SelectMethod="GetClientes" />
</asp:Content>
