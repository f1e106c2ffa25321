<%@ Page Language="C#" MasterPageFile="~/Areas/app/WebForms/_masterPages/Main.Master" Inherits="Workspaces_Overview" %>
<%@ Register TagPrefix="projects" TagName="WorkspaceList" Src="~/Areas/app/WebForms/Projects/Controls/WorkspaceList.ascx" %>
<%@ Register TagPrefix="users" TagName="WorkspaceList" Src="~/Areas/app/WebForms/Users/Controls/WorkspaceList.ascx" %>
<%@ Register TagPrefix="dataSets" TagName="WorkspaceList" Src="~/Areas/app/WebForms/DataSets/Controls/WorkspaceList.ascx" %>
<%@ Register TagPrefix="dataViews" TagName="List" Src="~/Areas/app/WebForms/DataViews/Controls/List.ascx" %>
<%@ Register TagPrefix="tables" TagName="List" Src="~/Areas/app/WebForms/Tables/Controls/List.ascx" %>
<%@ Register TagPrefix="charts" TagName="List" Src="~/Areas/app/WebForms/Charts/Controls/List.ascx" %>
<%@ Register TagPrefix="files" TagName="List" Src="~/Areas/app/WebForms/Files/Controls/List.ascx" %>
<%@ Register TagPrefix="workspaceReports" TagName="List" Src="~/Areas/app/WebForms/WorkspaceReports/Controls/List.ascx" %>
<asp:Content ContentPlaceHolderID="PageTitleContent" runat="server"><asp:Literal runat="server" Text="<%$ Resources:Pages, workspaces.overview.Text %>" /></asp:Content>
<asp:Content ContentPlaceHolderID="MC" runat="server">
    <stx:NavigationPanel runat="server">
        <stxButton:ActivationButton ID="ProjectsButton" runat="server" ControlID="ProjectList" ResourceKey="WorkspaceProjectList" />
        <stxButton:ActivationButton ID="UsersButton" runat="server" ControlID="UserList" ResourceKey="WorkspaceUserList" />
        <stxButton:ActivationButton ID="DataSetsButton" runat="server" ControlID="DataSetList" ResourceKey="DataSetList" />
        <stxButton:ActivationButton ID="DataViewsButton" runat="server" ControlID="DataViewList" ResourceKey="DataViewList" />
        <stxButton:ActivationButton ID="TablesButton" runat="server" ControlID="TableList" ResourceKey="TableList" />
        <stxButton:ActivationButton ID="ChartsButton" runat="server" ControlID="ChartList" ResourceKey="ChartList" />
        <stxButton:ActivationButton ID="FilesButton" runat="server" ControlID="FileList" ResourceKey="FileList" />
        <stxButton:ActivationButton ID="ReportsButton" runat="server" ControlID="ReportList" ResourceKey="ReportList" />
    </stx:NavigationPanel>
    <stxPanel:ActivatableControlPanel ID="ActivatableControlPanel" runat="server">
        <ContentTemplate>
            <projects:WorkspaceList ID="ProjectList" runat="server" OnGetData="Project_GetData" />
            <users:WorkspaceList ID="UserList" runat="server" OnGetData="User_GetData" OnDelete="User_DeleteItem" />
            <dataSets:WorkspaceList ID="DataSetList" runat="server" OnGetData="DataSet_GetData" OnItemCommand="DataSet_ItemCommand" OnNewItem="DataSetList_New" />
            <dataViews:List ID="DataViewList" runat="server" OnGetData="DataView_GetData" OnItemCommand="DataView_ItemCommand" />
            <tables:List ID="TableList" runat="server" OnGetData="TableList_GetData" OnItemCommand="TableList_ItemCommand" />
            <charts:List ID="ChartList" runat="server" OnGetData="Chart_GetData" OnItemCommand="ChartList_ItemCommand" />
            <files:List ID="FileList" runat="server" OnGetData="FileList_GetData" OnItemCommand="FileList_ItemCommand" />
            <workspaceReports:List ID="ReportList" runat="server" OnGetData="ReportList_GetData" OnItemCommand="ReportList_ItemCommand" />
        </ContentTemplate>
    </stxPanel:ActivatableControlPanel>
    <asp:UpdatePanel ID="SelectProjectUpdatePanel" runat="server" UpdateMode="Conditional">
        <ContentTemplate>
            <asp:DropDownList ID="ProjectDrop" runat="server" />
            <asp:LinkButton ID="NewDataSetButton" runat="server" Text="<%$ Resources:Labels, New.Text %>" OnClick="NewDataSetButton_Click" />
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
