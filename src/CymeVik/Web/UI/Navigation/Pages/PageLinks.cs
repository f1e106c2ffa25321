/*
 * Gathers the web app's navigation targets into one static tree. Each nested static class holds an
 * area's root path constants and a set of static readonly link objects. Each link object is built
 * once from a page or action name, a root, and sometimes a suffix string such as ".New", ".Update"
 * or ".Add". Callers reach a target through the nesting, as in PageLinks.Customers.UpdateMvc, and
 * the field's declared type, such as NoParameterPageLink or EntityIdPageLink, decides which link
 * class builds that address. Nothing here is reassigned after type initialization; each nested
 * class builds its links in the order written, and the roots they read are compile-time constants,
 * so that order never matters.
 */
namespace CymeVik.Web.UI.Navigation.Pages
{
    /// <summary>
    /// Registry of every page address in the app, grouped by area. Each link pairs a page or action
    /// name with a root; roots starting "~/Areas/app/WebForms" point at Web Forms pages, "~/app"
    /// roots at MVC controllers.
    /// </summary>
    public static class PageLinks
    {
        /// <summary>
        /// Each nested class runs its own field initializers when it is first used. If any link
        /// constructor in Account throws, the runtime wraps it in a TypeInitializationException,
        /// and every later access to any Account member fails the same way, not just the one link.
        /// </summary>
        public static class Account
        {
            /// <summary>
            /// Web Forms root for the account pages; the login and logout links use the V2 root
            /// below instead.
            /// </summary>
            internal const string RootUrl = "~/Areas/app/WebForms/Account";
            /// <summary>
            /// "~/ui" is the only root in this class outside both the "~/Areas/app/WebForms" and
            /// "~/app" families.
            /// </summary>
            internal const string V2RootUrl = "~/ui";

            /// <summary>
            /// Login and logout are built on the "~/ui" root, not on the Web Forms account folder.
            /// </summary>
            public static readonly NoParameterPageLink Login = new NoParameterPageLink("login", Account.V2RootUrl);
            public static readonly NoParameterPageLink Logout = new NoParameterPageLink("logout", Account.V2RootUrl);
            /// <summary>
            /// The same ChangePasswordPageLink type and page name are reused by
            /// SubjectHome.ChangePassword with that area's root, so "ChangePassword.aspx" resolves
            /// under two different folders.
            /// </summary>
            public static readonly ChangePasswordPageLink ChangePassword = new ChangePasswordPageLink("ChangePassword.aspx", Account.RootUrl);
            /// <summary>
            /// MyAccount opens the same Settings.aspx as New and Update below, but it is a
            /// MyAccountPageLink rather than a CustomerIdPageLink, so a different link class builds
            /// its address.
            /// </summary>
            public static readonly MyAccountPageLink MyAccount = new MyAccountPageLink("Settings.aspx", Account.RootUrl);
            /// <summary>
            /// New and Update open the same Settings.aspx; only the ".New" suffix argument tells
            /// them apart.
            /// </summary>
            public static readonly CustomerIdPageLink New = new CustomerIdPageLink("Settings.aspx", Account.RootUrl, ".New");
            public static readonly CustomerIdPageLink Update = new CustomerIdPageLink("Settings.aspx", Account.RootUrl);
            /// <summary>
            /// Built from a controller and an action name rather than from a root URL.
            /// </summary>
            public static readonly MvcCustomerIdUserIdPageLink MvcUpdate = new MvcCustomerIdUserIdPageLink("Account", "Update");
        }

        public static class Browser
        {
            internal const string RootUrl = "~/Areas/app/WebForms/Browser";

            /// <summary>
            /// The four Browser links are all parameterless pages built from just a page name and
            /// this one Web Forms root, with no suffix.
            /// </summary>
            public static readonly NoParameterPageLink MultipleBrowserWindowDetection = new NoParameterPageLink("MultipleBrowserWindowDetection.aspx", Browser.RootUrl);
            public static readonly NoParameterPageLink NoCookies = new NoParameterPageLink("NoCookies.aspx", Browser.RootUrl);
            public static readonly NoParameterPageLink NoScript = new NoParameterPageLink("NoScript.aspx", Browser.RootUrl);
            public static readonly NoParameterPageLink NotSupported = new NoParameterPageLink("NotSupported.aspx", Browser.RootUrl);
        }

        public static class CalculatedVariables
        {
            internal const string RootUrl = "~/Areas/app/WebForms/CalculatedVariables";

            /// <summary>
            /// NewDialog and UpdateDialog both open UpdateDialog.aspx. NewDialog is a
            /// ProjectIdAutoPageLink carrying ".New", while UpdateDialog is an
            /// EntityIdAutoProjectIdPageLink with no suffix.
            /// </summary>
            public static readonly ProjectIdAutoPageLink NewDialog = new ProjectIdAutoPageLink("UpdateDialog.aspx", CalculatedVariables.RootUrl, ".New");
            public static readonly EntityIdAutoProjectIdPageLink UpdateDialog = new EntityIdAutoProjectIdPageLink("UpdateDialog.aspx", CalculatedVariables.RootUrl);
        }

