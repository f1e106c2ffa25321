<%@ Page Language="C#" MasterPageFile="~/Areas/app/WebForms/_masterPages/Main.Master" Inherits="Subjects_Overview" %>
<%@ Import Namespace="CymeVik.Web.UI.Navigation.Pages" %>
<%@ Register TagPrefix="stxData" Namespace="CymeVik.Web.UI.Controls.Input.DataBound" Assembly="CymeVik.Web.UI" %>
<%@ Register TagPrefix="subjects" TagName="Summary" Src="~/Areas/app/WebForms/Subjects/Controls/Summary.ascx" %>
<%@ Register TagPrefix="subjects" TagName="AttributesView" Src="~/Areas/app/WebForms/Subjects/Controls/AttributesView.ascx" %>
<%@ Register TagPrefix="subjects" TagName="AccountSettingsView" Src="~/Areas/app/WebForms/Subjects/Controls/AccountSettingsView.ascx" %>
<%@ Register TagPrefix="subjects" TagName="EnrollSubject" Src="~/Areas/app/WebForms/Subjects/Controls/EnrollSubject.ascx" %>
<%@ Register TagPrefix="subjects" TagName="Dashboard" Src="~/Areas/app/WebForms/Subjects/Controls/Dashboard.ascx" %>
<%@ Register TagPrefix="subjectMedications" TagName="List" Src="~/Areas/app/WebForms/SubjectMedications/Controls/List.ascx" %>
<%@ Register TagPrefix="adverseEvents" TagName="List" Src="~/Areas/app/WebForms/AdverseEvents/Controls/List.ascx" %>
<%@ Register TagPrefix="encounters" TagName="List" Src="~/Areas/app/WebForms/Encounters/Controls/List.ascx" %>
<%@ Register TagPrefix="randomizations" TagName="RandomizeSubject" Src="~/Areas/app/WebForms/Randomizations/Controls/RandomizeSubject.ascx" %>
<%@ Register TagPrefix="tasks" TagName="Search" Src="~/Areas/app/WebForms/Tasks/Controls/Search.ascx" %>
<%@ Register TagPrefix="reports" TagName="SubjectReports" Src="~/Areas/app/WebForms/Reports/Controls/SubjectReports.ascx" %>
<%@ Reference Control="~/Areas/app/WebForms/Subjects/Controls/DueReport.ascx" %>
<%@ Reference Control="~/Areas/app/WebForms/Subjects/Controls/TimelineInterval.ascx" %>
<asp:Content ContentPlaceHolderID="PageTitleContent" runat="server"><asp:Literal runat="server" Text="<%$ Resources:Pages, subjects.overview.Text %>" /></asp:Content>
<asp:Content ContentPlaceHolderID="ToolbarContent" runat="server">
    <stxToolbar:ToolbarProjectDrop ID="ToolbarProjectDrop" runat="server" />
    <stxToolbar:ToolbarImageButton ID="ToolbarImageButton1" runat="server" ResourceKey="Subjects.Update.Update" UrlCreator="<%# PageLinks.Subjects.Update.UrlCreator(Entity.SubjectId) %>" />
    <stxToolbar:ToolbarImageButton ID="DeleteButton" runat="server" ResourceKey="SubjectDelete" OnClick="DeleteButton_Click" />
    <stxData:ResourceDrop ID="SearchType" runat="server" ResourceKey="SubjectQuickSearchType" />
    <asp:TextBox ID="SearchParameter" runat="server" />
    <asp:Button ID="GoButton" runat="server" Text="<%$ Resources:Labels, Go.Text %>" OnClick="SearchButton_Click" />
