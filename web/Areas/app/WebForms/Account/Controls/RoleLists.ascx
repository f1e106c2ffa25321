<%@ Control Language="C#" Inherits="Account_Controls_RoleLists" %>
<%@ Register TagPrefix="lv" Namespace="CymeVik.Web.UI.App_Code" Assembly="CymeVik.Web.UI" %>
<lv:UserRoleListView ID="ListView" runat="server" DataKeyNames="RoleId">
    <HeaderTemplate>
        <th></th>
        <th><asp:Literal runat="server" Text="<%$ Resources:Entities, Roles.Text %>" /></th>
    </HeaderTemplate>
    <ItemTemplate><tr><td><asp:CheckBox ID="HasRole" runat="server" Checked='<%# HasRole((int)Eval("RoleId")) %>' OnCheckedChanged="HasRole_Checked" /></td><td><%# Eval("Name") %></td></tr></ItemTemplate>
</lv:UserRoleListView>
