/*
 * Holds one shared link object for each page of the site, grouped into nested static classes by
 * folder. Each group keeps its folder path in RootUrl and builds every link from a page file name
 * plus that path, so moving a folder means editing one constant. The link's type decides which
 * arguments a caller must supply. Several links in a group point at the same file and differ only
 * by link type or by the optional third constructor argument. All links are static readonly
 * fields, so each is created once when its nested class is initialized and is then shared by every
 * caller.
 */
using System;
using System.Collections.Generic;
using CymeVik.Business.Primitives;
using CymeVik.Web.UI.Core.Controls;

namespace CymeVik.Web.UI.Navigation.Pages
{
    /// <summary>
    /// Its only members are nested classes, so a caller reaches a link by folder and page, as in
    /// PageLinks.Subjects.Overview.
    /// </summary>
    public static class PageLinks
    {
        public static class Account
        {
            /// <summary>
            /// Internal, so code outside this assembly sees the link objects but not the folder
            /// path. The same holds in every group except Errors.
            /// </summary>
            internal const string RootUrl = "~/Account";
            public static readonly NoParameterPageLink AutoLogin = new NoParameterPageLink("AutoLogin.aspx", RootUrl);
            public static readonly ChangePasswordPageLink ChangePassword = new ChangePasswordPageLink("ChangePassword.aspx", RootUrl);
            public static readonly NoParameterPageLink ForgotPassword = new NoParameterPageLink("ForgotPassword.aspx", RootUrl);
            public static readonly NoParameterPageLink Login = new NoParameterPageLink("Login.aspx", RootUrl);
            public static readonly NoParameterPageLink Logout = new NoParameterPageLink("Logout.aspx", RootUrl);
            /// <summary>
            /// MyAccount, New and Update all target Settings.aspx, through three different link
            /// objects.
            /// </summary>
            public static readonly MyAccountPageLink MyAccount = new MyAccountPageLink("Settings.aspx", RootUrl);
            /// <summary>
            /// New and Update share both CustomerIdPageLink and the file. Only the ".New" third
            /// argument tells them apart.
            /// </summary>
            public static readonly CustomerIdPageLink New  = new CustomerIdPageLink("Settings.aspx", RootUrl, ".New");
            public static readonly CustomerIdPageLink Update = new CustomerIdPageLink("Settings.aspx", RootUrl);
        }

        /// <summary>
        /// Both links open Update.aspx. New is built as a SubjectIdAutoProjectIdPageLink and Update
        /// as an EntityIdAutoProjectIdPageLink, and neither passes a third argument.
        /// </summary>
        public static class AdverseEvents
        {
            internal const string RootUrl = "~/AdverseEvents";
            public static readonly SubjectIdAutoProjectIdPageLink New = new SubjectIdAutoProjectIdPageLink("Update.aspx", RootUrl);
            public static readonly EntityIdAutoProjectIdPageLink Update = new EntityIdAutoProjectIdPageLink("Update.aspx", RootUrl);
        }

        /// <summary>
        /// Every link here is a NoParameterPageLink, so these pages are reached without arguments.
        /// </summary>
        public static class Browser
        {
            internal const string RootUrl = "~/Browser";
            public static readonly NoParameterPageLink MultipleBrowserWindowDetection = new NoParameterPageLink("MultipleBrowserWindowDetection.aspx", RootUrl);
            public static readonly NoParameterPageLink NoCookies = new NoParameterPageLink("NoCookies.aspx", RootUrl);
            public static readonly NoParameterPageLink NoScript = new NoParameterPageLink("NoScript.aspx", RootUrl);
            public static readonly NoParameterPageLink NotSupported = new NoParameterPageLink("NotSupported.aspx", RootUrl);
        }

        public static class CalculatedVariables
        {
            internal const string RootUrl = "~/CalculatedVariables";
            /// <summary>
            /// NewDialog and UpdateDialog open the same dialog file. Only NewDialog passes ".New",
            /// and the two use different link types.
            /// </summary>
            public static readonly ProjectIdAutoPageLink NewDialog = new ProjectIdAutoPageLink("UpdateDialog.aspx", RootUrl, ".New");
            public static readonly EntityIdAutoProjectIdPageLink UpdateDialog = new EntityIdAutoProjectIdPageLink("UpdateDialog.aspx", RootUrl);
        }

