<%@ Control Language="C#" Inherits="VariableGroups_Controls_TableOfContents" %>
<%@ Register TagPrefix="stxStd" Namespace="CymeVik.Web.UI.Controls.Standard" Assembly="CymeVik.Web.UI" %>
<asp:CheckBox ID="ShowActionsMenuCheckBox" runat="server" Text="<%$ Resources:Labels, ShowActionsMenu.Text %>" Checked='<%# SessionManager.UserPreference.ShowVariableActionsMenu %>' />
<asp:LinkButton ID="AttributesTocLink" runat="server" Text="<%$ Resources:Labels, Attributes.Text %>" Visible='<%# ShowAttributesSystemVariableGroup() %>' OnClick="AttributesTocLink_Click" />
<asp:ListView ID="ListView" runat="server" DataSource='<%# VariableGroups %>' DataKeyNames="VariableGroupId" OnItemCommand="ListView_ItemCommand">
    <LayoutTemplate><ul><asp:PlaceHolder ID="itemPlaceholder" runat="server" /></ul></LayoutTemplate>
    <ItemTemplate>
        <li>
            <stxStd:Image runat="server" ResourceKey='<%# GetCompletionStatusResourceKey(((PagingVariableGroup)Container.DataItem).VariableGroup) %>' />
            <asp:LinkButton runat="server" CommandName="SelectVariableGroup" Text='<%# Server.HtmlEncode(((PagingVariableGroup)Container.DataItem).Name) %>' />
        </li>
    </ItemTemplate>
</asp:ListView>