        public static class Charts
        {
            internal const string RootUrl = "~/Areas/app/WebForms/Charts";

            /// <summary>
            /// New is a WorkspaceIdPageLink with ".New" and Update an EntityIdPageLink with no
            /// suffix, both on Update.aspx. DataViews, Files, Tables and WorkspaceReports repeat
            /// this exact pairing.
            /// </summary>
            public static readonly WorkspaceIdPageLink New = new WorkspaceIdPageLink("Update.aspx", Charts.RootUrl, ".New");
            public static readonly EntityIdPageLink Update = new EntityIdPageLink("Update.aspx", Charts.RootUrl);
        }

        public static class Customers
        {
            /// <summary>
            /// Customers have both an MVC root and a Web Forms root; links whose names end in Mvc,
            /// plus List and Delete, resolve against the MVC one.
            /// </summary>
            internal const string MvcRootUrl = "~/app/Customer";
            internal const string RootUrl = "~/Areas/app/WebForms/Customers";

            /// <summary>
            /// Delete and List have no .aspx extension because they are MVC actions.
            /// </summary>
            public static readonly EntityIdPageLink Delete = new EntityIdPageLink("Delete", Customers.MvcRootUrl);
            public static readonly NoParameterPageLink List = new NoParameterPageLink("List", Customers.MvcRootUrl);
            /// <summary>
            /// New and NewMvc both carry ".New" and differ only in root and in the ".aspx"
            /// extension. Update and UpdateMvc below follow the same split without a suffix, so
            /// each customer edit target exists once per technology.
            /// </summary>
            public static readonly NoParameterPageLink New = new NoParameterPageLink("Update.aspx", Customers.RootUrl, ".New");
            public static readonly NoParameterPageLink NewMvc = new NoParameterPageLink("Update", Customers.MvcRootUrl, ".New");
            public static readonly EntityIdPageLink Update = new EntityIdPageLink("Update.aspx", Customers.RootUrl);
            public static readonly EntityIdPageLink UpdateMvc = new EntityIdPageLink("Update", Customers.MvcRootUrl);
        }

        public static class DataSets
        {
            internal const string RootUrl = "~/Areas/app/WebForms/DataSets";

            public static readonly NoParameterPageLink Index = new NoParameterPageLink("Default.aspx", DataSets.RootUrl);
            /// <summary>
            /// This New is a WorkspaceIdProjectIdPageLink, unlike the WorkspaceIdPageLink New links
            /// of Charts or DataViews, while Update needs an EntityIdAutoProjectIdPageLink. The
            /// three DataSets links therefore use three different link types.
            /// </summary>
            public static readonly WorkspaceIdProjectIdPageLink New = new WorkspaceIdProjectIdPageLink("Update.aspx", DataSets.RootUrl, ".New");
            public static readonly EntityIdAutoProjectIdPageLink Update = new EntityIdAutoProjectIdPageLink("Update.aspx", DataSets.RootUrl);
        }

        public static class DataViews
        {
            internal const string RootUrl = "~/Areas/app/WebForms/DataViews";

            public static readonly WorkspaceIdPageLink New = new WorkspaceIdPageLink("Update.aspx", DataViews.RootUrl, ".New");
            public static readonly EntityIdPageLink Update = new EntityIdPageLink("Update.aspx", DataViews.RootUrl);
        }

        public static class DescriptiveStatistics
        {
            internal const string RootUrl = "~/Areas/app/WebForms/DescriptiveStatistics";

            /// <summary>
            /// This Index is an EntityIdPageLink, while most Index links in this class are
            /// NoParameterPageLink.
            /// </summary>
            public static readonly EntityIdPageLink Index = new EntityIdPageLink("Default.aspx", DescriptiveStatistics.RootUrl);
        }

        public static class Documents
        {
            /// <summary>
            /// These two links are built with no arguments, so they get no page name or root from
            /// this registry.
            /// </summary>
            public static readonly BinaryDocumentPageLink Download = new BinaryDocumentPageLink();
            public static readonly FileDownloaderPageLink FileDownloader = new FileDownloaderPageLink();
        }

        public static class Encounters
        {
            internal const string RootUrl = "~/Areas/app/WebForms/Encounters";

            /// <summary>
            /// This is the only link in the class built as a SubjectIdProjectIdIntervalIdPageLink;
            /// Update is the usual EntityIdAutoProjectIdPageLink on the same Update.aspx.
            /// </summary>
            public static readonly SubjectIdProjectIdIntervalIdPageLink New = new SubjectIdProjectIdIntervalIdPageLink("Update.aspx", Encounters.RootUrl, ".New");
            public static readonly EntityIdAutoProjectIdPageLink Update = new EntityIdAutoProjectIdPageLink("Update.aspx", Encounters.RootUrl);
        }