        public static class Charts
        {
            internal const string RootUrl = "~/Charts";
            /// <summary>
            /// New uses WorkspaceIdPageLink while Update uses EntityIdPageLink. The same New/Update
            /// split appears in DataViews, Files, Tables and WorkspaceReports.
            /// </summary>
            public static readonly WorkspaceIdPageLink   New = new WorkspaceIdPageLink("Update.aspx", RootUrl, ".New");
            public static readonly EntityIdPageLink Update = new EntityIdPageLink("Update.aspx", RootUrl);
        }

        public static class Customers
        {
            internal const string RootUrl = "~/Customers";
            /// <summary>
            /// Customers.New is a NoParameterPageLink, so it takes no arguments, while Update needs
            /// an entity id link.
            /// </summary>
            public static readonly NoParameterPageLink New = new NoParameterPageLink("Update.aspx", RootUrl, ".New");
            public static readonly EntityIdPageLink Update = new EntityIdPageLink("Update.aspx", RootUrl);
        }

        public static class DataSets
        {
            internal const string RootUrl = "~/DataSets";
            /// <summary>
            /// Export and Update both use EntityIdAutoProjectIdPageLink but target different files.
            /// </summary>
            public static readonly EntityIdAutoProjectIdPageLink Export = new EntityIdAutoProjectIdPageLink("Export.aspx", RootUrl);
            public static readonly NoParameterPageLink Index = new NoParameterPageLink("Default.aspx", RootUrl);
            /// <summary>
            /// New is the only link in this group built as a WorkspaceIdProjectIdPageLink.
            /// </summary>
            public static readonly WorkspaceIdProjectIdPageLink New = new WorkspaceIdProjectIdPageLink("Update.aspx", RootUrl, ".New");
            public static readonly EntityIdAutoProjectIdPageLink Update = new EntityIdAutoProjectIdPageLink("Update.aspx", RootUrl);
        }

        public static class DataViews
        { 
            internal const string RootUrl = "~/DataViews";
            public static readonly WorkspaceIdPageLink New = new WorkspaceIdPageLink("Update.aspx", RootUrl, ".New");
            public static readonly EntityIdPageLink Update = new EntityIdPageLink("Update.aspx", RootUrl);
        }

        public static class DescriptiveStatistics
        {
            internal const string RootUrl = "~/DescriptiveStatistics";
            /// <summary>
            /// Unlike most Index links, which are NoParameterPageLink, this one is an
            /// EntityIdPageLink.
            /// </summary>
            public static readonly EntityIdPageLink Index = new EntityIdPageLink("Default.aspx", RootUrl);
        }

        public static class Documents
        { 
            /// <summary>
            /// This group declares no RootUrl. Both links use parameterless constructors, so their
            /// paths come from their own link types.
            /// </summary>
            public static readonly FileDownloaderPageLink FileDownloader = new FileDownloaderPageLink();
            
            public static readonly BinaryDocumentPageLink Download = new BinaryDocumentPageLink();
        }

        public static class Encounters
        {
            internal const string RootUrl = "~/Encounters";
            /// <summary>
            /// ExportToPdf uses the plain EntityIdPageLink, while Update uses the auto-project
            /// variant. The two therefore take different arguments even when they point at the same
            /// entity.
            /// </summary>
            public static readonly EntityIdPageLink ExportToPdf = new EntityIdPageLink("ExportToPdf.aspx", RootUrl);
            /// <summary>
            /// New is built as a SubjectIdProjectIdIntervalIdPageLink and passes ".New".
            /// </summary>
            public static readonly SubjectIdProjectIdIntervalIdPageLink New = new SubjectIdProjectIdIntervalIdPageLink("Update.aspx", RootUrl, ".New");
            public static readonly EntityIdAutoProjectIdPageLink Update = new EntityIdAutoProjectIdPageLink("Update.aspx", RootUrl);
        }

        public static class Errors
        {
            /// <summary>
            /// Public, unlike every other RootUrl here, so code outside this assembly can read the
            /// error folder path.
            /// </summary>
            public const string RootUrl = "~/Errors";
            public static readonly NoParameterPageLink GeneralConfigurationError = new NoParameterPageLink("GeneralConfigurationError.aspx", RootUrl);
        }

