<%@ Control Language="C#" Inherits="Users_Controls_Finder" %>
<%@ Register TagPrefix="stxListViews" Namespace="CymeVik.Web.UI.Controls.ListViews" Assembly="CymeVik.Web.UI" %>
<stxInput:TextBox ID="SearchText" runat="server" />
<stxButton:Button ID="SubmitButton" runat="server" ResourceKey="Search" />
<stxListViews:DisplayUserListView ID="ListView" runat="server" DataKeyNames="UserId">
    <HeaderTemplate>
        <th></th>
        <th><asp:Literal runat="server" Text="<%$ Resources:Labels, Username.Text %>" /></th>
        <th><asp:Literal runat="server" Text="<%$ Resources:Labels, Name.Text %>" /></th>
    </HeaderTemplate>
    <ItemTemplate><tr><td><asp:LinkButton runat="server" Text="<%$ Resources:Labels, Add.Text %>" OnClick="SelectButton_Click" /></td><td><%# Eval("Username") %></td><td><%# Eval("FullName") %></td></tr></ItemTemplate>
</stxListViews:DisplayUserListView>
