<%@ Control Language="C#" Inherits="Projects_Controls_NotificationEmail" %>
<%@ Register TagPrefix="stxEditor" Namespace="CymeVik.Web.UI.Controls.Input" Assembly="CymeVik.Web.UI" %>
<stxInput:ValidationSummary ID="ValidationSummary" runat="server" />
<table>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, EmailFrom.Text %>" /></td>
        <td><stxInput:TextBox ID="SubjectNotificationEmailFrom" runat="server" Text='<%# Template.From %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, EmailSubject.Text %>" /></td>
        <td><stxInput:TextBox ID="SubjectNotificationEmailSubject" runat="server" Text='<%# Template.Subject %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, EmailBody.Text %>" /></td>
        <td><stxEditor:Editor ID="SubjectNotificationEmailBody" runat="server" Content='<%# Template.Body %>' /></td>
    </tr>
</table>
