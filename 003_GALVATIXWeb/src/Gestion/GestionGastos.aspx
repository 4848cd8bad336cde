<%@ Page Title="GALVATIX - Gastos" Language="C#" MasterPageFile="~/MasterPage.Master" AutoEventWireup="true" CodeBehind="GestionGastos.aspx.cs" Inherits="GALVATIX.Web.Gestion.GestionGastos" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolderMain" runat="server">
    <table id="HeaderTable" runat="server">
        <tr><td><h2>Gastos</h2></td></tr>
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
                    <asp:ListItem Value="gastoID" Text="Código" />
                    <asp:ListItem Value="fechaRecepcion" Text="Fecha de recepción" />
                    <asp:ListItem Value="proveedor" Text="Proveedor" />
                    <asp:ListItem Value="rubrica" Text="Rúbrica" />
                </asp:DropDownList></td>
        </tr>
    </table>
    <table id="GridViewTable" runat="server">
        <tr><td>
            <asp:GridView ID="GridView1" runat="server" DataSourceID="odsGeneral" AutoGenerateColumns="false" DataKeyNames="GastoID"
                OnRowDeleting="GridView1_RowDeleting" OnRowDeleted="GridView1_RowDeleted" OnSelectedIndexChanged="GridView1_SelectedIndexChanged"
                OnRowDataBound="GridView1_RowDataBound" OnPreRender="GridView1_PreRender" EmptyDataText="No hay gastos">
                <Columns>
                    <asp:CommandField ButtonType="Image" ShowDeleteButton="true" DeleteImageUrl="~/Imagenes/Borrar.png" DeleteText="Borrar" />
                    <asp:CommandField ShowSelectButton="true" SelectText="Modificar" />
                    <asp:BoundField DataField="GastoID" HeaderText="Código" />
                    <asp:BoundField DataField="FechaRecepcion" HeaderText="Recepción" DataFormatString="{0:d}" />
                    <asp:BoundField DataField="FechaEmision" HeaderText="Emisión" DataFormatString="{0:d}" />
                    <asp:TemplateField HeaderText="Proveedor"><ItemTemplate><%# Eval("Proveedor.Denominacion") %></ItemTemplate></asp:TemplateField>
                    <asp:BoundField DataField="AñoFiscal" HeaderText="Año fiscal" />
                    <asp:BoundField DataField="Numero" HeaderText="Número" />
                    <asp:BoundField DataField="Descripcion" HeaderText="Descripción" />
                    <asp:BoundField DataField="Importe" HeaderText="Importe" DataFormatString="{0:N2}" />
                    <asp:TemplateField HeaderText="Rúbrica"><ItemTemplate><%# Eval("Rubrica.Descripcion") %></ItemTemplate></asp:TemplateField>
                </Columns>
            </asp:GridView>
        </td></tr>
    </table>
    <table id="BodyTable" runat="server">
        <tr><td>
            <asp:FormView ID="FormView1" runat="server" DataSourceID="odsDetalle" DataKeyNames="GastoID" Visible="false"
                OnItemCommand="FormView1_ItemCommand" OnItemInserting="FormView1_ItemInserting" OnItemInserted="FormView1_ItemInserted"
                OnItemUpdating="FormView1_ItemUpdating" OnItemUpdated="FormView1_ItemUpdated" OnDataBound="FormView1_DataBound">
                <EditItemTemplate>
                    <table>
                        <tr><td>Código</td><td><asp:Label ID="GastoIDLabel" runat="server" Text='<%# Eval("GastoID") %>' /></td></tr>
                        <tr><td>Fecha de recepción</td>
                            <td><asp:TextBox ID="FechaRecepcionTextBox" runat="server" Text='<%# Bind("FechaRecepcion", "{0:d}") %>' />
                                <asp:ImageButton ID="ibtnFechaRecepcion" runat="server" ImageUrl="~/Imagenes/Calendario.png" CausesValidation="false" OnClientClick="return false;" />
                                <ajaxToolkit:CalendarExtender ID="CalendarExtender_FechaRecepcion" runat="server" TargetControlID="FechaRecepcionTextBox" PopupButtonID="ibtnFechaRecepcion" Format="dd/MM/yyyy" />
                                <asp:RequiredFieldValidator ID="RequiredFieldValidator_FechaRecepcionTextBox" runat="server" ControlToValidate="FechaRecepcionTextBox" ErrorMessage="La fecha de recepción es obligatoria" Text="*" ForeColor="Red" />
                                <asp:CompareValidator ID="CompareValidator_FechaRecepcionTextBox" runat="server" ControlToValidate="FechaRecepcionTextBox" Operator="DataTypeCheck" Type="Date" ErrorMessage="La fecha de recepción no es una fecha (dd/mm/aaaa)" Text="*" ForeColor="Red" /></td></tr>
                        <tr><td>Fecha de emisión</td>
                            <td><asp:TextBox ID="FechaEmisionTextBox" runat="server" Text='<%# Bind("FechaEmision", "{0:d}") %>' />
                                <asp:ImageButton ID="ibtnFechaEmision" runat="server" ImageUrl="~/Imagenes/Calendario.png" CausesValidation="false" OnClientClick="return false;" />
                                <ajaxToolkit:CalendarExtender ID="CalendarExtender_FechaEmision" runat="server" TargetControlID="FechaEmisionTextBox" PopupButtonID="ibtnFechaEmision" Format="dd/MM/yyyy" />
                                <asp:CompareValidator ID="CompareValidator_FechaEmisionTextBox" runat="server" ControlToValidate="FechaEmisionTextBox" Operator="DataTypeCheck" Type="Date" ErrorMessage="La fecha de emisión no es una fecha (dd/mm/aaaa)" Text="*" ForeColor="Red" /></td></tr>
                        <tr><td>Proveedor</td>
                            <td><asp:DropDownList ID="ddlProveedorID" runat="server" DataSourceID="odsProveedores" DataValueField="ProveedorID" DataTextField="Denominacion" AppendDataBoundItems="true" SelectedValue='<%# Bind("ProveedorID") %>'>
                                    <asp:ListItem Value="" Text="(sin proveedor)" />
                                </asp:DropDownList>
                                <asp:CustomValidator ID="CustomValidator_ddlProveedorID" runat="server" ControlToValidate="ddlProveedorID" OnServerValidate="CustomValidator_ddlProveedorID_ServerValidate" ErrorMessage="El proveedor no está activo" Text="*" ForeColor="Red" /></td></tr>
                        <tr id="trVerificacion" runat="server" visible="false"><td></td>
                            <td><asp:CheckBox ID="ActivoCheckBox" runat="server" Text="Usar el proveedor aunque no esté activo" /></td></tr>
                        <tr><td>Año fiscal</td>
                            <td><asp:TextBox ID="AñoFiscalTextBox" runat="server" Text='<%# Bind("AñoFiscal") %>' />
                                <asp:CompareValidator ID="CompareValidator_AñoFiscalTextBox" runat="server" ControlToValidate="AñoFiscalTextBox" Operator="DataTypeCheck" Type="Integer" ErrorMessage="El año fiscal debe ser un número entero" Text="*" ForeColor="Red" /></td></tr>
                        <tr><td>Número</td>
                            <td><asp:TextBox ID="NumeroTextBox" runat="server" Text='<%# Bind("Numero") %>' />
                                <asp:CompareValidator ID="CompareValidator_NumeroTextBox" runat="server" ControlToValidate="NumeroTextBox" Operator="DataTypeCheck" Type="Integer" ErrorMessage="El número debe ser un número entero" Text="*" ForeColor="Red" /></td></tr>
                        <tr><td>Descripción</td>
                            <td><asp:TextBox ID="DescripcionTextBox" runat="server" Text='<%# Bind("Descripcion") %>' Width="300px" />
                                <asp:RequiredFieldValidator ID="RequiredFieldValidator_DescripcionTextBox" runat="server" ControlToValidate="DescripcionTextBox" ErrorMessage="La descripción es obligatoria" Text="*" ForeColor="Red" /></td></tr>
                        <tr><td>Importe</td>
                            <td><asp:TextBox ID="ImporteTextBox" runat="server" Text='<%# Bind("Importe") %>' />
                                <asp:RequiredFieldValidator ID="RequiredFieldValidator_ImporteTextBox" runat="server" ControlToValidate="ImporteTextBox" ErrorMessage="El importe es obligatorio" Text="*" ForeColor="Red" />
                                <asp:CompareValidator ID="CompareValidator_ImporteTextBox" runat="server" ControlToValidate="ImporteTextBox" Operator="DataTypeCheck" Type="Currency" ErrorMessage="El importe debe ser un número" Text="*" ForeColor="Red" /></td></tr>
                        <tr><td>Rúbrica</td>
                            <td><asp:DropDownList ID="ddlRubricaGastoID" runat="server" DataSourceID="odsRubricas" DataValueField="RubricaGastoID" DataTextField="Descripcion" AppendDataBoundItems="true" SelectedValue='<%# Bind("RubricaGastoID") %>'>
                                    <asp:ListItem Value="" Text="(elija una rúbrica)" />
                                </asp:DropDownList>
                                <asp:RequiredFieldValidator ID="RequiredFieldValidator_ddlRubricaGastoID" runat="server" ControlToValidate="ddlRubricaGastoID" ErrorMessage="La rúbrica es obligatoria" Text="*" ForeColor="Red" /></td></tr>
                        <tr><td>Observaciones</td><td><asp:TextBox ID="ObservacionesTextBox" runat="server" Text='<%# Bind("Observaciones") %>' Width="300px" /></td></tr>
                    </table>
                    <asp:Button ID="UpdateButton" runat="server" CommandName="Update" Text="Guardar" />
                    <asp:Button ID="UpdateCancelButton" runat="server" CommandName="Cancel" Text="Cancelar" CausesValidation="false" />
                </EditItemTemplate>
                <InsertItemTemplate>
                    <table>
                        <tr><td>Fecha de recepción</td>
                            <td><asp:TextBox ID="FechaRecepcionTextBox" runat="server" Text='<%# Bind("FechaRecepcion", "{0:d}") %>' />
                                <asp:ImageButton ID="ibtnFechaRecepcion" runat="server" ImageUrl="~/Imagenes/Calendario.png" CausesValidation="false" OnClientClick="return false;" />
                                <ajaxToolkit:CalendarExtender ID="CalendarExtender_FechaRecepcion" runat="server" TargetControlID="FechaRecepcionTextBox" PopupButtonID="ibtnFechaRecepcion" Format="dd/MM/yyyy" />
                                <asp:RequiredFieldValidator ID="RequiredFieldValidator_FechaRecepcionTextBox" runat="server" ControlToValidate="FechaRecepcionTextBox" ErrorMessage="La fecha de recepción es obligatoria" Text="*" ForeColor="Red" />
                                <asp:CompareValidator ID="CompareValidator_FechaRecepcionTextBox" runat="server" ControlToValidate="FechaRecepcionTextBox" Operator="DataTypeCheck" Type="Date" ErrorMessage="La fecha de recepción no es una fecha (dd/mm/aaaa)" Text="*" ForeColor="Red" /></td></tr>
                        <tr><td>Fecha de emisión</td>
                            <td><asp:TextBox ID="FechaEmisionTextBox" runat="server" Text='<%# Bind("FechaEmision", "{0:d}") %>' />
                                <asp:ImageButton ID="ibtnFechaEmision" runat="server" ImageUrl="~/Imagenes/Calendario.png" CausesValidation="false" OnClientClick="return false;" />
                                <ajaxToolkit:CalendarExtender ID="CalendarExtender_FechaEmision" runat="server" TargetControlID="FechaEmisionTextBox" PopupButtonID="ibtnFechaEmision" Format="dd/MM/yyyy" />
                                <asp:CompareValidator ID="CompareValidator_FechaEmisionTextBox" runat="server" ControlToValidate="FechaEmisionTextBox" Operator="DataTypeCheck" Type="Date" ErrorMessage="La fecha de emisión no es una fecha (dd/mm/aaaa)" Text="*" ForeColor="Red" /></td></tr>
                        <tr><td>Proveedor</td>
                            <td><asp:DropDownList ID="ddlProveedorID" runat="server" DataSourceID="odsProveedores" DataValueField="ProveedorID" DataTextField="Denominacion" AppendDataBoundItems="true" SelectedValue='<%# Bind("ProveedorID") %>'>
                                    <asp:ListItem Value="" Text="(sin proveedor)" />
                                </asp:DropDownList>
                                <asp:CustomValidator ID="CustomValidator_ddlProveedorID" runat="server" ControlToValidate="ddlProveedorID" OnServerValidate="CustomValidator_ddlProveedorID_ServerValidate" ErrorMessage="El proveedor no está activo" Text="*" ForeColor="Red" /></td></tr>
                        <tr id="trVerificacion" runat="server" visible="false"><td></td>
                            <td><asp:CheckBox ID="ActivoCheckBox" runat="server" Text="Usar el proveedor aunque no esté activo" /></td></tr>
                        <tr><td>Año fiscal</td>
                            <td><asp:TextBox ID="AñoFiscalTextBox" runat="server" Text='<%# Bind("AñoFiscal") %>' />
                                <asp:CompareValidator ID="CompareValidator_AñoFiscalTextBox" runat="server" ControlToValidate="AñoFiscalTextBox" Operator="DataTypeCheck" Type="Integer" ErrorMessage="El año fiscal debe ser un número entero" Text="*" ForeColor="Red" /></td></tr>
                        <tr><td>Número</td>
                            <td><asp:TextBox ID="NumeroTextBox" runat="server" Text='<%# Bind("Numero") %>' />
                                <asp:CompareValidator ID="CompareValidator_NumeroTextBox" runat="server" ControlToValidate="NumeroTextBox" Operator="DataTypeCheck" Type="Integer" ErrorMessage="El número debe ser un número entero" Text="*" ForeColor="Red" /></td></tr>
                        <tr><td>Descripción</td>
                            <td><asp:TextBox ID="DescripcionTextBox" runat="server" Text='<%# Bind("Descripcion") %>' Width="300px" />
                                <asp:RequiredFieldValidator ID="RequiredFieldValidator_DescripcionTextBox" runat="server" ControlToValidate="DescripcionTextBox" ErrorMessage="La descripción es obligatoria" Text="*" ForeColor="Red" /></td></tr>
                        <tr><td>Importe</td>
                            <td><asp:TextBox ID="ImporteTextBox" runat="server" Text='<%# Bind("Importe") %>' />
                                <asp:RequiredFieldValidator ID="RequiredFieldValidator_ImporteTextBox" runat="server" ControlToValidate="ImporteTextBox" ErrorMessage="El importe es obligatorio" Text="*" ForeColor="Red" />
                                <asp:CompareValidator ID="CompareValidator_ImporteTextBox" runat="server" ControlToValidate="ImporteTextBox" Operator="DataTypeCheck" Type="Currency" ErrorMessage="El importe debe ser un número" Text="*" ForeColor="Red" /></td></tr>
                        <tr><td>Rúbrica</td>
                            <td><asp:DropDownList ID="ddlRubricaGastoID" runat="server" DataSourceID="odsRubricas" DataValueField="RubricaGastoID" DataTextField="Descripcion" AppendDataBoundItems="true" SelectedValue='<%# Bind("RubricaGastoID") %>'>
                                    <asp:ListItem Value="" Text="(elija una rúbrica)" />
                                </asp:DropDownList>
                                <asp:RequiredFieldValidator ID="RequiredFieldValidator_ddlRubricaGastoID" runat="server" ControlToValidate="ddlRubricaGastoID" ErrorMessage="La rúbrica es obligatoria" Text="*" ForeColor="Red" /></td></tr>
                        <tr><td>Observaciones</td><td><asp:TextBox ID="ObservacionesTextBox" runat="server" Text='<%# Bind("Observaciones") %>' Width="300px" /></td></tr>
                    </table>
                    <asp:Button ID="InsertButton" runat="server" CommandName="Insert" Text="Añadir" />
                    <asp:Button ID="InsertCancelButton" runat="server" CommandName="Cancel" Text="Cancelar" CausesValidation="false" />
                </InsertItemTemplate>
            </asp:FormView>
        </td></tr>
    </table>
    <asp:ObjectDataSource ID="odsGeneral" runat="server" TypeName="GALVATIX.DL.GastoRepository" SelectMethod="GetGastos"
        DeleteMethod="Eliminar" OnDeleted="odsGeneral_Deleted">
        <SelectParameters>
            <asp:ControlParameter Name="Descripcion" ControlID="txtFilter" PropertyName="Text" Type="String" />
            <asp:ControlParameter Name="OrdenarPor" ControlID="ddlOrdenar" PropertyName="SelectedValue" Type="String" />
        </SelectParameters>
        <DeleteParameters>
            <asp:Parameter Name="GastoID" Type="Int32" />
        </DeleteParameters>
    </asp:ObjectDataSource>
    <asp:ObjectDataSource ID="odsDetalle" runat="server" TypeName="GALVATIX.DL.GastoRepository" SelectMethod="ObtenerPorID"
        InsertMethod="Insertar" UpdateMethod="Actualizar" OnInserted="odsDetalle_Inserted" OnUpdated="odsDetalle_Updated">
        <SelectParameters>
            <asp:ControlParameter Name="GastoID" ControlID="GridView1" PropertyName="SelectedValue" Type="Int32" />
        </SelectParameters>
        <InsertParameters>
            <asp:Parameter Name="FechaRecepcion" Type="DateTime" />
            <asp:Parameter Name="FechaEmision" Type="DateTime" />
            <asp:Parameter Name="ProveedorID" Type="Int32" />
            <asp:Parameter Name="AñoFiscal" Type="Int32" />
            <asp:Parameter Name="Numero" Type="Int32" />
            <asp:Parameter Name="Descripcion" Type="String" />
            <asp:Parameter Name="Importe" Type="Decimal" />
            <asp:Parameter Name="RubricaGastoID" Type="Int32" />
            <asp:Parameter Name="Observaciones" Type="String" />
        </InsertParameters>
        <UpdateParameters>
            <asp:Parameter Name="GastoID" Type="Int32" />
            <asp:Parameter Name="FechaRecepcion" Type="DateTime" />
            <asp:Parameter Name="FechaEmision" Type="DateTime" />
            <asp:Parameter Name="ProveedorID" Type="Int32" />
            <asp:Parameter Name="AñoFiscal" Type="Int32" />
            <asp:Parameter Name="Numero" Type="Int32" />
            <asp:Parameter Name="Descripcion" Type="String" />
            <asp:Parameter Name="Importe" Type="Decimal" />
            <asp:Parameter Name="RubricaGastoID" Type="Int32" />
            <asp:Parameter Name="Observaciones" Type="String" />
        </UpdateParameters>
    </asp:ObjectDataSource>
    <asp:ObjectDataSource ID="odsProveedores" runat="server" TypeName="GALVATIX.DL.ProveedorRepository" SelectMethod="GetProveedores" />
    <asp:ObjectDataSource ID="odsRubricas" runat="server" TypeName="GALVATIX.DL.RubricaRepository" SelectMethod="GetRubricas" />
</asp:Content>
