<%@ Control Language="C#" Inherits="CymeVik.Web.App.Forms.Controls.Print" %>
<asp:CheckBox ID="AddPageBeforeEachVariableGroupCheckBox" runat="server" Text="<%$ Resources:Labels, AddPageBreakBeforeEachVariableGroup.Text %>" />
<asp:CheckBox ID="SortVariableGroupsAlphabetically" runat="server" Text="<%$ Resources:Labels, SortVariableGroupsAlphabetically.Text %>" />
<asp:ListView ID="IntervalListView" runat="server" DataKeyNames="IntervalId">
    <LayoutTemplate><table><tr><th><asp:Literal runat="server" Text="<%$ Resources:Labels, Intervals.Text %>" /></th></tr><asp:PlaceHolder ID="itemPlaceholder" runat="server" /></table></LayoutTemplate>
    <ItemTemplate><tr><td><%# Eval("IntervalName") %></td></tr></ItemTemplate>
</asp:ListView>
<asp:ListView ID="VariableGroupListView" runat="server">
    <LayoutTemplate><table><tr><th><asp:Literal runat="server" Text="<%$ Resources:Labels, VariableGroup.Text %>" /></th></tr><asp:PlaceHolder ID="itemPlaceholder" runat="server" /></table></LayoutTemplate>
    <ItemTemplate><tr><td><%# Eval("Name") %></td></tr></ItemTemplate>
</asp:ListView>