        public static class Files
        {
            internal const string RootUrl = "~/Files";
            public static readonly WorkspaceIdPageLink New = new WorkspaceIdPageLink("Update.aspx", RootUrl, ".New");
            public static readonly EntityIdPageLink Update = new EntityIdPageLink("Update.aspx", RootUrl);
        }

        public static class Filters
        {
            internal const string RootUrl = "~/Filters";
            /// <summary>
            /// New is the only link built as an OutputIntervalGroupIdPageLink.
            /// </summary>
            public static readonly OutputIntervalGroupIdPageLink New = new OutputIntervalGroupIdPageLink("Update.aspx", RootUrl, ".New");
            public static readonly EntityIdAutoProjectIdPageLink Update = new EntityIdAutoProjectIdPageLink("Update.aspx", RootUrl);
        }

        public static class FindUsages
        {
            internal const string RootUrl = "~/FindUsages";
            /// <summary>
            /// FindUsagesPageLink is used only here.
            /// </summary>
            public static readonly FindUsagesPageLink Index = new FindUsagesPageLink("Default.aspx", RootUrl);
        }

        public static class Home
        {
            internal const string RootUrl = "~/Home";
            /// <summary>
            /// These three pages are all NoParameterPageLink instances under the same folder.
            /// </summary>
            public static readonly NoParameterPageLink About = new NoParameterPageLink("About.aspx", RootUrl);
            public static readonly NoParameterPageLink FirstTime = new NoParameterPageLink("FirstTime.aspx", RootUrl);
            public static readonly NoParameterPageLink Index = new NoParameterPageLink("Default.aspx", RootUrl);
        }

        public static class Intervals
        {
            internal const string RootUrl = "~/Intervals";
            /// <summary>
            /// New and Update share Update.aspx. New is a ProjectIdAutoPageLink with ".New", and
            /// Update an EntityIdAutoProjectIdPageLink.
            /// </summary>
            public static readonly ProjectIdAutoPageLink New = new ProjectIdAutoPageLink("Update.aspx", RootUrl, ".New");
            public static readonly EntityIdAutoProjectIdPageLink Update = new EntityIdAutoProjectIdPageLink("Update.aspx", RootUrl);
        }

        public static class MedicationClasses
        {
            internal const string RootUrl = "~/MedicationClasses";
            public static readonly NoParameterPageLink Index = new NoParameterPageLink("Default.aspx", RootUrl);
            public static readonly NoParameterPageLink New = new NoParameterPageLink("Update.aspx", RootUrl, ".New");
            /// <summary>
            /// SelectDialog points at its own file but passes the same ".New" third argument as
            /// New.
            /// </summary>
            public static readonly NoParameterPageLink SelectDialog = new NoParameterPageLink("SelectDialog.aspx", RootUrl, ".New");
            public static readonly EntityIdPageLink Update = new EntityIdPageLink("Update.aspx", RootUrl);
        }

        public static class MedicationGroups
        {
            internal const string RootUrl = "~/MedicationGroups";
            /// <summary>
            /// New takes the auto-project link type, while Update uses the plain EntityIdPageLink.
            /// </summary>
            public static readonly ProjectIdAutoPageLink New = new ProjectIdAutoPageLink("Update.aspx", RootUrl, ".New");
            public static readonly NoParameterPageLink SelectMedicationDialog = new NoParameterPageLink("SelectMedicationDialog.aspx", RootUrl);
            public static readonly EntityIdPageLink Update = new EntityIdPageLink("Update.aspx", RootUrl);
        }

        public static class Medications
        {
            internal const string RootUrl = "~/Medications";
            /// <summary>
            /// Assign is the only link in this group built as a ProjectIdAutoPageLink. Import,
            /// Index and New are parameterless.
            /// </summary>
            public static readonly ProjectIdAutoPageLink  Assign = new ProjectIdAutoPageLink("Assign.aspx", RootUrl);
            public static readonly NoParameterPageLink  Import = new NoParameterPageLink("Import.aspx", RootUrl);
            public static readonly NoParameterPageLink Index = new NoParameterPageLink("Default.aspx", RootUrl);
            public static readonly NoParameterPageLink New = new NoParameterPageLink("Update.aspx", RootUrl, ".New");
            public static readonly EntityIdPageLink Update = new EntityIdPageLink("Update.aspx", RootUrl);
        }

