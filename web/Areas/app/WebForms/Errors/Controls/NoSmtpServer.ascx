<%@ Control Language="C#" Inherits="Errors_Controls_NoSmtpServer" %>
<p><%# Server.HtmlEncode(CymeVik.Business.Config.ApplicationContext.CymeVikDbSettings.SmtpConfig.Server ?? "") %></p>
<asp:Button runat="server" Text="<%$ Resources:Labels, Back.Text %>" OnClick="BackButton_Click" />
