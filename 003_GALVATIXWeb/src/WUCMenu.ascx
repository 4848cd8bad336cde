<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="WUCMenu.ascx.cs" Inherits="GALVATIX.Web.WUCMenu" %>
<asp:SiteMapDataSource ID="WholeSiteMap" runat="server" ShowStartingNode="false" />
<asp:Menu ID="Menu1" runat="server" DataSourceID="WholeSiteMap" Orientation="Horizontal" StaticDisplayLevels="1" RenderingMode="Table"
    DynamicMenuStyle-BackColor="#2F4F6F" DynamicMenuItemStyle-HorizontalPadding="6px" StaticMenuItemStyle-HorizontalPadding="6px" />
