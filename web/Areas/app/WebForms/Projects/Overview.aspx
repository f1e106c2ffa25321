<%@ Page Language="C#" MasterPageFile="~/Areas/app/WebForms/_masterPages/Main.Master" Inherits="Projects_Overview" %>
<%@ Import Namespace="CymeVik.Web.UI.Navigation.Pages" %>
<%@ Register TagPrefix="projects" TagName="Attributes" Src="~/Areas/app/WebForms/Projects/Controls/Attributes.ascx" %>
<%@ Register TagPrefix="projects" TagName="IdentifyingSubjects" Src="~/Areas/app/WebForms/Projects/Controls/IdentifyingSubjects.ascx" %>
<%@ Register TagPrefix="projects" TagName="FeaturesView" Src="~/Areas/app/WebForms/Projects/Controls/FeaturesView.ascx" %>
<%@ Register TagPrefix="projects" TagName="VariableGroupList" Src="~/Areas/app/WebForms/Projects/Controls/VariableGroupList.ascx" %>
<%@ Register TagPrefix="projects" TagName="Checklist" Src="~/Areas/app/WebForms/Projects/Controls/Checklist.ascx" %>
<%@ Register TagPrefix="randomizations" TagName="AttributesView" Src="~/Areas/app/WebForms/Randomizations/Controls/AttributesView.ascx" %>
<%@ Register TagPrefix="intervals" TagName="List" Src="~/Areas/app/WebForms/Intervals/Controls/List.ascx" %>
<%@ Register TagPrefix="medications" TagName="List" Src="~/Areas/app/WebForms/Medications/Controls/List.ascx" %>
<%@ Register TagPrefix="subjectReports" TagName="List" Src="~/Areas/app/WebForms/SubjectReports/Controls/List.ascx" %>
<%@ Register TagPrefix="users" TagName="ProjectList" Src="~/Areas/app/WebForms/Users/Controls/ProjectList.ascx" %>
<%@ Reference Control="~/Areas/app/WebForms/Projects/Controls/PortalList.ascx" %>
<asp:Content ContentPlaceHolderID="PageTitleContent" runat="server"><asp:Literal runat="server" Text="<%$ Resources:Pages, projects.overview.Text %>" /></asp:Content>
<asp:Content ContentPlaceHolderID="ToolbarContent" runat="server">
    <stxToolbar:BackButton ID="BackButton" runat="server" />
    <stxToolbar:ToolbarImageButton ID="EditProjectButton" runat="server" UrlCreator='<%# PageLinks.Projects.Update.UrlCreator(EntityId) %>' />
    <stxToolbar:ToolbarImageButton ID="DataManagementButton" runat="server" UrlCreator='<%# PageLinks.Projects.ManageData.UrlCreator(EntityId) %>' />
    <stxToolbar:ToolbarImageButton ID="SubjectDataImportButton" runat="server" UrlCreator='<%# PageLinks.Projects.ImportData.UrlCreator(EntityId) %>' />
    <stxToolbar:ToolbarImageButton ID="EditExpressrionButton" runat="server" UrlCreator='<%# PageLinks.Projects.UpdateExpression.UrlCreator(EntityId) %>' />
    <stxToolbar:ToolbarImageButton ID="PrintFormsButton" runat="server" UrlCreator='<%# PageLinks.Forms.Print.UrlCreator(EntityId) %>' />
</asp:Content>
<asp:Content ContentPlaceHolderID="MC" runat="server">
    <projects:Checklist ID="Checklist" runat="server" OnGetData="Checklist_GetData" />
    <stx:NavigationPanel runat="server">
        <stxButton:ActivationButton ID="AttributesButton" runat="server" ResourceKey="ProjectAttributes" ControlID="Attributes" />
        <stxButton:ActivationButton ID="IdentifyingSubjectsButton" runat="server" ResourceKey="IdentifyingSubjects" ControlID="IdentifyingSubjects" />
        <stxButton:ActivationButton ID="RandomizationAttributesButton" runat="server" ResourceKey="RandomizationAttributesView" ControlID="RandomizationAttributes" Visible='<%# Entity.UseRandomization %>' />
        <stxButton:ActivationButton ID="FeaturesButton" runat="server" ResourceKey="ProjectFeatures" ControlID="Features" />
        <stxButton:ActivationButton ID="VariableGroupsButton" runat="server" ResourceKey="ProjectOverviewVariableGroupList" ControlID="VariableGroupList" />
        <stxButton:ActivationButton ID="IntervalsButton" runat="server" ResourceKey="IntervalList" ControlID="IntervalList" />
        <stxButton:ActivationButton ID="MedicationsButton" runat="server" ResourceKey="MedicationList" ControlID="MedicationList" Visible='<%# Entity.IsMedicationInfoShown %>' />
        <stxButton:ActivationButton ID="SubjectReportButton" runat="server" ResourceKey="SubjectReportList" ControlID="SubjectReportList" />
        <stxButton:ActivationButton ID="UsersButton" runat="server" ResourceKey="ProjectUserList" ControlID="UserList" />
    </stx:NavigationPanel>
    <stxPanel:ActivatableControlPanel ID="ActivatableControlPanel" runat="server" ActivatedPanelPreferenceId="Current.SelectedPanel">
        <ContentTemplate>
            <projects:Attributes ID="Attributes" runat="server" ReadOnly="true" OnGetData="GetProject" />
            <projects:IdentifyingSubjects ID="IdentifyingSubjects" runat="server" ReadOnly="true" OnGetData="GetProject" />
            <randomizations:AttributesView ID="RandomizationAttributes" runat="server" OnGetData="RandomizationAttributes_GetData" />
            <projects:FeaturesView ID="Features" runat="server" OnGetData="Features_GetData" />
            <projects:VariableGroupList ID="VariableGroupList" runat="server" OnGetData="VariableGroupList_GetData" OnClearData="VariableGroupList_ClearData" OnDelete="VariableGroupList_Delete" OnCopy="VariableGroupList_Copy" OnItemAdded="VariableGroupList_ItemAdded" />
            <intervals:List ID="IntervalList" runat="server" OnGetData="IntervalList_GetData" OnDelete="Interval_DeleteItem" />
            <medications:List ID="MedicationList" runat="server" OnGetData="MedicationList_GetData" OnDelete="Medication_DeleteItem" />
            <subjectReports:List ID="SubjectReportList" runat="server" OnGetData="SubjectReportList_GetData" OnDelete="SubjectReport_DeleteItem" OnCopy="SubjectReportList_Copy" />
            <users:ProjectList ID="UserList" runat="server" OnGetData="UserList_GetData" OnDelete="User_DeleteItem" />
        </ContentTemplate>
    </stxPanel:ActivatableControlPanel>
</asp:Content>