        public static class OutputIntervalGroups
        {
            internal const string RootUrl = "~/OutputIntervalGroups";
            /// <summary>
            /// This is the same New/Update pairing as Intervals, over the output interval group
            /// folder.
            /// </summary>
            public static readonly ProjectIdAutoPageLink New = new ProjectIdAutoPageLink("Update.aspx", RootUrl, ".New");
            public static readonly EntityIdAutoProjectIdPageLink Update = new EntityIdAutoProjectIdPageLink("Update.aspx", RootUrl);
        }

        public static class OutputIntervals
        {
            internal const string RootUrl = "~/OutputIntervals";
            /// <summary>
            /// This is the group's only link: an update dialog built as an
            /// EntityIdAutoProjectIdPageLink with no third argument.
            /// </summary>
            public static readonly EntityIdAutoProjectIdPageLink UpdateDialog = new EntityIdAutoProjectIdPageLink("UpdateDialog.aspx", RootUrl);
        }

        public static class PickListElements
        {
            internal const string RootUrl = "~/PickListElements";
            public static readonly NoParameterPageLink Index = new NoParameterPageLink("Default.aspx", RootUrl);
            /// <summary>
            /// New passes ".New" as a NoParameterPageLink, while Update uses EntityIdPageLink on
            /// the same file.
            /// </summary>
            public static readonly NoParameterPageLink New = new NoParameterPageLink("Update.aspx", RootUrl, ".New");
            public static readonly EntityIdPageLink Update = new EntityIdPageLink("Update.aspx", RootUrl);
        }

        public static class Projects
        {
            internal const string RootUrl = "~/Projects";
            /// <summary>
            /// Export uses a parameterless ExportProjectPageLink, so its path comes from that type
            /// rather than RootUrl.
            /// </summary>
            public static readonly ExportProjectPageLink Export = new ExportProjectPageLink();
            public static readonly NoParameterPageLink Index = new NoParameterPageLink("Default.aspx", RootUrl);
            public static readonly ProjectIdAutoPageLink ManageData = new ProjectIdAutoPageLink("ManageData.aspx", RootUrl);
            public static readonly NoParameterPageLink New = new NoParameterPageLink("Update.aspx", RootUrl, ".New");
            /// <summary>
            /// Overview is the only link of type ProjectOverviewPageLink.
            /// </summary>
            public static readonly ProjectOverviewPageLink Overview = new ProjectOverviewPageLink("Overview.aspx", RootUrl);
            public static readonly ProjectIdAutoPageLink SelectMedications = new ProjectIdAutoPageLink("SelectMedications.aspx", RootUrl);
            public static readonly EntityIdAutoProjectIdPageLink SubjectMaintenance = new EntityIdAutoProjectIdPageLink("SubjectMaintenance.aspx", RootUrl);
            /// <summary>
            /// Update and UserRoleAssignment pass ".Update" as the third argument. Most Update
            /// links in the other groups pass nothing there.
            /// </summary>
            public static readonly EntityIdPageLink Update = new EntityIdPageLink("Update.aspx", RootUrl, ".Update");
            public static readonly ProjectIdAutoPageLink UpdateExpression = new ProjectIdAutoPageLink("UpdateExpression.aspx", RootUrl);
            public static readonly EntityIdAutoProjectIdPageLink UserRoleAssignment = new EntityIdAutoProjectIdPageLink("UserRoleAssignment.aspx", RootUrl, ".Update");                               
        }

        public static class Randomizations
        {
            internal const string RootUrl = "~/Randomizations";
            /// <summary>
            /// Configure is built as a ProjectIdAutoPageLink with no third argument.
            /// </summary>
            public static readonly ProjectIdAutoPageLink Configure = new ProjectIdAutoPageLink("Configure.aspx", RootUrl);
        }

        public static class RecodedVariables
        {
            internal const string RootUrl = "~/RecodedVariables";
            /// <summary>
            /// NewDialog and UpdateDialog share UpdateDialog.aspx. NewDialog is a
            /// VariableIdPageLink and passes no ".New", unlike the dialog pairs in other groups.
            /// </summary>
            public static readonly VariableIdPageLink NewDialog = new VariableIdPageLink("UpdateDialog.aspx", RootUrl);            
            public static readonly EntityIdPageLink UpdateDialog = new EntityIdPageLink("UpdateDialog.aspx", RootUrl);
        }

