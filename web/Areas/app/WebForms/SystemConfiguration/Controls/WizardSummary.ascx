<%@ Control Language="C#" Inherits="SystemConfiguration_Controls_WizardSummary" %>
<table>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Database.Text %>" /></td>
        <td><%= DatabaseConfigurationStatus.Status %></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, DatabaseVersion.Text %>" /></td>
        <td><%= Server.HtmlEncode(DatabaseConfigurationStatus.Version) %></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, LogDirectory.Text %>" /></td>
        <td><%= DoesLogDirectoryExist %></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Status.Text %>" /></td>
        <td><%= Server.HtmlEncode(ConfigurationStatus.Errors) %></td>
    </tr>
</table>
<asp:Panel ID="ProgressPanel" runat="server" />
