<%@ Control Language="C#" Inherits="Intervals_Controls_Reconciliation" %>
<%@ Register TagPrefix="lv" Namespace="CymeVik.Web.UI.App_Code" Assembly="CymeVik.Web.UI" %>
<lv:IntervalObjectListView ID="ListView" runat="server" DataKeyNames="IntervalId">
    <HeaderTemplate>
        <th></th>
        <th><asp:Literal runat="server" Text="<%$ Resources:Labels, IntervalNameListHeader.Text %>" /></th>
    </HeaderTemplate>
    <ItemTemplate>
        <tr>
            <td><asp:CheckBox runat="server" Checked='<%# IsChecked((int)Eval("IntervalId")) %>' OnCheckedChanged="IntervalList_OnCheckedChanged" /></td>
            <td><%# Eval("IntervalName") %></td>
        </tr>
    </ItemTemplate>
</lv:IntervalObjectListView>