        public static class Reports
        { 
            internal const string RootUrl = "~/Reports";
            /// <summary>
            /// Binary and Export use parameterless constructors. Export is a separate instance of
            /// the same type as Projects.Export.
            /// </summary>
            public static readonly ReportBinaryPageLink Binary = new ReportBinaryPageLink();
            public static readonly ExportProjectPageLink Export = new ExportProjectPageLink();
            public static readonly NoParameterPageLink Index = new NoParameterPageLink("Default.aspx", RootUrl);                         
            /// <summary>
            /// A caller picks StandardReport, SubjectReport or WorkspaceReport on this link to set
            /// the report type and its parameters.
            /// </summary>
            public static readonly ViewReportPageLink View = new ViewReportPageLink("View.aspx", RootUrl);
        }

        public static class Sessions
        { 
            internal const string RootUrl = "~/Sessions";
            /// <summary>
            /// Sessions has a single parameterless Index link.
            /// </summary>
            public static readonly NoParameterPageLink Index = new NoParameterPageLink("Default.aspx", RootUrl);
        }

        public static class Sites
        { 
            internal const string RootUrl = "~/Sites";
            /// <summary>
            /// This is the same parameterless New and entity-id Update pairing as Customers, under
            /// the Sites folder.
            /// </summary>
            public static readonly NoParameterPageLink New = new NoParameterPageLink("Update.aspx", RootUrl, ".New");
            public static readonly EntityIdPageLink Update = new EntityIdPageLink("Update.aspx", RootUrl);
        }

        public static class SubjectHome
        {
            internal const string RootUrl = "~/SubjectHome";
            /// <summary>
            /// AccountSettings uses the same link type and file name as Subjects.AccountSettings
            /// but resolves under this folder's RootUrl.
            /// </summary>
            public static readonly EntityIdAutoProjectIdPageLink AccountSettings = new EntityIdAutoProjectIdPageLink("AccountSettings.aspx", RootUrl);
            /// <summary>
            /// This link shares its type and file name with Account.ChangePassword but lives under
            /// ~/SubjectHome.
            /// </summary>
            public static readonly ChangePasswordPageLink ChangePassword = new ChangePasswordPageLink("ChangePassword.aspx", RootUrl);
            /// <summary>
            /// Index, VariableGroupUpdate and ViewReport share the SubjectHomePageLink type but
            /// target three files.
            /// </summary>
            public static readonly SubjectHomePageLink Index = new SubjectHomePageLink("Default.aspx", RootUrl);
            public static readonly NoParameterPageLink SelectProject = new NoParameterPageLink("SelectProject.aspx", RootUrl);
            public static readonly SubjectHomePageLink VariableGroupUpdate = new SubjectHomePageLink("VariableGroupUpdate.aspx", RootUrl);            
            public static readonly SubjectHomePageLink ViewReport = new SubjectHomePageLink("ViewReport.aspx", RootUrl);
        }

        public static class SubjectMedications
        {
            internal const string RootUrl = "~/SubjectMedications";
            public static readonly SubjectIdAutoProjectIdPageLink New = new SubjectIdAutoProjectIdPageLink("Update.aspx", RootUrl, ".New");            
            /// <summary>
            /// History uses HistoryAndInformationLink, the same type as Variables.History, under
            /// this folder.
            /// </summary>
            public static readonly HistoryAndInformationLink History = new HistoryAndInformationLink("History.aspx", RootUrl);
            /// <summary>
            /// Update passes ".Update" here, while New passes ".New". Both target Update.aspx.
            /// </summary>
            public static readonly EntityIdAutoProjectIdPageLink Update = new EntityIdAutoProjectIdPageLink("Update.aspx", RootUrl, ".Update");
        }

        public static class SubjectReports
        {
            internal const string RootUrl = "~/SubjectReports";
            /// <summary>
            /// New is a ProjectIdAutoPageLink and Update an EntityIdAutoProjectIdPageLink, and the
            /// two share Update.aspx.
            /// </summary>
            public static readonly ProjectIdAutoPageLink New = new ProjectIdAutoPageLink("Update.aspx", RootUrl, ".New");
            public static readonly EntityIdAutoProjectIdPageLink Update = new EntityIdAutoProjectIdPageLink("Update.aspx", RootUrl, ".Update");
        }

