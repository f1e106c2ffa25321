<%@ Control Language="C#" Inherits="Users_Controls_List" %>
<%@ Register TagPrefix="lv" Namespace="CymeVik.Web.UI.App_Code" Assembly="CymeVik.Web.UI" %>
<stxInput:TextBox ID="SearchText" runat="server" />
<stxButton:Button ID="SubmitButton" runat="server" ResourceKey="Search" OnClick="SubmitButton_Click" />
<lv:UserListView ID="ListView" runat="server">
    <HeaderTemplate><th><asp:Literal runat="server" Text="<%$ Resources:Labels, Username.Text %>" /></th></HeaderTemplate>
    <ItemTemplate><tr><td><%# Eval("Username") %></td></tr></ItemTemplate>
</lv:UserListView>
<stxButton:DeleteButton ID="DeleteButton" runat="server" />
