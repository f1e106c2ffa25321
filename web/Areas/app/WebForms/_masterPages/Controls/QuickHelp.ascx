<%@ Control Language="C#" Inherits="_masterPages_Controls_QuickHelp" %>
<asp:Button ID="GetQuickHelpContentButton" runat="server" ToolTip="<%$ Resources:Labels, QuickHelpTooltip.Text %>" OnClick="GetQuickHelpContentButton_Click" />