        public static class Subjects
        { 
            internal const string RootUrl = "~/Subjects";
            public static readonly EntityIdAutoProjectIdPageLink AccountSettings = new EntityIdAutoProjectIdPageLink("AccountSettings.aspx", RootUrl);
            /// <summary>
            /// New targets UpdateIdentity.aspx rather than Update.aspx, the same file as the
            /// UpdateIdentity link below but with ".New".
            /// </summary>
            public static readonly NoParameterPageLink New = new NoParameterPageLink("UpdateIdentity.aspx", RootUrl, ".New");
            /// <summary>
            /// Overview.aspx is reachable through three links: by entity id, by reference id, or by
            /// entity id with the auto-project link type.
            /// </summary>
            public static readonly EntityIdPageLink Overview = new EntityIdPageLink("Overview.aspx", RootUrl);
            public static readonly ReferenceIdPageLink OverviewByReferenceId = new ReferenceIdPageLink("Overview.aspx", RootUrl);
            public static readonly EntityIdAutoProjectIdPageLink OverviewWithProject = new EntityIdAutoProjectIdPageLink("Overview.aspx", RootUrl);
            /// <summary>
            /// Search is the only link of type SubjectSearchPageLink.
            /// </summary>
            public static readonly SubjectSearchPageLink Search = new SubjectSearchPageLink("Search.aspx", RootUrl);
            public static readonly EntityIdAutoProjectIdPageLink Update = new EntityIdAutoProjectIdPageLink("Update.aspx", RootUrl, ".Update");
            public static readonly EntityIdAutoProjectIdPageLink UpdateIdentity = new EntityIdAutoProjectIdPageLink("UpdateIdentity.aspx", RootUrl, ".Update");            
        }

        /// <summary>
        /// This group and the two that follow each hold only NoParameterPageLink entries.
        /// </summary>
        public static class SystemAdministration {
            internal const string RootUrl = "~/SystemAdministration";
            public static readonly NoParameterPageLink Index = new NoParameterPageLink("Default.aspx", RootUrl);
        }

        public static class SystemConfiguration {
            internal const string RootUrl = "~/SystemConfiguration";
            /// <summary>
            /// Update and Wizard are parameterless links into the configuration folder.
            /// </summary>
            public static readonly NoParameterPageLink Update = new NoParameterPageLink("Update.aspx", RootUrl);
            public static readonly NoParameterPageLink Wizard = new NoParameterPageLink("Wizard.aspx", RootUrl);
        }

        public static class SystemSetup {
            internal const string RootUrl = "~/SystemSetup";
            public static readonly NoParameterPageLink Index = new NoParameterPageLink("Default.aspx", RootUrl);
        }

        public static class Tables
        { 
            internal const string RootUrl = "~/Tables";
            /// <summary>
            /// This is the same workspace-id New and entity-id Update pairing as Charts and
            /// DataViews.
            /// </summary>
            public static readonly WorkspaceIdPageLink New = new WorkspaceIdPageLink("Update.aspx", RootUrl, ".New");
            public static readonly EntityIdPageLink Update = new EntityIdPageLink("Update.aspx", RootUrl);
        }

        public static class Tasks
        {
            internal const string RootUrl = "~/Tasks";
            /// <summary>
            /// New uses WorkspacdIdProjectIdSubjectIdTaskTypePageLink, which appears only here, and
            /// Update uses EntityIdPageLink.
            /// </summary>
            public static readonly WorkspacdIdProjectIdSubjectIdTaskTypePageLink New = new WorkspacdIdProjectIdSubjectIdTaskTypePageLink("Update.aspx", RootUrl, ".New");
            public static readonly EntityIdPageLink Update = new EntityIdPageLink("Update.aspx", RootUrl);
        }

        public static class Users
        {
            internal const string RootUrl = "~/Users";
            /// <summary>
            /// List is a CustomerIdPageLink and passes ".New" as its third argument.
            /// </summary>
            public static readonly CustomerIdPageLink List = new CustomerIdPageLink("List.aspx", RootUrl, ".New");
            /// <summary>
            /// The dialog link is a WorkspaceIdPageLink, so it is built from a workspace id.
            /// </summary>
            public static readonly WorkspaceIdPageLink SelectWorkspaceUserDialog = new WorkspaceIdPageLink("SelectWorkspaceUserDialog.aspx", RootUrl);
        }        

