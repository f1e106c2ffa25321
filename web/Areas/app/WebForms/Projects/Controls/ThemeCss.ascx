<%@ Control Language="C#" Inherits="Projects_Controls_ThemeCss" %>
<stxInput:ValidationSummary ID="ValidationSummary" runat="server" />
<asp:Literal runat="server" Text="<%$ Resources:Labels, ThemeCss.Text %>" />
<stxInput:CodeTextArea ID="ThemeCss" runat="server" CodeLanguage="css" Text='<%# ThemeCssValue %>' />
