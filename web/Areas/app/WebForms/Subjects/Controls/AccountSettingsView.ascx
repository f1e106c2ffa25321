<%@ Control Language="C#" Inherits="Subjects_Controls_AccountSettingsView" %>
<%@ Import Namespace="CymeVik.Web.UI.Navigation.Pages" %>
<stx:EntityDescriptionPanel ID="EntityDescriptionPanel" runat="server" UIEntityType="SubjectAccountSettings">
    <stxButton:IconButton ID="UpdateAttributesButton" runat="server" ResourceKey="SubjectAccountSettings" UrlCreator="<%# PageLinks.Subjects.AccountSettings.UrlCreator(Entity.SubjectId.Value) %>" />
</stx:EntityDescriptionPanel>
<table>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, Username.Text %>" /></td>
        <td><%# Server.HtmlEncode(Entity.Username) %></td>
    </tr>
    <tr>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, EmailAddress.Text %>" /></td>
        <td><%# Server.HtmlEncode(Entity.EmailAddress) %></td>
    </tr>
    <tr id="SendWelcomeMessage" runat="server">
        <td></td>
        <td><stxButton:LinkButton runat="server" ResourceType="Label" ResourceKey="SendWelcomeMessage" OnClick="SendWelcomeMessageButton_Click" /></td>
    </tr>
    <tr id="EmailSentMessage" runat="server" visible="false">
        <td></td>
        <td><asp:Literal runat="server" Text="<%$ Resources:Labels, EmailSentMessage.Text %>" /></td>
    </tr>
</table>
