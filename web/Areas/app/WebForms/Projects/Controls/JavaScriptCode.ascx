<%@ Control Language="C#" Inherits="Projects_Controls_JavaScriptCode" %>
<stxInput:ValidationSummary ID="ValidationSummary" runat="server" />
<asp:Literal runat="server" Text="<%$ Resources:Labels, Javascript.Text %>" />
<stxInput:CodeTextArea ID="DataEntryScript" runat="server" Text='<%# Entity.DataEntryScript %>' />
