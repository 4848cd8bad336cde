<%@ Page Title="GALVATIX - Información" Language="C#" MasterPageFile="~/MasterPage.Master" AutoEventWireup="true" CodeBehind="Informacion.aspx.cs" Inherits="GALVATIX.Web.Informacion" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolderMain" runat="server">
    <h2>Información</h2>
    <p>GALVATIX es la aplicación de gestión de una empresa de reformas: clientes, proveedores, productos,
        presupuestos y sus líneas, facturas y sus líneas, cobros, gastos, usuarios con sus permisos e informes imprimibles.</p>
    <p>Cada usuario entra con su alias y su contraseña, y solo ve las páginas de los permisos que el administrador le ha dado:
        Administración, Presupuesto, Factura, Gasto y Contabilidad.</p>
</asp:Content>
