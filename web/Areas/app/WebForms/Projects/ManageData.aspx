<%@ Page Language="C#" MasterPageFile="~/Areas/app/WebForms/_masterPages/Main.Master" Inherits="Projects_ManageData" %>
<%@ Register TagPrefix="projects" TagName="SubjectList" Src="~/Areas/app/WebForms/Projects/Controls/SubjectList.ascx" %>
<%@ Register TagPrefix="projects" TagName="BulkDataTools" Src="~/Areas/app/WebForms/Projects/Controls/BulkDataTools.ascx" %>
<asp:Content ContentPlaceHolderID="PageTitleContent" runat="server"><asp:Literal runat="server" Text="<%$ Resources:Pages, projects.managedata.Text %>" /></asp:Content>
<asp:Content ContentPlaceHolderID="ToolbarContent" runat="server">
    <stxToolbar:BackButton runat="server" />
</asp:Content>
<asp:Content ContentPlaceHolderID="MC" runat="server">
    <stx:NavigationPanel runat="server">
        <stxButton:ActivationButton ID="SubjectsListButton" runat="server" ResourceKey="DataManagementSubjectList" ControlID="SubjectList" />
        <stxButton:ActivationButton ID="BulkDataToolsButton" runat="server" ResourceKey="BulkDataTools" ControlID="BulkDataTools" />
    </stx:NavigationPanel>
    <stxPanel:ActivatableControlPanel ID="ActivatableControlPanel" runat="server">
        <ContentTemplate>
            <projects:SubjectList ID="SubjectList" runat="server" OnGetData="SubjectList_GetData" />
            <projects:BulkDataTools ID="BulkDataTools" runat="server" OnSubjectsRemoved="BulkDataTools_SubjectsRemoved" />
        </ContentTemplate>
    </stxPanel:ActivatableControlPanel>
</asp:Content>
