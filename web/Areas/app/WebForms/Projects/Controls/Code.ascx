<%@ Control Language="C#" Inherits="Projects_Controls_Code" %>
<%@ Register TagPrefix="stxStandard" Namespace="CymeVik.Web.UI.Controls.Standard" Assembly="CymeVik.Web.UI" %>
<stxInput:ValidationSummary ID="ValidationSummary" runat="server" />
<stxStandard:Label ID="Label1" runat="server" ResourceKey="Styles" />
<stxInput:CodeTextArea ID="DataEntryCss" runat="server" CodeLanguage="css" Text='<%# Entity.DataEntryCss %>' />
<asp:Literal runat="server" Text="<%$ Resources:Labels, Javascript.Text %>" />
<stxInput:CodeTextArea ID="DataEntryScript" runat="server" Text='<%# Entity.DataEntryScript %>' />
