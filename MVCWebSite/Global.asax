<%@ Application Codebehind="Global.asax.cs" Inherits="MVCWebSite.MvcApplication" Language="C#" %>
