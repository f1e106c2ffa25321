<%@ WebService Language="C#" Class="CymeVik.Web.App.UIServices, CymeVik.Web" %>
