<%@ WebService Language="C#" Class="CymeVik.Web.App.QuickEditService, CymeVik.Web" %>