        /// <summary>
        /// Errors.RootUrl is a public const, so C# copies its value into the compiled code of every
        /// other assembly that reads it. Changing the path here takes effect there only after those
        /// assemblies are rebuilt.
        /// </summary>
        public static class Errors
        {
            /// <summary>
            /// Public, unlike the other roots, so code outside this assembly can build error page
            /// addresses.
            /// </summary>
            public const string RootUrl = "~/Areas/app/WebForms/Errors";

            public static readonly NoParameterPageLink GeneralConfigurationError = new NoParameterPageLink("GeneralConfigurationError.aspx", Errors.RootUrl);
        }

        public static class Files
        {
            internal const string RootUrl = "~/Areas/app/WebForms/Files";

            public static readonly WorkspaceIdPageLink New = new WorkspaceIdPageLink("Update.aspx", Files.RootUrl, ".New");
            public static readonly EntityIdPageLink Update = new EntityIdPageLink("Update.aspx", Files.RootUrl);
        }

        public static class Filters
        {
            internal const string RootUrl = "~/Areas/app/WebForms/Filters";

            /// <summary>
            /// New is an OutputIntervalGroupIdPageLink, the only one in this class. Update uses
            /// EntityIdAutoProjectIdPageLink, matching OutputIntervalGroups.Update.
            /// </summary>
            public static readonly OutputIntervalGroupIdPageLink New = new OutputIntervalGroupIdPageLink("Update.aspx", Filters.RootUrl, ".New");
            public static readonly EntityIdAutoProjectIdPageLink Update = new EntityIdAutoProjectIdPageLink("Update.aspx", Filters.RootUrl);
        }

        public static class FindUsages
        {
            internal const string RootUrl = "~/Areas/app/WebForms/FindUsages";

            /// <summary>
            /// Index is a FindUsagesPageLink, the only use of that type here, even though it points
            /// at the usual Default.aspx.
            /// </summary>
            public static readonly FindUsagesPageLink Index = new FindUsagesPageLink("Default.aspx", FindUsages.RootUrl);
        }

        public static class Forms
        {
            internal const string RootUrl = "~/Areas/app/WebForms/Forms";

            /// <summary>
            /// Print is the only ProjectIdPageLink in this class; other project-scoped links such
            /// as Medications.Assign use ProjectIdAutoPageLink. PrintForm is a separate page in the
            /// same folder with its own link type.
            /// </summary>
            public static readonly ProjectIdPageLink Print = new ProjectIdPageLink("Print.aspx", Forms.RootUrl);
            public static readonly FormPrinterPageLink PrintForm = new FormPrinterPageLink("PrintForm.aspx", Forms.RootUrl);
        }

        public static class Home
        {
            internal const string RootUrl = "~/Areas/app/WebForms/Home";
            internal const string MvcRootUrl = "~/app/Home";

            public static readonly NoParameterPageLink About = new NoParameterPageLink("About.aspx", Home.RootUrl);
            public static readonly NoParameterPageLink Index = new NoParameterPageLink("Default.aspx", Home.RootUrl);
            /// <summary>
            /// ProjectDashboard is the only Home link on MvcRootUrl, so it names an action with no
            /// extension, while About and Index are Web Forms pages.
            /// </summary>
            public static readonly NoParameterPageLink ProjectDashboard = new NoParameterPageLink("ProjectDashboard", Home.MvcRootUrl);
        }

        public static class Intervals
        {
            internal const string RootUrl = "~/Areas/app/WebForms/Intervals";

            /// <summary>
            /// New as a ProjectIdAutoPageLink with ".New", plus Update as an
            /// EntityIdAutoProjectIdPageLink on Update.aspx, is the same pairing
            /// OutputIntervalGroups uses.
            /// </summary>
            public static readonly ProjectIdAutoPageLink New = new ProjectIdAutoPageLink("Update.aspx", Intervals.RootUrl, ".New");
            public static readonly EntityIdAutoProjectIdPageLink Update = new EntityIdAutoProjectIdPageLink("Update.aspx", Intervals.RootUrl);
        }

        public static class MedicationClasses
        {
            internal const string RootUrl = "~/Areas/app/WebForms/MedicationClasses";

            public static readonly NoParameterPageLink Index = new NoParameterPageLink("Default.aspx", MedicationClasses.RootUrl);
            public static readonly NoParameterPageLink New = new NoParameterPageLink("Update.aspx", MedicationClasses.RootUrl, ".New");
            /// <summary>
            /// Passes ".New" even though the page is a select dialog, so it shares that suffix with
            /// the New link.
            /// </summary>
            public static readonly NoParameterPageLink SelectDialog = new NoParameterPageLink("SelectDialog.aspx", MedicationClasses.RootUrl, ".New");
            public static readonly EntityIdPageLink Update = new EntityIdPageLink("Update.aspx", MedicationClasses.RootUrl);
        }

        public static class MedicationGroups
        {
            internal const string RootUrl = "~/Areas/app/WebForms/MedicationGroups";

