<%@ Control Language="C#" Inherits="DataViewItem_Controls_GroupByList" %>
<%@ Register TagPrefix="lv" Namespace="CymeVik.Web.UI.App_Code" Assembly="CymeVik.Web.UI" %>
<stxButton:NewButton ID="NewGroupByButton" runat="server" OnClick="NewGroupBy_Click" />
<lv:GroupByOutputVariableListView ID="ListView" runat="server" DataKeyNames="GroupByOutputVariableId" OnItemCommand="GroupByListView_ItemCommand">
    <HeaderTemplate><th></th><th><asp:Literal runat="server" Text="<%$ Resources:Labels, DataViewItemGroupByList.Text %>" /></th></HeaderTemplate>
    <ItemTemplate>
        <tr>
            <td><stxButton:DeleteButton ID="DeleteColumnButton" runat="server" CommandName="DeleteItem" /></td>
            <td><%# Eval("DisplayName") %></td>
        </tr>
    </ItemTemplate>
</lv:GroupByOutputVariableListView>
