<%@ Control Language="C#" Inherits="Variables_Controls_ListByGroup" %>
<%@ Register TagPrefix="lv" Namespace="CymeVik.Web.UI.App_Code" Assembly="CymeVik.Web.UI" %>
<%@ Import Namespace="CymeVik.Business.Variables" %>
<lv:IVariableListView ID="ListView" runat="server" DataKeyNames="EntityId" OnItemCommand="ListView_ItemCommand">
    <HeaderTemplate>
        <th><asp:Literal runat="server" Text="<%$ Resources:Labels, Code.Text %>" /></th>
        <th><asp:Literal runat="server" Text="<%$ Resources:Labels, Name.Text %>" /></th>
        <th></th>
    </HeaderTemplate>
    <ItemTemplate>
        <asp:PlaceHolder runat="server" Visible='<%# IsNewVariableGroup((ISearcherEntity)DataBinder.GetDataItem(Container)) %>'>
            <tr><td colspan="3"><%# CurrentVariableGroup.VariableGroupName %></td></tr>
        </asp:PlaceHolder>
        <tr>
            <td><%# Eval("Code") %></td>
            <td><%# Eval("Name") %></td>
            <td><stxButton:DeleteButton runat="server" CommandName="DeleteItem" Visible='<%# CanDelete((ISearcherEntity)DataBinder.GetDataItem(Container)) %>' /></td>
        </tr>
    </ItemTemplate>
</lv:IVariableListView>
