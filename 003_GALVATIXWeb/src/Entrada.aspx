<%@ Page Title="GALVATIX - Introducción al sistema" Language="C#" MasterPageFile="~/MasterPage.Master" AutoEventWireup="true" CodeBehind="Entrada.aspx.cs" Inherits="GALVATIX.Web.Entrada" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolderMain" runat="server">
    <table id="HeaderTable" runat="server">
        <tr><td><h2>Introducción al sistema</h2></td></tr>
    </table>
    <asp:ValidationSummary ID="ValidationSummaryMessage" runat="server" ForeColor="Red" />
    <table id="EntradaTable" runat="server">
        <tr>
            <td>Usuario</td>
            <td><asp:TextBox ID="UsuarioTextBox" runat="server" />
                <asp:RequiredFieldValidator ID="RequiredFieldValidator_UsuarioTextBox" runat="server" ControlToValidate="UsuarioTextBox" ErrorMessage="Introduzca el usuario" Text="*" ForeColor="Red" /></td>
        </tr>
        <tr>
            <td>Contraseña</td>
            <td><asp:TextBox ID="PasswordTextBox" runat="server" TextMode="Password" />
                <asp:RequiredFieldValidator ID="RequiredFieldValidator_PasswordTextBox" runat="server" ControlToValidate="PasswordTextBox" ErrorMessage="Introduzca la contraseña" Text="*" ForeColor="Red" /></td>
        </tr>
        <tr>
            <td></td>
            <td><asp:Button ID="ChequearBtn" runat="server" Text="Entrar" OnClick="Logon_Click" /></td>
        </tr>
    </table>
    <table id="CambioTable" runat="server" visible="false">
        <tr>
            <td>Nueva contraseña</td>
            <td><asp:TextBox ID="NuevoPasswordTextBox" runat="server" TextMode="Password" />
                <asp:RequiredFieldValidator ID="RequiredFieldValidator_NuevoPasswordTextBox" runat="server" ControlToValidate="NuevoPasswordTextBox" ErrorMessage="Introduzca la nueva contraseña" Text="*" ForeColor="Red" />
                <asp:RegularExpressionValidator ID="RegularExpressionValidator_Media_NuevoPasswordTextBox" runat="server" ControlToValidate="NuevoPasswordTextBox"
                    ValidationExpression="^(?=.*[A-Za-z])(?=.*\d).{6,}$" ErrorMessage="La contraseña debe tener 6 o más caracteres, con letras y números" Text="*" ForeColor="Red" />
                <asp:RegularExpressionValidator ID="RegularExpressionValidator_Alta_NuevoPasswordTextBox" runat="server" ControlToValidate="NuevoPasswordTextBox"
                    ValidationExpression="^(?=.*[a-z])(?=.*[A-Z])(?=.*\d)(?=.*[^A-Za-z\d]).{8,}$" ErrorMessage="La contraseña debe tener 8 o más caracteres, con mayúsculas, minúsculas, números y algún signo" Text="*" ForeColor="Red" />
                <asp:CustomValidator ID="CustomValidator_NuevoPasswordTextBox" runat="server" ControlToValidate="NuevoPasswordTextBox" OnServerValidate="CustomValidator_NuevoPasswordTextBox_ServerValidate" Text="*" ForeColor="Red" /></td>
        </tr>
        <tr>
            <td>Confirme la contraseña</td>
            <td><asp:TextBox ID="ConfirmacionPasswordTextBox" runat="server" TextMode="Password" />
                <asp:RequiredFieldValidator ID="RequiredFieldValidator_ConfirmacionPasswordTextBox" runat="server" ControlToValidate="ConfirmacionPasswordTextBox" ErrorMessage="Confirme la nueva contraseña" Text="*" ForeColor="Red" />
                <asp:CompareValidator ID="CompareValidator_ConfirmacionPasswordTextBox" runat="server" ControlToValidate="ConfirmacionPasswordTextBox" ControlToCompare="NuevoPasswordTextBox" ErrorMessage="La confirmación no coincide con la nueva contraseña" Text="*" ForeColor="Red" /></td>
        </tr>
        <tr>
            <td></td>
            <td><asp:Button ID="CambiarBtn" runat="server" Text="Cambiar contraseña" OnClick="Cambiar_password_Click" /></td>
        </tr>
    </table>
</asp:Content>
