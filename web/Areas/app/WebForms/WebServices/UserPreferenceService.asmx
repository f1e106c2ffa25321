<%@ WebService Language="C#" Class="CymeVik.Web.App.UserPreferenceService, CymeVik.Web" %>