            public static readonly ProjectIdAutoPageLink New = new ProjectIdAutoPageLink("Update.aspx", MedicationGroups.RootUrl, ".New");
            /// <summary>
            /// SelectMedicationDialog passes no suffix, unlike MedicationClasses.SelectDialog,
            /// which passes ".New".
            /// </summary>
            public static readonly NoParameterPageLink SelectMedicationDialog = new NoParameterPageLink("SelectMedicationDialog.aspx", MedicationGroups.RootUrl);
            /// <summary>
            /// Update here is a plain EntityIdPageLink, while New in the same class is a
            /// ProjectIdAutoPageLink, so the two Update.aspx links use different link types.
            /// </summary>
            public static readonly EntityIdPageLink Update = new EntityIdPageLink("Update.aspx", MedicationGroups.RootUrl);
        }

        public static class Medications
        {
            internal const string RootUrl = "~/Areas/app/WebForms/Medications";

            /// <summary>
            /// Assign is the only Medications link built on a project link type; Import, Index and
            /// New are parameterless, and Update takes an entity id.
            /// </summary>
            public static readonly ProjectIdAutoPageLink Assign = new ProjectIdAutoPageLink("Assign.aspx", Medications.RootUrl);
            public static readonly NoParameterPageLink Import = new NoParameterPageLink("Import.aspx", Medications.RootUrl);
            public static readonly NoParameterPageLink Index = new NoParameterPageLink("Default.aspx", Medications.RootUrl);
            public static readonly NoParameterPageLink New = new NoParameterPageLink("Update.aspx", Medications.RootUrl, ".New");
            public static readonly EntityIdPageLink Update = new EntityIdPageLink("Update.aspx", Medications.RootUrl);
        }

        public static class OutputIntervalGroups
        {
            internal const string RootUrl = "~/Areas/app/WebForms/OutputIntervalGroups";

            public static readonly ProjectIdAutoPageLink New = new ProjectIdAutoPageLink("Update.aspx", OutputIntervalGroups.RootUrl, ".New");
            public static readonly EntityIdAutoProjectIdPageLink Update = new EntityIdAutoProjectIdPageLink("Update.aspx", OutputIntervalGroups.RootUrl);
        }

        public static class OutputIntervals
        {
            internal const string RootUrl = "~/Areas/app/WebForms/OutputIntervals";

            /// <summary>
            /// OutputIntervals has only this dialog link, built the same way as the Update links of
            /// Intervals and OutputIntervalGroups.
            /// </summary>
            public static readonly EntityIdAutoProjectIdPageLink UpdateDialog = new EntityIdAutoProjectIdPageLink("UpdateDialog.aspx", OutputIntervals.RootUrl);
        }

        public static class PickListElements
        {
            internal const string RootUrl = "~/Areas/app/WebForms/PickListElements";

            public static readonly NoParameterPageLink Index = new NoParameterPageLink("Default.aspx", PickListElements.RootUrl);
            public static readonly NoParameterPageLink New = new NoParameterPageLink("Update.aspx", PickListElements.RootUrl, ".New");
            public static readonly EntityIdPageLink Update = new EntityIdPageLink("Update.aspx", PickListElements.RootUrl);
        }

        public static class EmailTemplates
        {
            internal const string MvcRootUrl = "~/app/EmailTemplate";

            /// <summary>
            /// New and Update are both the Update action of the EmailTemplate controller, told
            /// apart only by ".New". MvcRootUrl is not passed to either link.
            /// </summary>
            public static readonly EmailTemplatePageLink New = new EmailTemplatePageLink("EmailTemplate", "Update", ".New");
            /// <summary>
            /// Update passes no suffix; otherwise its arguments match New, so both produce the same
            /// controller and action pair.
            /// </summary>
            public static readonly EmailTemplatePageLink Update = new EmailTemplatePageLink("EmailTemplate", "Update");
        }

        public static class Projects
        {
            internal const string RootUrl = "~/Areas/app/WebForms/Projects";

            /// <summary>
            /// Projects and Reports both use ExportProjectPageLink, each with its own root, so the
            /// two exports resolve to different folders.
            /// </summary>
            public static readonly ExportProjectPageLink Export = new ExportProjectPageLink(Projects.RootUrl);
            /// <summary>
            /// Export is built from the root alone, while ImportData, ManageData, SelectMedications
            /// and UpdateExpression are all ProjectIdAutoPageLink pages named explicitly in this
            /// folder.
            /// </summary>
            public static readonly ProjectIdAutoPageLink ImportData = new ProjectIdAutoPageLink("ImportData.aspx", Projects.RootUrl);
            public static readonly NoParameterPageLink Index = new NoParameterPageLink("Default.aspx", Projects.RootUrl);
            public static readonly ProjectIdAutoPageLink ManageData = new ProjectIdAutoPageLink("ManageData.aspx", Projects.RootUrl);
            public static readonly NoParameterPageLink New = new NoParameterPageLink("Update.aspx", Projects.RootUrl, ".New");
            /// <summary>
            /// Overview is the only ProjectOverviewPageLink in this class.
            /// </summary>
            public static readonly ProjectOverviewPageLink Overview = new ProjectOverviewPageLink("Overview.aspx", Projects.RootUrl);
            public static readonly ProjectIdAutoPageLink SelectMedications = new ProjectIdAutoPageLink("SelectMedications.aspx", Projects.RootUrl);
            /// <summary>
            /// SubjectMaintenance sits in the Projects folder but uses the same
            /// EntityIdAutoProjectIdPageLink type as the subject Update links.
            /// </summary>
            public static readonly EntityIdAutoProjectIdPageLink SubjectMaintenance = new EntityIdAutoProjectIdPageLink("SubjectMaintenance.aspx", Projects.RootUrl);
            /// <summary>
            /// Update and UserRoleAssignment pass ".Update" explicitly, where most Update links
            /// pass no suffix.
            /// </summary>
            public static readonly EntityIdPageLink Update = new EntityIdPageLink("Update.aspx", Projects.RootUrl, ".Update");
            public static readonly ProjectIdAutoPageLink UpdateExpression = new ProjectIdAutoPageLink("UpdateExpression.aspx", Projects.RootUrl);
            public static readonly EntityIdAutoProjectIdPageLink UserRoleAssignment = new EntityIdAutoProjectIdPageLink("UserRoleAssignment.aspx", Projects.RootUrl, ".Update");
        }

