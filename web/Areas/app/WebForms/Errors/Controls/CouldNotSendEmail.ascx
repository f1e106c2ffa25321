<%@ Control Language="C#" Inherits="Errors_Controls_CouldNotSendEmail" %>
<p><%# Exception == null ? "" : Server.HtmlEncode(Exception.Message) %></p>
<asp:Button runat="server" Text="<%$ Resources:Labels, Back.Text %>" OnClick="BackButton_Click" />
