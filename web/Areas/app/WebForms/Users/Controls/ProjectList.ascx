<%@ Control Language="C#" Inherits="Users_Controls_ProjectList" %>
<%@ Register TagPrefix="lv" Namespace="CymeVik.Web.UI.App_Code" Assembly="CymeVik.Web.UI" %>
<stxButton:NewButton ID="NewButton" runat="server" EntityResourceKey="User" OnClick="AddUser_Click" />
<asp:DropDownList ID="UserList" runat="server" DataTextField="DisplayName" DataValueField="UserId" />
<asp:LinkButton ID="SelectUserButton" runat="server" Text="<%$ Resources:Labels, Add.Text %>" OnClick="SelectUserButton_Click" />
<lv:UserListView ID="ListView" runat="server" DataKeyNames="UserId" OnItemCommand="ListView_ItemCommand">
    <HeaderTemplate><th><asp:Literal runat="server" Text="<%$ Resources:Labels, Username.Text %>" /></th></HeaderTemplate>
    <ItemTemplate><tr><td><%# Eval("Username") %></td></tr></ItemTemplate>
</lv:UserListView>
<stxButton:DeleteButton ID="DeleteButton" runat="server" />
