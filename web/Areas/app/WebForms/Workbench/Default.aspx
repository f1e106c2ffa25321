<%@ Page Language="C#" MasterPageFile="~/Areas/app/WebForms/_masterPages/Main.Master" Inherits="Workbench_Default" %>
<%@ Register TagPrefix="workspaces" TagName="List" Src="~/Areas/app/WebForms/Workspaces/Controls/List.ascx" %>
<asp:Content ContentPlaceHolderID="PageTitleContent" runat="server"><asp:Literal runat="server" Text="<%$ Resources:Pages, workbench.default.Text %>" /></asp:Content>
<asp:Content ContentPlaceHolderID="ToolbarContent" runat="server">
    <stxToolbar:ToolbarProjectDrop ID="ProjectDrop" runat="server" ProjectsSetter="<%# Projects %>" />
</asp:Content>
<asp:Content ContentPlaceHolderID="MC" runat="server">
    <stxPanel:ActivatableControlPanel ID="ActivatableControlPanel" runat="server">
        <ContentTemplate>
            <workspaces:List ID="WorkspaceList" runat="server" OnGetData="GetData_Workspaces" OnCopy="Workspace_CopyItem" OnDelete="Workspace_DeleteItem" />
        </ContentTemplate>
    </stxPanel:ActivatableControlPanel>
</asp:Content>
