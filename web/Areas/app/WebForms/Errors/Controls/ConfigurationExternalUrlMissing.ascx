<%@ Control Language="C#" Inherits="Errors_Controls_ConfigurationExternalServerMissing" %>
<p>The host name (external server address) is not set in the system configuration.</p>
<asp:Button runat="server" Text="<%$ Resources:Labels, Back.Text %>" OnClick="BackButton_Click" />
