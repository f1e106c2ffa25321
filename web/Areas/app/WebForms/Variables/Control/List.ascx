<%@ Control Language="C#" Inherits="Variables_Control_List" %>
<%@ Register TagPrefix="lv" Namespace="CymeVik.Web.UI.App_Code" Assembly="CymeVik.Web.UI" %>
<div class="toolbar">
    <stxButton:NewButton ID="NewVariableButton" runat="server" OnClick="NewVariableButton_Click" />
</div>
<lv:VariableListView ID="ListView" runat="server" DataKeyNames="VariableIdentity" OnItemCommand="ListView_ItemCommand">
    <HeaderTemplate>
        <th><asp:Literal runat="server" Text="<%$ Resources:Labels, DisplayOrderListHeader.Text %>" /></th>
        <th><asp:Literal runat="server" Text="<%$ Resources:Labels, Code.Text %>" /></th>
        <th><asp:Literal runat="server" Text="<%$ Resources:Labels, VariableName.Text %>" /></th>
        <th></th>
    </HeaderTemplate>
    <ItemTemplate>
        <tr>
            <td><stxInput:TextBox ID="DisplayOrder" runat="server" Text='<%# Container.Item.DisplayOrder %>' /></td>
            <td><%# Server.HtmlEncode(Container.Item.Code) %></td>
            <td><asp:LinkButton runat="server" CommandName="SelectItem" Text='<%# Server.HtmlEncode(Container.Item.VariableName) %>' /></td>
            <td>
                <asp:HyperLink runat="server" Visible='<%# ShowFindUsages %>' NavigateUrl='<%# GetPageLink(Container.Item) %>' Text="<%$ Resources:Entities, FindUsages.Tooltip %>" />
                <stxButton:ImageButton ID="CopyButton" runat="server" ResourceKey="Copy" CommandName="CopyItem" />
                <stxButton:DeleteButton ID="DeleteButton" runat="server" CommandName="DeleteItem" />
            </td>
        </tr>
    </ItemTemplate>
</lv:VariableListView>
