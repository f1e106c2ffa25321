<%@ Control Language="C#" Inherits="Errors_Controls_DefaultHandler" %>
<p><%# ErrorMessage %></p>
<p><%# StackTrace %></p>
<asp:Button runat="server" Text="<%$ Resources:Labels, Back.Text %>" OnClick="BackButton_Click" />
