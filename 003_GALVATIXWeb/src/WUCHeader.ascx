<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="WUCHeader.ascx.cs" Inherits="GALVATIX.Web.WUCHeader" %>
<div>
    <a id="title" runat="server" href="~/Inicio.aspx"></a>
    <a id="inicio" runat="server" href="~/Inicio.aspx">Inicio</a>
    <a id="informacion" runat="server" href="~/Informacion.aspx">Información</a>
</div>
