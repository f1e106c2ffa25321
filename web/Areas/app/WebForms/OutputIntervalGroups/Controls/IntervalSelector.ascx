<%@ Control Language="C#" Inherits="CymeVik.Web.App.OutputIntervalGroups.Controls.IntervalSelector" %>
<%@ Register TagPrefix="stxStd" Namespace="CymeVik.Web.UI.Controls.Standard" Assembly="CymeVik.Web.UI" %>
<stx:EntityDescriptionPanel ID="EntityDescriptionPanel1" runat="server" UIEntityType="OutputIntervalGroup" />
<stxInput:ValidationSummary ID="ValidationSummary" runat="server" />
<stxStd:Label ID="Label1" runat="server" Text="<%$ Resources:Labels, AllFixedIntervals.Text %>" />
<stxInput:CheckBox ID="AllFixedIntervals" runat="server" Checked='<%# Entity.UseAllFixedIntervals %>' />
<stxStd:Label ID="Label2" runat="server" Text="<%$ Resources:Labels, FixedIntervals.Text %>" />
<asp:ListView ID="FixedIntervalListView" runat="server" DataKeyNames="IntervalId">
    <LayoutTemplate><table><asp:PlaceHolder ID="itemPlaceholder" runat="server" /></table></LayoutTemplate>
    <ItemTemplate>
        <tr>
            <td><asp:CheckBox ID="IsIncluded" runat="server" Checked='<%# Eval("IsIncluded") %>' /></td>
            <td><%# Eval("IntervalName") %></td>
        </tr>
    </ItemTemplate>
</asp:ListView>
<stxStd:Label ID="Label3" runat="server" Text="<%$ Resources:Labels, NonFixedIntervals.Text %>" />
<asp:ListView ID="NonFixedIntervalListView" runat="server" DataKeyNames="IntervalId">
    <LayoutTemplate><table><asp:PlaceHolder ID="itemPlaceholder" runat="server" /></table></LayoutTemplate>
    <ItemTemplate>
        <tr>
            <td><asp:CheckBox ID="IsIncluded" runat="server" Checked='<%# Eval("IsIncluded") %>' /></td>
            <td><%# Eval("IntervalName") %></td>
        </tr>
    </ItemTemplate>
</asp:ListView>
