<%@ Control Language="C#" Inherits="Users_Controls_WorkspaceList" %>
<%@ Register TagPrefix="lv" Namespace="CymeVik.Web.UI.App_Code" Assembly="CymeVik.Web.UI" %>
<stxButton:NewButton ID="NewButton" runat="server" EntityResourceKey="User" OnClick="NewButton_Click" />
<asp:LinkButton ID="UserAddedButton" runat="server" OnClick="UserAddedButton_Click" />
<lv:WorkspaceUserListView ID="ListView" runat="server" DataKeyNames="EntityId">
    <HeaderTemplate>
        <th><asp:Literal runat="server" Text="<%$ Resources:Labels, Username.Text %>" /></th>
        <th><asp:Literal runat="server" Text="<%$ Resources:Labels, Name.Text %>" /></th>
    </HeaderTemplate>
    <ItemTemplate><tr><td><%# Eval("Username") %></td><td><%# Eval("Name") %></td></tr></ItemTemplate>
</lv:WorkspaceUserListView>
<stxButton:DeleteButton ID="DeleteButton" runat="server" />
