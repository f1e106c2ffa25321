<%@ Control Language="C#" Inherits="Projects_Controls_WelcomeEmail" %>
<%@ Register TagPrefix="stxEditor" Namespace="CymeVik.Web.UI.Controls.Input" Assembly="CymeVik.Web.UI" %>
<asp:ValidationSummary runat="server" />
<table>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, EmailFrom.Text %>" /></td>
        <td><stxInput:TextBox ID="SubjectWelcomeEmailFrom" runat="server" Text='<%# Template.From %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, EmailSubject.Text %>" /></td>
        <td><stxInput:TextBox ID="SubjectWelcomeEmailSubject" runat="server" Text='<%# Template.Subject %>' /></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, EmailBody.Text %>" /></td>
        <td><stxEditor:Editor ID="SubjectWelcomeEmailBody" runat="server" Content='<%# Template.Body %>' /></td>
    </tr>
</table>