        public static class Randomizations
        {
            internal const string RootUrl = "~/Areas/app/WebForms/Randomizations";

            /// <summary>
            /// Configure is the only Randomizations link and is project-scoped through
            /// ProjectIdAutoPageLink.
            /// </summary>
            public static readonly ProjectIdAutoPageLink Configure = new ProjectIdAutoPageLink("Configure.aspx", Randomizations.RootUrl);
        }

        public static class RecodedVariables
        {
            internal const string RootUrl = "~/Areas/app/WebForms/RecodedVariables";

            /// <summary>
            /// NewDialog and UpdateDialog open the same UpdateDialog.aspx. NewDialog takes a
            /// variable id and passes no ".New" suffix, unlike the other New links.
            /// </summary>
            public static readonly VariableIdPageLink NewDialog = new VariableIdPageLink("UpdateDialog.aspx", RecodedVariables.RootUrl);
            public static readonly EntityIdPageLink UpdateDialog = new EntityIdPageLink("UpdateDialog.aspx", RecodedVariables.RootUrl);
        }

        public static class Reports
        {
            internal const string RootUrl = "~/Areas/app/WebForms/Reports";

            /// <summary>
            /// Binary and Export are built from the root alone, so only Index and View name their
            /// page in this class.
            /// </summary>
            public static readonly ReportBinaryPageLink Binary = new ReportBinaryPageLink(Reports.RootUrl);
            public static readonly ExportProjectPageLink Export = new ExportProjectPageLink(Reports.RootUrl);
            public static readonly NoParameterPageLink Index = new NoParameterPageLink("Default.aspx", Reports.RootUrl);
            public static readonly ViewReportPageLink View = new ViewReportPageLink("View.aspx", Reports.RootUrl);
        }

        public static class Rewards
        {
            /// <summary>
            /// The folder is RewardTransactions even though the nested class is named Rewards.
            /// </summary>
            internal const string RootUrl = "~/Areas/app/WebForms/RewardTransactions";

            /// <summary>
            /// Like the other export links, Export receives only the root, here the
            /// RewardTransactions folder.
            /// </summary>
            public static readonly ExportRewardTransactionsPageLink Export = new ExportRewardTransactionsPageLink(Rewards.RootUrl);
        }

        public static class Sessions
        {
            internal const string RootUrl = "~/Areas/app/WebForms/Sessions";

            /// <summary>
            /// Index is the only Sessions link and takes no parameters.
            /// </summary>
            public static readonly NoParameterPageLink Index = new NoParameterPageLink("Default.aspx", Sessions.RootUrl);
        }

        public static class Sites
        {
            internal const string RootUrl = "~/Areas/app/WebForms/Sites";

            /// <summary>
            /// New and Update share Update.aspx; only New carries ".New", and only Update is an
            /// entity id link.
            /// </summary>
            public static readonly NoParameterPageLink New = new NoParameterPageLink("Update.aspx", Sites.RootUrl, ".New");
            public static readonly EntityIdPageLink Update = new EntityIdPageLink("Update.aspx", Sites.RootUrl);
        }

        public static class SubjectHome
        {
            internal const string RootUrl = "~/Areas/app/WebForms/SubjectHome";

