<%@ Control Language="C#" Inherits="SystemSetup_Controls_ConfigurationOverview" %>
<%@ Import Namespace="CymeVik.Business.Config" %>
<table>
    <tr><td><asp:Literal runat="server" Text="<%$ Resources:Labels, Database.Text %>" /></td><td><%= ApplicationContext.ConfigurationStatus.DatabaseConfigurationStatus.Status %></td></tr>
    <tr><td></td><td><%= Server.HtmlEncode(ApplicationContext.ConfigurationStatus.Errors) %></td></tr>
    <tr><td><asp:Literal runat="server" Text="<%$ Resources:Labels, LogDirectory.Text %>" /></td><td><%= Server.HtmlEncode(ApplicationContext.CymeVikDbSettings.PhysicalLogDirectory) %></td></tr>
    <tr><td></td><td><%= Server.HtmlEncode(ApplicationContext.CymeVikDbSettings.PhysicalTempDirectory) %></td></tr>
</table>
