<%@ Control Language="C#" Inherits="Errors_Controls_ConfigurationExternalServerMissing" %>
<asp:Button runat="server" Text="<%$ Resources:Labels, Back.Text %>" OnClick="BackButton_Click" />