            /// <summary>
            /// Same page name and link type as Subjects.AccountSettings, but the SubjectHome root
            /// makes it a separate page.
            /// </summary>
            public static readonly EntityIdAutoProjectIdPageLink AccountSettings = new EntityIdAutoProjectIdPageLink("AccountSettings.aspx", SubjectHome.RootUrl);
            public static readonly ChangePasswordPageLink ChangePassword = new ChangePasswordPageLink("ChangePassword.aspx", SubjectHome.RootUrl);
            /// <summary>
            /// Index, MvcVariableGroupUpdate, VariableGroupUpdate and ViewReport all use
            /// SubjectHomePageLink, so these four are built the same way and differ only by page
            /// name.
            /// </summary>
            public static readonly SubjectHomePageLink Index = new SubjectHomePageLink("Default.aspx", SubjectHome.RootUrl);
            public static readonly NoParameterPageLink SelectProject = new NoParameterPageLink("SelectProject.aspx", SubjectHome.RootUrl);
            /// <summary>
            /// Both the MVC-named and the plain variable group update are .aspx pages under the
            /// SubjectHome Web Forms root.
            /// </summary>
            public static readonly SubjectHomePageLink MvcVariableGroupUpdate = new SubjectHomePageLink("MvcVariableGroupUpdate.aspx", SubjectHome.RootUrl);
            public static readonly SubjectHomePageLink VariableGroupUpdate = new SubjectHomePageLink("VariableGroupUpdate.aspx", SubjectHome.RootUrl);
            public static readonly SubjectHomePageLink ViewReport = new SubjectHomePageLink("ViewReport.aspx", SubjectHome.RootUrl);
        }

        public static class SubjectMedications
        {
            internal const string RootUrl = "~/Areas/app/WebForms/SubjectMedications";

            /// <summary>
            /// Export receives only the SubjectMedications root, matching the other export link
            /// types.
            /// </summary>
            public static readonly ExportSubjectMedicationPageLink Export = new ExportSubjectMedicationPageLink(SubjectMedications.RootUrl);
        }

        public static class Subjects
        {
            internal const string RootUrl = "~/Areas/app/WebForms/Subjects";
            internal const string MvcRootUrl = "~/app/Subject";

            /// <summary>
            /// Export is built from the root alone, like the other export links.
            /// </summary>
            public static readonly ExportSubjectDataPageLink Export = new ExportSubjectDataPageLink(Subjects.RootUrl);
            /// <summary>
            /// Adding a subject goes to the MVC UpdateIdentity action with ".Add", while editing
            /// stays on Web Forms Update.aspx.
            /// </summary>
            public static readonly NoParameterPageLink New = new NoParameterPageLink("UpdateIdentity", Subjects.MvcRootUrl, ".Add");
            public static readonly EntityIdAutoProjectIdPageLink AccountSettings = new EntityIdAutoProjectIdPageLink("AccountSettings.aspx", Subjects.RootUrl);
            /// <summary>
            /// Overview and OverviewWithProject open the same Overview.aspx. The first is an
            /// EntityIdPageLink, the second an EntityIdAutoProjectIdPageLink, so callers pick the
            /// field that matches the parameters they have.
            /// </summary>
            public static readonly EntityIdPageLink Overview = new EntityIdPageLink("Overview.aspx", Subjects.RootUrl);
            public static readonly EntityIdAutoProjectIdPageLink OverviewWithProject = new EntityIdAutoProjectIdPageLink("Overview.aspx", Subjects.RootUrl);
            public static readonly SubjectSearchPageLink Search = new SubjectSearchPageLink("Search.aspx", Subjects.RootUrl);
            public static readonly EntityIdAutoProjectIdPageLink Update = new EntityIdAutoProjectIdPageLink("Update.aspx", Subjects.RootUrl, ".Update");
            /// <summary>
            /// This Web Forms UpdateIdentity.aspx shares its name with the MVC action that New
            /// uses, but it sits under RootUrl and carries ".Update" rather than ".Add".
            /// </summary>
            public static readonly EntityIdAutoProjectIdPageLink UpdateIdentity = new EntityIdAutoProjectIdPageLink("UpdateIdentity.aspx", Subjects.RootUrl, ".Update");
        }

        /// <summary>
        /// Inside PageLinks, the name System means this nested class, so any framework System type
        /// needs global::System.
        /// </summary>
        public static class System
        {
            /// <summary>
            /// System has only an MVC root, so Back and RestartApplication are action names with no
            /// extension.
            /// </summary>
            internal const string RootUrl = "~/app/System";

            public static readonly NoParameterPageLink Back = new NoParameterPageLink("Back", System.RootUrl);
            public static readonly NoParameterPageLink RestartApplication = new NoParameterPageLink("RestartApplication", System.RootUrl);
        }

        public static class SystemAdministration
        {
            internal const string MvcRootUrl = "~/app/SystemAdministration";
            internal const string RootUrl = "~/Areas/app/WebForms/SystemAdministration";

            /// <summary>
            /// Index is the only SystemAdministration link on the Web Forms root; the other four
            /// are actions on MvcRootUrl.
            /// </summary>
            public static readonly NoParameterPageLink Index = new NoParameterPageLink("Default.aspx", SystemAdministration.RootUrl);
            public static readonly NoParameterPageLink NotificationLog = new NoParameterPageLink("NotificationLog", SystemAdministration.MvcRootUrl);
            public static readonly NoParameterPageLink SessionList = new NoParameterPageLink("SessionList", SystemAdministration.MvcRootUrl);
            public static readonly NoParameterPageLink Summary = new NoParameterPageLink("Summary", SystemAdministration.MvcRootUrl);
            public static readonly NoParameterPageLink SystemConfiguration = new NoParameterPageLink("SystemConfiguration", SystemAdministration.MvcRootUrl);
        }

