<%@ WebService Language="C#" Class="CymeVik.Web.App.ResourcesService, CymeVik.Web" %>
