<%@ Control Language="C#" Inherits="DataSets_Controls_IntervalSelector" %>
<%@ Register TagPrefix="stxStd" Namespace="CymeVik.Web.UI.Controls.Standard" Assembly="CymeVik.Web.UI" %>
<table>
    <tr>
        <td>
            <stxStd:Label ID="Label1" runat="server" ResourceKey="FixedIntervals" />
            <stxInput:CheckBox ID="AllFixedIntervals" runat="server" Text="<%$ Resources:Labels, AllFixedIntervals.Text %>" Checked='<%# Entity.IsForAllFixedIntervals %>' />
            <asp:ListView ID="FixedIntervalListView" runat="server" DataKeyNames="IntervalId">
                <LayoutTemplate><table><asp:PlaceHolder ID="itemPlaceholder" runat="server" /></table></LayoutTemplate>
                <ItemTemplate><tr><td><asp:CheckBox ID="IsIncluded" runat="server" Checked='<%# Eval("IsIncluded") %>' Text='<%# Eval("IntervalName") %>' /></td></tr></ItemTemplate>
            </asp:ListView>
        </td>
        <td>
            <stxStd:Label ID="Label2" runat="server" ResourceKey="NonFixedIntervals" />
            <asp:ListView ID="NonFixedIntervalListView" runat="server" DataKeyNames="IntervalId">
                <LayoutTemplate><table><asp:PlaceHolder ID="itemPlaceholder" runat="server" /></table></LayoutTemplate>
                <ItemTemplate><tr><td><asp:CheckBox ID="IsIncluded" runat="server" Checked='<%# Eval("IsIncluded") %>' Text='<%# Eval("IntervalName") %>' /></td></tr></ItemTemplate>
            </asp:ListView>
        </td>
    </tr>
</table>