        public static class SystemConfiguration
        {
            internal const string MvcRootUrl = "~/app/SystemConfiguration";
            internal const string RootUrl = "~/Areas/app/WebForms/SystemConfiguration";

            /// <summary>
            /// Every link from Configuration to Wizard, except Update, is an action name on
            /// MvcRootUrl, and the fields are listed alphabetically. None depends on another, so
            /// the order has no effect on initialization.
            /// </summary>
            public static readonly NoParameterPageLink Configuration = new NoParameterPageLink("Configuration", SystemConfiguration.MvcRootUrl);
            public static readonly NoParameterPageLink CreateDatabase = new NoParameterPageLink("CreateDatabase", SystemConfiguration.MvcRootUrl);
            public static readonly NoParameterPageLink DeleteDatabase = new NoParameterPageLink("DeleteDatabase", SystemConfiguration.MvcRootUrl);
            public static readonly NoParameterPageLink GetProgress = new NoParameterPageLink("GetProgress", SystemConfiguration.MvcRootUrl);
            public static readonly NoParameterPageLink GrantFilePermissions = new NoParameterPageLink("GrantFilePermissions", SystemConfiguration.MvcRootUrl);
            public static readonly NoParameterPageLink InitializeDatabase = new NoParameterPageLink("InitializeDatabase", SystemConfiguration.MvcRootUrl);
            public static readonly NoParameterPageLink PatchDatabase = new NoParameterPageLink("PatchDatabase", SystemConfiguration.MvcRootUrl);
            public static readonly NoParameterPageLink RegisterMimeTypes = new NoParameterPageLink("RegisterMimeTypes", SystemConfiguration.MvcRootUrl);
            public static readonly NoParameterPageLink RegisterMsScriptControl = new NoParameterPageLink("RegisterMsScriptControl", SystemConfiguration.MvcRootUrl);
            /// <summary>
            /// Summary shares its action name with SystemAdministration.Summary but resolves under
            /// a different controller root.
            /// </summary>
            public static readonly NoParameterPageLink Summary = new NoParameterPageLink("Summary", SystemConfiguration.MvcRootUrl);
            public static readonly NoParameterPageLink SystemTools = new NoParameterPageLink("SystemTools", SystemConfiguration.MvcRootUrl);
            public static readonly NoParameterPageLink TestSmtpServer = new NoParameterPageLink("TestSmtpServer", SystemConfiguration.MvcRootUrl);
            /// <summary>
            /// Update is the Web Forms page and UpdateMvc the MVC action; both take no parameters.
            /// </summary>
            public static readonly NoParameterPageLink Update = new NoParameterPageLink("Update.aspx", SystemConfiguration.RootUrl);
            /// <summary>
            /// UpdateConnectionString is an MVC action, even though it sits between the Web Forms
            /// Update and its MVC twin UpdateMvc.
            /// </summary>
            public static readonly NoParameterPageLink UpdateConnectionString = new NoParameterPageLink("UpdateConnectionString", SystemConfiguration.MvcRootUrl);
            public static readonly NoParameterPageLink UpdateMvc = new NoParameterPageLink("Update", SystemConfiguration.MvcRootUrl);
            public static readonly NoParameterPageLink Wizard = new NoParameterPageLink("Wizard", SystemConfiguration.MvcRootUrl);
        }

        public static class SystemSetup
        {
            internal const string RootUrl = "~/Areas/app/WebForms/SystemSetup";

            public static readonly NoParameterPageLink Index = new NoParameterPageLink("Default.aspx", SystemSetup.RootUrl);
        }

        public static class Tables
        {
            internal const string RootUrl = "~/Areas/app/WebForms/Tables";

            public static readonly WorkspaceIdPageLink New = new WorkspaceIdPageLink("Update.aspx", Tables.RootUrl, ".New");
            public static readonly EntityIdPageLink Update = new EntityIdPageLink("Update.aspx", Tables.RootUrl);
        }

        public static class Users
        {
            internal const string MvcRootUrl = "~/app/User";
            internal const string RootUrl = "~/Areas/app/WebForms/Users";

            /// <summary>
            /// List.aspx carries ".New" while ListMvc passes no suffix.
            /// </summary>
            public static readonly CustomerIdPageLink List = new CustomerIdPageLink("List.aspx", Users.RootUrl, ".New");
            /// <summary>
            /// List and ListMvc are both CustomerIdPageLink and differ in root, extension and
            /// suffix.
            /// </summary>
            public static readonly CustomerIdPageLink ListMvc = new CustomerIdPageLink("List", Users.MvcRootUrl);
            /// <summary>
            /// SelectWorkspaceUserDialog is a WorkspaceIdPageLink with no suffix, even though it
            /// lives in the Users folder.
            /// </summary>
            public static readonly WorkspaceIdPageLink SelectWorkspaceUserDialog = new WorkspaceIdPageLink("SelectWorkspaceUserDialog.aspx", Users.RootUrl);
        }

