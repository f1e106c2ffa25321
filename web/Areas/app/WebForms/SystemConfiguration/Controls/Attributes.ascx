<%@ Control Language="C#" Inherits="SystemConfiguration_Controls_Attributes" %>
<%@ Register TagPrefix="stxStandard" Namespace="CymeVik.Web.UI.Controls.Standard" Assembly="CymeVik.Web.UI" %>
<stxInput:ValidationSummary ID="ValidationSummary" runat="server" />
<stxStandard:Label ID="Label6" runat="server" ResourceKey="ApplicationSettings" Visible="<%# ShowHeader %>" />
<table>
    <tr>
        <td><stxStandard:Label ID="Label1" runat="server" ResourceKey="SessionTimeoutMinutes" /></td>
        <td><stxInput:TextBox ID="SessionTimeoutMinutes" runat="server" Text='<%# Entity.TimeoutMinutes %>' /></td>
    </tr>
    <tr>
        <td><stxStandard:Label ID="Label2" runat="server" ResourceKey="LogDirectory" /></td>
        <td id="Td1" runat="server" visible="<%# ReadOnly %>"><%# Server.HtmlEncode(Entity.LogDirectory) %></td>
        <td id="Td2" runat="server" visible="<%# !ReadOnly %>"><stxInput:TextBox ID="LogDirectory" runat="server" Text='<%# Entity.LogDirectory %>' /></td>
    </tr>
    <tr>
        <td><stxStandard:Label ID="Label3" runat="server" ResourceKey="ExternalServerAddress" /></td>
        <td id="Td3" runat="server" visible="<%# ReadOnly %>"><%# Server.HtmlEncode(Entity.ExternalServerAddress) %></td>
        <td id="Td4" runat="server" visible="<%# !ReadOnly %>"><stxInput:TextBox ID="ExternalUrl" runat="server" Text='<%# Entity.ExternalServerAddress %>' /></td>
    </tr>
    <tr>
        <td><stxStandard:Label ID="Label4" runat="server" ResourceKey="ResetPasswordFromEmailAddress" /></td>
        <td id="Td5" runat="server" visible="<%# ReadOnly %>"><%# Server.HtmlEncode(Entity.ResetPasswordFromEmailAddress) %></td>
        <td id="Td6" runat="server" visible="<%# !ReadOnly %>">
            <stxInput:TextBox ID="ResetPasswordFromEmailAddress" runat="server" Text='<%# Entity.ResetPasswordFromEmailAddress %>' />
            <asp:Literal runat="server" Text="<%$ Resources:Labels, ResetPasswordValidHours.Text %>" />
            <stxInput:TextBox ID="ResetPasswordValidHours" runat="server" Text='<%# Entity.ResetPasswordValidHours %>' />
        </td>
    </tr>
    <tr>
        <td><stxStandard:Label ID="Label5" runat="server" ResourceKey="SendErrorsToGalriNex" /></td>
        <td id="Td7" runat="server" visible="<%# ReadOnly %>"><stxStandard:YesNoLabel ID="YesNoLabel1" runat="server" Value='<%# Entity.SendErrorsToGalriNex %>' /></td>
        <td id="Td8" runat="server" visible="<%# !ReadOnly %>"><asp:CheckBox ID="SendErrorsToGalriNex" runat="server" Checked='<%# Entity.SendErrorsToGalriNex %>' /></td>
    </tr>
</table>
<stxStandard:Label ID="Label7" runat="server" ResourceKey="SmtpSettings" />
<table>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, SmtpServer.Text %>" /></td>
        <td><stxInput:TextBox ID="SmtpServer" runat="server" Text='<%# Entity.SmtpConfig.Server %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Domain.Text %>" /></td>
        <td><stxInput:TextBox ID="SmtpServerDomain" runat="server" Text='<%# Entity.SmtpConfig.Domain %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Username.Text %>" /></td>
        <td><stxInput:TextBox ID="SmtpServerUsername" runat="server" Text='<%# Entity.SmtpConfig.Username %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Password.Text %>" /></td>
        <td><stxInput:TextBox ID="SmtpServerPassword" runat="server" Text='<%# Entity.SmtpConfig.Password %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Port.Text %>" /></td>
        <td><stxInput:TextBox ID="SmtpServerPort" runat="server" Text='<%# Entity.SmtpConfig.Port %>' /></td>
    </tr>
    <tr>
        <td><stxStandard:Label ID="Label8" runat="server" ResourceKey="LongQueryTimeoutSeconds" /></td>
        <td><stxInput:TextBox ID="LongQueryTimeoutSeconds" runat="server" Text='<%# Entity.LongQueryTimeoutSeconds %>' /></td>
    </tr>
</table>
<stxStandard:Label ID="Label10" runat="server" ResourceKey="UserNotificationSettings" />
<asp:LinkButton ID="LinkButton1" runat="server" Text="<%$ Resources:Labels, Start.Text %>" OnClick="RunNotificationsButton_Click" />
<%# NotificationNextRun %>
<table>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Enabled.Text %>" /></td>
        <td><asp:CheckBox ID="UserNotificationsEnabled" runat="server" Checked='<%# Entity.UserNotificationsEnabled %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, UserNotificationStartTime.Text %>" /></td>
        <td><stxInput:TextBox ID="UserNotificationStartTime" runat="server" Text='<%# Entity.UserNotificationStartTimeString %>' /></td>
    </tr>
    <tr>
        <td><stxStandard:Label ID="Label11" runat="server" ResourceKey="UserNotificationRestartInterval" /></td>
        <td><stxInput:TextBox ID="UserNotificationInterval" runat="server" Text='<%# Entity.UserNotificationIntervalString %>' /></td>
    </tr>
</table>
<asp:Panel ID="Panel1" runat="server">
    <stxStandard:Label ID="Label9" runat="server" ResourceKey="WebConfigSettings" />
    <table>
        <tr>
            <td><asp:Literal runat="server" Text="<%$ Resources:Labels, ApplicationVersion.Text %>" /></td>
            <td><%# ApplicationVersion %></td>
        </tr>
        <tr>
            <td><stxStandard:Label ID="Label12" runat="server" ResourceKey="ExecutionTimeout" /></td>
            <td><%# ExecutionTimeout %></td>
        </tr>
        <tr>
            <td><stxStandard:Label ID="Label13" runat="server" ResourceKey="MaxRequestLength" /></td>
            <td><%# MaxRequestLength %></td>
        </tr>
    </table>
</asp:Panel>
