<%@ Control Language="C#" Inherits="SystemSetup_Controls_ConfigurationOverview" %>
<%@ Import Namespace="CymeVik.Business.Config" %>
<table>
    <tr><td>Database</td><td><%= ApplicationContext.ConfigurationStatus.DatabaseConfigurationStatus.Status %></td></tr>
    <tr><td>Errors</td><td><%= Server.HtmlEncode(ApplicationContext.ConfigurationStatus.Errors) %></td></tr>
    <tr><td>Log directory</td><td><%= Server.HtmlEncode(ApplicationContext.CymeVikDbSettings.PhysicalLogDirectory) %></td></tr>
    <tr><td>Temp directory</td><td><%= Server.HtmlEncode(ApplicationContext.CymeVikDbSettings.PhysicalTempDirectory) %></td></tr>
</table>