        public static class VariableGroups
        {
            internal const string RootUrl = "~/Areas/app/WebForms/VariableGroups";

            /// <summary>
            /// Points at an .axd handler rather than a page, built through its own link type.
            /// </summary>
            public static readonly ScriptConsolidationHandlerPageLink DataEntryUserDefinedFunctions = new ScriptConsolidationHandlerPageLink("ScriptConsolidationHandler.axd", VariableGroups.RootUrl);
            /// <summary>
            /// Export is built with no arguments, like the Documents links, so it takes neither a
            /// page name nor VariableGroups.RootUrl from here.
            /// </summary>
            public static readonly ExportVariableGroupPageLink Export = new ExportVariableGroupPageLink();
            /// <summary>
            /// Passes an empty suffix explicitly, unlike links that leave the suffix out.
            /// </summary>
            public static readonly VariableGroupCategoryProjectIdPageLink Import = new VariableGroupCategoryProjectIdPageLink("Import.aspx", VariableGroups.RootUrl, "");
            /// <summary>
            /// New is a VariableGroupCategoryPageLink, while Import above uses
            /// VariableGroupCategoryProjectIdPageLink, so creating a group uses a different link
            /// type than importing into a project.
            /// </summary>
            public static readonly VariableGroupCategoryPageLink New = new VariableGroupCategoryPageLink("Update.aspx", VariableGroups.RootUrl, ".New");
            /// <summary>
            /// Sign passes ".New" with a subject id and an automatic project id.
            /// </summary>
            public static readonly SubjectIdAutoProjectIdPageLink Sign = new SubjectIdAutoProjectIdPageLink("Sign.aspx", VariableGroups.RootUrl, ".New");
            /// <summary>
            /// Update is a plain EntityIdPageLink with no suffix, unlike Sign, which passes ".New".
            /// </summary>
            public static readonly EntityIdPageLink Update = new EntityIdPageLink("Update.aspx", VariableGroups.RootUrl);
        }

        public static class Variables
        {
            internal const string RootUrl = "~/Areas/app/WebForms/Variables";

            /// <summary>
            /// EnterChangeReasons is parameterless and carries no suffix.
            /// </summary>
            public static readonly NoParameterPageLink EnterChangeReasons = new NoParameterPageLink("EnterChangeReasons.aspx", Variables.RootUrl);
            /// <summary>
            /// History and Information share one link type and differ only by page name.
            /// </summary>
            public static readonly HistoryAndInformationLink History = new HistoryAndInformationLink("History.aspx", Variables.RootUrl);
            public static readonly HistoryAndInformationLink Information = new HistoryAndInformationLink("Information.aspx", Variables.RootUrl);
            public static readonly NoParameterPageLink New = new NoParameterPageLink("Update.aspx", Variables.RootUrl, ".New");
            /// <summary>
            /// SelectUniversals passes ".New", like New, but is project-scoped through
            /// ProjectIdAutoPageLink.
            /// </summary>
            public static readonly ProjectIdAutoPageLink SelectUniversals = new ProjectIdAutoPageLink("SelectUniversals.aspx", Variables.RootUrl, ".New");
            public static readonly EntityIdPageLink Update = new EntityIdPageLink("Update.aspx", Variables.RootUrl);
        }

        public static class Workbench
        {
            internal const string RootUrl = "~/Areas/app/WebForms/Workbench";

            /// <summary>
            /// Index is the only Workbench link and takes no parameters.
            /// </summary>
            public static readonly NoParameterPageLink Index = new NoParameterPageLink("Default.aspx", Workbench.RootUrl);
        }

        public static class WorkspaceReports
        {
            internal const string RootUrl = "~/Areas/app/WebForms/WorkspaceReports";

            /// <summary>
            /// New and Update repeat the Charts pairing: a workspace id link with ".New" and an
            /// entity id link with no suffix.
            /// </summary>
            public static readonly WorkspaceIdPageLink New = new WorkspaceIdPageLink("Update.aspx", WorkspaceReports.RootUrl, ".New");
            public static readonly EntityIdPageLink Update = new EntityIdPageLink("Update.aspx", WorkspaceReports.RootUrl);
        }

        public static class Workspaces
        {
            internal const string RootUrl = "~/Areas/app/WebForms/Workspaces";

            /// <summary>
            /// New here is parameterless rather than a workspace id link, because it creates a
            /// workspace rather than something inside one.
            /// </summary>
            public static readonly NoParameterPageLink New = new NoParameterPageLink("Update.aspx", Workspaces.RootUrl, ".New");
            public static readonly EntityIdPageLink Overview = new EntityIdPageLink("Overview.aspx", Workspaces.RootUrl);
            /// <summary>
            /// Like Projects.Update, this passes ".Update" explicitly, whereas Overview in the same
            /// folder takes an entity id with no suffix.
            /// </summary>
            public static readonly EntityIdPageLink Update = new EntityIdPageLink("Update.aspx", Workspaces.RootUrl, ".Update");
        }
    }
}