        public static class VariableGroups
        {
            internal const string RootUrl = "~/VariableGroups";
            /// <summary>
            /// This points at an .axd handler rather than an .aspx page.
            /// VariablePanelScriptHelper.GetUrlIncludes builds its script include URLs from this
            /// link.
            /// </summary>
            public static readonly ScriptConsolidationHandlerPageLink DataEntryUserDefinedFunctions = new ScriptConsolidationHandlerPageLink("ScriptConsolidationHandler.axd", RootUrl);
            public static readonly ExportVariableGroupPageLink Export = new ExportVariableGroupPageLink();
            /// <summary>
            /// Import is the only link of type VariableGroupCategoryProjectIdPageLink, and it
            /// passes an explicit third argument.
            /// </summary>
            public static readonly VariableGroupCategoryProjectIdPageLink Import = new VariableGroupCategoryProjectIdPageLink("Import.aspx", RootUrl, "");
            public static readonly VariableGroupCategoryPageLink New = new VariableGroupCategoryPageLink("Update.aspx", RootUrl, ".New");
            /// <summary>
            /// Sign uses SubjectIdAutoProjectIdPageLink and passes ".New".
            /// </summary>
            public static readonly SubjectIdAutoProjectIdPageLink Sign = new SubjectIdAutoProjectIdPageLink("Sign.aspx", RootUrl, ".New");
            public static readonly EntityIdPageLink Update = new EntityIdPageLink("Update.aspx", RootUrl);
        }


        public static class Variables
        { 
            internal const string RootUrl = "~/Variables";
            public static readonly NoParameterPageLink EnterChangeReasons = new NoParameterPageLink("EnterChangeReasons.aspx", RootUrl);
            /// <summary>
            /// History and Information share HistoryAndInformationLink but target different files.
            /// </summary>
            public static readonly HistoryAndInformationLink History = new HistoryAndInformationLink("History.aspx", RootUrl);
            public static readonly HistoryAndInformationLink Information = new HistoryAndInformationLink("Information.aspx", RootUrl);
            public static readonly NoParameterPageLink New = new NoParameterPageLink("Update.aspx", RootUrl, ".New");
            /// <summary>
            /// SelectUniversals is a ProjectIdAutoPageLink that passes ".New".
            /// </summary>
            public static readonly ProjectIdAutoPageLink SelectUniversals = new ProjectIdAutoPageLink("SelectUniversals.aspx", RootUrl, ".New");
            public static readonly EntityIdPageLink Update = new EntityIdPageLink("Update.aspx", RootUrl);
        }

        public static class Workbench
        {
            internal const string RootUrl = "~/Workbench";
            /// <summary>
            /// Workbench has a single parameterless Index link.
            /// </summary>
            public static readonly NoParameterPageLink Index = new NoParameterPageLink("Default.aspx", RootUrl);
        }

        public static class WorkspaceReports
        {
            internal const string RootUrl = "~/WorkspaceReports";
            /// <summary>
            /// New is a workspace-id link and Update an entity-id link, both on Update.aspx.
            /// </summary>
            public static readonly WorkspaceIdPageLink New = new WorkspaceIdPageLink("Update.aspx", RootUrl, ".New");
            public static readonly EntityIdPageLink Update = new EntityIdPageLink("Update.aspx", RootUrl);
        }
    
        public static class Workspaces
        {
            internal const string RootUrl = "~/Workspaces";
            public static readonly NoParameterPageLink New = new NoParameterPageLink("Update.aspx", RootUrl, ".New");
            public static readonly EntityIdPageLink Overview = new EntityIdPageLink("Overview.aspx", RootUrl);
            /// <summary>
            /// Update and WorkspaceUpdate are both EntityIdPageLink on Update.aspx. Only Update
            /// passes ".Update".
            /// </summary>
            public static readonly EntityIdPageLink Update = new EntityIdPageLink("Update.aspx", RootUrl, ".Update");
            public static readonly EntityIdPageLink WorkspaceUpdate = new EntityIdPageLink("Update.aspx", RootUrl);
        }
    }
}
