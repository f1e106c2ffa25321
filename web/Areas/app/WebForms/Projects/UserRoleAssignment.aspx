<%@ Page Language="C#" MasterPageFile="~/Areas/app/WebForms/_masterPages/Main.Master" Inherits="Projects_UserRoleAssignment" %>
<%@ Register TagPrefix="projects" TagName="ProjectSiteRoleTree" Src="~/Areas/app/WebForms/Projects/Controls/ProjectSiteRoleTree.ascx" %>
<asp:Content ContentPlaceHolderID="PageTitleContent" runat="server"><asp:Literal runat="server" Text="<%$ Resources:Pages, projects.userroleassignment.Text %>" /></asp:Content>
<asp:Content ContentPlaceHolderID="ToolbarContent" runat="server">
    <stxToolbar:SaveAndReturnButton runat="server" Visible='<%# !IsReadOnly %>' />
    <stxToolbar:SaveAndContinueButton runat="server" Visible='<%# !IsReadOnly %>' />
    <stxToolbar:CancelButton runat="server" />
</asp:Content>
<asp:Content ContentPlaceHolderID="MC" runat="server">
    <projects:ProjectSiteRoleTree ID="ProjectSiteRoleTree" runat="server" OnGetData="GetEntity" />
</asp:Content>
