<%@ Application Codebehind="Global.asax.cs" Inherits="GALVATIX.Web.Global" Language="C#" %>
