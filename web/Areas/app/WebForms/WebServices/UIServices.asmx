<%@ WebService Language="C#" Class="UIServices, CymeVik.Web" %>
