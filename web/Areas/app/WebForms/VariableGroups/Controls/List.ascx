<%@ Control Language="C#" Inherits="VariableGroups_Controls_List" %>
<%@ Register TagPrefix="lv" Namespace="CymeVik.Web.UI.App_Code" Assembly="CymeVik.Web.UI" %>
<div class="toolbar">
    <stxButton:IconButton ID="QuickEditButton" runat="server" />
    <stxButton:IconButton ID="ShowImportVariableGroupsButton" runat="server" />
    <stxToolbar:RefreshButton ID="RefreshButton" runat="server" OnClick="RefreshButton_Click" />
</div>
<lv:VariableGroupListView ID="ListView" runat="server">
    <HeaderTemplate><th><asp:Literal runat="server" Text="<%$ Resources:Labels, DisplayName.Text %>" /></th></HeaderTemplate>
    <ItemTemplate><tr><td><%# Eval("VariableGroupName") %></td></tr></ItemTemplate>
</lv:VariableGroupListView>
