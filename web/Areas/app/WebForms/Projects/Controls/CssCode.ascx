<%@ Control Language="C#" Inherits="Projects_Controls_CssCode" %>
<stxInput:ValidationSummary ID="ValidationSummary" runat="server" />
<asp:Literal runat="server" Text="<%$ Resources:Labels, Styles.Text %>" />
<stxInput:CodeTextArea ID="DataEntryCss" runat="server" CodeLanguage="css" Text='<%# Entity.DataEntryCss %>' />