</asp:Content>
<asp:Content ContentPlaceHolderID="MC" runat="server">
    <subjects:Summary ID="SubjectSummary" runat="server" OnGetData="GetEntity" OnEnrollmentStatusChange="SubjectSummary_EnrollmentStatusChange" />
    <asp:UpdatePanel ID="EntityDetailsUpdatePanel" runat="server">
        <ContentTemplate>
            <stx:NavigationPanel ID="NavigationPanel" runat="server">
                <stxButton:ActivationButton ID="DashboardButton" runat="server" ResourceKey="Dashboard" ControlID="Dashboard" />
                <stxButton:ActivationButton ID="AttributesButton" runat="server" ResourceKey="SubjectAttributes" ControlID="Attributes" />
                <stxButton:ActivationButton ID="QueryListButton" runat="server" ResourceKey="QueryList" Visible="false" />
                <stxButton:ActivationButton ID="MedicationListButton" runat="server" ResourceKey="SubjectMedicationList" ControlID="MedicationList" />
                <stxButton:ActivationButton ID="AccountSettingsButton" runat="server" ResourceKey="SubjectAccountSettings" ControlID="AccountSettings" Visible="<%# ShowAccountSettings %>" />
                <stxButton:ActivationButton ID="TaskSearchButton" runat="server" ResourceKey="TaskSearch" ControlID="TaskSearch" />
                <stxButton:ActivationButton ID="AdverseEventListButton" runat="server" ResourceKey="AdverseEventList" ControlID="AdverseEventList" />
                <stxButton:ActivationButton ID="EncounterListButton" runat="server" ResourceKey="EncounterList" ControlID="EncounterList" />
                <stxButton:ActivationButton ID="SubjectReportTemplatesButton" runat="server" ResourceKey="SubjectReportTemplates" ControlID="SubjectReportTemplates" />
                <stxButton:LinkButton ID="ScreenSubjectButton" runat="server" ResourceKey="ScreenSubject" Visible="<%# ShowScreenButton %>" OnClick="ScreenSubject_Click" />
                <div id="Div1" runat="server">
                    <stxButton:LinkButton ID="RandomizeSubjectButton" runat="server" ResourceKey="RandomizeSubject" Visible="<%# ShowRandomizeButton %>" OnClick="RandomizeSubject_Click" />
                </div>
                <stxButton:LinkButton ID="EnrollSubjectButton" runat="server" ResourceKey="EnrollSubject" Visible="<%# ShowEnrollButton %>" OnClick="EnrollSubject_Click" />
            </stx:NavigationPanel>
            <stxPanel:ActivatableControlPanel ID="ActivatableControlPanel" runat="server" ActivatedPanelPreferenceId="SubjectOverview" OnCanActivate="ActivatableControlPanel_CanActivate">
                <ContentTemplate>
                    <subjects:Dashboard ID="Dashboard" runat="server" OnGetData="GetEntity" />
                    <subjects:AttributesView ID="Attributes" runat="server" OnGetData="Attributes_GetData" />
                    <subjectMedications:List ID="MedicationList" runat="server" OnGetData="MedicationList_GetData" OnDelete="MedicationList_DeleteItem" />
                    <subjects:AccountSettingsView ID="AccountSettings" runat="server" OnGetData="AccountSettings_GetData" OnSendWelcomeMessageProcessed="AccountSettings_SendWelcomeMessageProcessed" />
                    <tasks:Search ID="TaskSearch" runat="server" />
                    <adverseEvents:List ID="AdverseEventList" runat="server" OnGetParentData="GetEntity" OnGetData="AdverseEventList_GetData" OnDelete="AdverseEventList_DeleteItem" />
                    <encounters:List ID="EncounterList" runat="server" OnGetData="EncounterList_GetData" />
                    <reports:SubjectReports ID="SubjectReportTemplates" runat="server" OnGetData="SubjectReportTemplates_GetData" />
                </ContentTemplate>
            </stxPanel:ActivatableControlPanel>
        </ContentTemplate>
    </asp:UpdatePanel>
    <asp:UpdatePanel ID="ChangeReasonUpdatePanel" runat="server" UpdateMode="Conditional">
        <ContentTemplate>
            <asp:Panel ID="ChangeReasonPanel" runat="server" Visible="false">
                <asp:Literal runat="server" Text="<%$ Resources:Labels, ChangeReason.Text %>" />
                <stxInput:TextArea ID="ChangeReason" runat="server" />
                <asp:Button ID="DeleteMedicationButton" runat="server" Text="<%$ Resources:Labels, Delete.Text %>" OnClick="DeleteMedicationButton_Click" />
                <asp:Button ID="DeleteMedicationCancelButton" runat="server" Text="<%$ Resources:Labels, Cancel.Text %>" CausesValidation="false" OnClick="DeleteMedicationCancelButton_Click" />
            </asp:Panel>
        </ContentTemplate>
    </asp:UpdatePanel>
    <div>
        <subjects:EnrollSubject ID="EnrollSubject" runat="server" />
        <asp:Button ID="PerformEnrollmentButton" runat="server" Text="<%$ Resources:Labels, EnrollSubject.Text %>" OnClick="PerformEnrollmentButton_Click" />
    </div>
    <div>
        <randomizations:RandomizeSubject ID="RandomizeSubject" runat="server" OnGetData="RandomizeSubject_GetData" />
        <asp:Button ID="PerformRandomizeSubjectButton" runat="server" Text="<%$ Resources:Labels, RandomizeSubject.Text %>" OnClick="PerformRandomizeSubjectButton_Click" />
    </div>
    <div>
        <asp:Literal runat="server" Text="<%$ Resources:Labels, ChangeReason.Text %>" />
        <stxInput:TextArea ID="ChangeReasonText" runat="server" />
        <asp:Button ID="PerformUnEnrollmentButton" runat="server" Text="<%$ Resources:Labels, Save.Text %>" OnClick="PerformUnEnrollmentButton_Click" />
    </div>
    <div>
        <asp:Button ID="TurnOffDataCompletionStatusMessageButton" runat="server" Text="<%$ Resources:Labels, Close.Text %>" OnClick="TurnOffDataCompletionStatusMessageButton_Click" />
    </div>
</asp:Content>
