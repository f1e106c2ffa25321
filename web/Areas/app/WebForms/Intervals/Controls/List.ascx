<%@ Control Language="C#" Inherits="Intervals_Controls_List" %>
<%@ Register TagPrefix="lv" Namespace="CymeVik.Web.UI.App_Code" Assembly="CymeVik.Web.UI" %>
<div class="toolbar">
    <stxButton:NewButton ID="NewIntervalButton" runat="server" Visible='<%# AllowNew %>' OnClick="NewButton_Click" />
</div>
<lv:IntervalListView ID="ListView" runat="server" DataKeyNames="IntervalId">
    <HeaderTemplate>
        <th><asp:Literal runat="server" Text="<%$ Resources:Labels, IntervalNameListHeader.Text %>" /></th>
        <th></th>
    </HeaderTemplate>
    <ItemTemplate>
        <tr>
            <td><%# Eval("IntervalName") %></td>
            <td><stxButton:DeleteButton ID="DeleteButton" runat="server" CommandName="DeleteItem" /></td>
        </tr>
    </ItemTemplate>
</lv:IntervalListView>
