/*
 * Collects web paths as compile-time string constants. Folder constants start with "/" and have no
 * trailing slash, and most page constants are a folder constant joined to "/Page.aspx". Three
 * static helpers build URLs from these values. GetFormPrintUrl wraps a query-string URL in a popup
 * script, GetVariableDocumentDownloadUrl prefixes a hard-coded path with the current request's
 * application path, and IsTopLevelPage tests a path against a fixed set of section pages. Apart
 * from that one helper, every value is relative to the application root and carries no application
 * path.
 */
using System.Data.SqlTypes;

namespace CymeVik.Common.Core.Constants
{
    /// <summary>
    /// Various URLs to various web pages.  Non-absolute URLs are valid only for the current 
    /// application.
    /// </summary>
    public sealed class ConstantsUrl
    {
        /// <summary>
        /// Lower case is not cosmetic. IsTopLevelPage compares strings case-sensitively, and pages
        /// such as HOME_PAGE spell "/default.aspx" out literally instead of using this constant.
        /// </summary>
        public const string DEFAULT_PAGE_NAME = @"default.aspx";

        // FOLDERS
        public const string BINARY_RESOURCE = @"/Insecure/BinaryResource.axd";
        /// <summary>
        /// No trailing slash is allowed here. Page constants add their own leading "/", and a
        /// trailing slash would make the joined path contain "//".
        /// </summary>
        public const string CONTROLS_FOLDER = @"/Controls";
        public const string DATASET_MANAGEMENT_FOLDER = @"/DataSetManagement";
        public const string HOME_FOLDER = @"/Home";
        public const string INSECURE_FOLDER = @"/Insecure";
        public const string MEDICATION_MANAGEMENT_FOLDER = @"/MedicationManagement";
        public const string PROJECT_MANAGEMENT_FOLDER = @"/ProjectManagement";
        public const string REPORTS_FOLDER = @"/Reports";
        public const string SECURITY_FOLDER = @"/Security";
        public const string SUBJECT_HOME_FOLDER = @"/SubjectHome";
        public const string SUBJECT_MANAGEMENT_FOLDER = @"/SubjectManagement";
        public const string SYSTEM_SETUP_FOLDER = @"/SystemSetup";
        /// <summary>
        /// Written as a literal rather than built from SYSTEM_SETUP_FOLDER. Changing
        /// SYSTEM_SETUP_FOLDER does not move user management pages.
        /// </summary>
        public const string USER_MANAGEMENT_FOLDER = @"/SystemSetup/UserManagement";

        // PAGES
        public const string ABOUT_PAGE = SECURITY_FOLDER + @"/About.aspx";
        /// <summary>
        /// Joining the folder constant at compile time gives
        /// "/SubjectHome/AccountInformation.aspx".
        /// </summary>
        public const string ACCOUNT_INFORMATION = SUBJECT_HOME_FOLDER + @"/AccountInformation.aspx";
        public const string ADVERSE_EVENT_UPDATE_PAGE_URL = SUBJECT_MANAGEMENT_FOLDER + @"/AdverseEventUpdate.aspx";
        public const string ASSIGN_MEDICATIONS = PROJECT_MANAGEMENT_FOLDER + @"/AssignMedications.aspx";
        public const string ASSIGN_UNIVERSAL_SUBJECT_VARIABLES_PAGE = PROJECT_MANAGEMENT_FOLDER + @"/AssignUniversalSubjectVariables.aspx";
        public const string AUTO_LOGIN_URL = INSECURE_FOLDER + @"/AutoLogin.aspx";
        public const string CALCULATED_VARIABLE_UPDATE_PAGE = DATASET_MANAGEMENT_FOLDER + @"/CalculatedVariableUpdate.aspx";
        public const string CHANGE_PASSWORD = SUBJECT_HOME_FOLDER + @"/ChangePassword.aspx";
        public const string CHANGE_REASONS = SUBJECT_MANAGEMENT_FOLDER + @"/ChangeReasons.aspx";
        public const string CLEAR_ANSWERS = SUBJECT_MANAGEMENT_FOLDER + @"/ClearAnswers.aspx";
        public const string CODED_VALUE_UPDATE = DATASET_MANAGEMENT_FOLDER + @"/CodedValueUpdate.aspx";
        /// <summary>
        /// This and the other "/default.aspx" section pages are the values IsTopLevelPage tests
        /// for.
        /// </summary>
        public const string DATASET_MANAGEMENT_PAGE = DATASET_MANAGEMENT_FOLDER + @"/default.aspx";
        public const string DATASET_EXPORT_PAGE = DATASET_MANAGEMENT_FOLDER + @"/DataSetExport.aspx";
        public const string DATASET_UPDATE_PAGE = DATASET_MANAGEMENT_FOLDER + @"/DataSetUpdate.aspx";
        public const string DISPLAY_REPORT_IMAGE = REPORTS_FOLDER + @"/DisplayReportImage.aspx";
        public const string DOUBLE_DATA_ENTRY_INTERVAL_DETAIL_REPORT = REPORTS_FOLDER + @"/DoubleDataEntryIntervalDetailReport.aspx";
        public const string DOUBLE_DATA_ENTRY_INTERVAL_SUMMARY_REPORT = REPORTS_FOLDER + @"/DoubleDataEntryIntervalSummaryReport.aspx";
        public const string ENCOUNTER_DATE_UPDATE_PAGE = SUBJECT_MANAGEMENT_FOLDER + @"/EncounterDateUpdate.aspx";
        public const string ENCOUNTER_UPDATE_PAGE_URL = SUBJECT_MANAGEMENT_FOLDER + @"/EncounterUpdate.aspx";
        public const string ENTER_CHANGE_REASONS = SUBJECT_MANAGEMENT_FOLDER + @"/EnterChangeReasons.aspx";
        public const string ERROR_PAGE = SECURITY_FOLDER + @"/ErrorDisplay.aspx";
        public const string ERROR_PAGE_REDIRECT = SECURITY_FOLDER + @"/ErrorRedirect.aspx";
        public const string EXPORT_FILE_DOWNLOAD = DATASET_MANAGEMENT_FOLDER + @"/ExportFileDownload.aspx";
        public const string FILTER_UPDATE_PAGE = DATASET_MANAGEMENT_FOLDER + @"/FilterUpdate.aspx";
        /// <summary>
        /// The three form print pages sit one level deeper, under "/Controls/VariableUI", so each
        /// repeats that subfolder in its literal.
        /// </summary>
        public const string FORM_PRINT_PAGE = CONTROLS_FOLDER + @"/VariableUI/FormPrinter.aspx";
        public const string HOME_PAGE = HOME_FOLDER + @"/default.aspx";
        public const string HTML_FORM_PRINT_PAGE = CONTROLS_FOLDER + @"/VariableUI/HtmlVariablePanelForms.aspx";
        public const string HTML_FORM_PRINT2_PAGE = CONTROLS_FOLDER + @"/VariableUI/HtmlVariablePanelForms2.aspx";
        public const string INTERVAL_SELECT_PAGE_URL = SUBJECT_MANAGEMENT_FOLDER + @"/SelectInterval.aspx";
        public const string INTERVAL_UPDATE_PAGE_URL = PROJECT_MANAGEMENT_FOLDER + @"/IntervalUpdate.aspx";
        public const string INVALID_CONFIGURATION_URL = INSECURE_FOLDER + @"/InvalidConfiguration.aspx";
        public const string LOGIN_PAGE = SECURITY_FOLDER + @"/Login.aspx";
        public const string LOGOUT_PAGE = SECURITY_FOLDER + @"/Logout.aspx";
        public const string MANUSCRIPT_TABLE = DATASET_MANAGEMENT_FOLDER + @"/ManuscriptTable.aspx";
        public const string MEDICATION_CLASS_UPDATE = MEDICATION_MANAGEMENT_FOLDER + @"/MedicationClassUpdate.aspx";
        public const string MEDICATION_GROUP_UPDATE = DATASET_MANAGEMENT_FOLDER + @"/MedicationGroupUpdate.aspx";
        public const string MEDICATION_MANAGEMENT = MEDICATION_MANAGEMENT_FOLDER + @"/default.aspx";
        public const string MEDICATION_UPDATE = MEDICATION_MANAGEMENT_FOLDER + @"/MedicationUpdate.aspx";
        /// <summary>
        /// This full literal is not built from SECURITY_FOLDER. It only looks like ERROR_PAGE under
        /// a "/Mobile" prefix.
        /// </summary>
        public const string MOBILE_ERROR_PAGE = @"/Mobile/Security/ErrorDisplay.aspx";
        /// <summary>
        /// This and TEMPLATE are .ascx user control paths under "/Core", not pages a browser
        /// navigates to.
        /// </summary>
        public const string NO_TEMPLATE = @"/Core/NoTemplate.ascx";
        public const string OUTPUT_INTERVAL_GROUP_SELECT_PAGE = DATASET_MANAGEMENT_FOLDER + @"/OutputIntervalGroupSelect.aspx";
        public const string OUTPUT_INTERVAL_GROUP_UPDATE_PAGE = DATASET_MANAGEMENT_FOLDER + @"/OutputIntervalGroupUpdate.aspx";
        public const string OUTPUT_INTERVAL_UPDATE_PAGE = DATASET_MANAGEMENT_FOLDER + @"/OutputIntervalUpdate.aspx";
        public const string PRINT_TIMELINE_PAGE = SUBJECT_MANAGEMENT_FOLDER + @"/PrintTimeline.aspx";
        public const string PROJECT_CONFIGURATION_IMPORT_EXPORT = PROJECT_MANAGEMENT_FOLDER + @"/ProjectConfigurationImportExport.aspx";
        public const string PROJECT_MAINTENANCE_PAGE_URL = PROJECT_MANAGEMENT_FOLDER + @"/ProjectMaintenance.aspx";
        public const string PROJECT_MANAGEMENT_PAGE = PROJECT_MANAGEMENT_FOLDER + @"/default.aspx";
        public const string PROJECT_OVERVIEW_PAGE_URL = PROJECT_MANAGEMENT_FOLDER + @"/ProjectOverview.aspx";
        /// <summary>
        /// Points to TaskUpdate.aspx in the Home folder. TASK_UPDATE_PAGE_URL uses the same file
        /// name under SubjectManagement, so the two are different pages.
        /// </summary>
        public const string PROJECT_TASKS = HOME_FOLDER + @"/TaskUpdate.aspx";
        public const string PROJECT_UPDATE_PAGE_URL = PROJECT_MANAGEMENT_FOLDER + @"/ProjectUpdate.aspx";
        /// <summary>
        /// The concatenation folds at compile time to "/QuickHelp". QUICK_HELP_LAUNCHER repeats
        /// that prefix as a literal instead of using this constant, so renaming the folder means
        /// editing both.
        /// </summary>
        public const string QUICK_HELP_FOLDER = @"/" + @"QuickHelp";
        public const string QUICK_HELP_LAUNCHER = @"/QuickHelp/Core/QuickHelpLauncher.aspx";
        public const string RANDOMIZATION_CONFIGURATION = PROJECT_MANAGEMENT_FOLDER + @"/Randomization.aspx";
        public const string RANDOMIZE_SUBJECT = SUBJECT_MANAGEMENT_FOLDER + @"/RandomizeSubject.aspx";
        public const string RECODE_VARIABLE_UPDATE_PAGE = DATASET_MANAGEMENT_FOLDER + @"/RecodeVariable.aspx";
        public const string RENDER_REPORT = REPORTS_FOLDER + @"/RenderReport.aspx";
        public const string REPORT_TEMPLATE_PAGE_URL = PROJECT_MANAGEMENT_FOLDER + @"/ReportTemplate.aspx";
        public const string REPORTS_MANAGEMENT_PAGE = REPORTS_FOLDER + @"/default.aspx";
        /// <summary>
        /// Both password reset pages sit in the Insecure folder, as do auto login and the binary
        /// resource handler.
        /// </summary>
        public const string RESET_PASSWORD = INSECURE_FOLDER + @"/ResetPassword.aspx";
        public const string REQUEST_PASSWORD_RESET = INSECURE_FOLDER + @"/RequestPasswordReset.aspx";
        public const string ROLES_UPDATE = USER_MANAGEMENT_FOLDER + @"/RolesUpdate.aspx";
        public const string SELECT_PROJECT_PAGE = SUBJECT_HOME_FOLDER + @"/SelectProject.aspx";
        public const string SIGN_VARIABLE_GROUPS = SUBJECT_MANAGEMENT_FOLDER + @"/SignVariableGroups.aspx";
        public const string SITE_UPDATE_PAGE = SYSTEM_SETUP_FOLDER + @"/SiteUpdate.aspx";
        public const string SUBJECT_ATTRIBUTE_UPDATE_PAGE_URL = SUBJECT_MANAGEMENT_FOLDER + @"/SubjectUpdate.aspx";
        public const string SUBJECT_ENCOUNTER_UPDATE = SUBJECT_HOME_FOLDER + @"/SubjectEncounterUpdate.aspx";
        public const string SUBJECT_HOME_PAGE = SUBJECT_HOME_FOLDER + @"/default.aspx";
        public const string SUBJECT_MAINTENANCE_PAGE_URL = PROJECT_MANAGEMENT_FOLDER + @"/SubjectMaintenance.aspx";
        public const string SUBJECT_MANAGEMENT_PAGE = SUBJECT_MANAGEMENT_FOLDER + @"/default.aspx";
        public const string SUBJECT_MEDICATION_HISTORY_PAGE = SUBJECT_MANAGEMENT_FOLDER + @"/SubjectMedicationHistory.aspx";
        public const string SUBJECT_OVERVIEW_PAGE = SUBJECT_MANAGEMENT_FOLDER + @"/SubjectOverview.aspx";
        /// <summary>
        /// Same file name as MEDICATION_UPDATE, but under SubjectManagement rather than
        /// MedicationManagement.
        /// </summary>
        public const string SUBJECT_MEDICATION_UPDATE = SUBJECT_MANAGEMENT_FOLDER + @"/MedicationUpdate.aspx";
        public const string SUBJECT_MEDICATION_DELETE_CHANGE_REASON = SUBJECT_MANAGEMENT_FOLDER + @"/MedicationDeleteChangeReason.aspx";
        public const string SUBJECT_REPORT_PAGE_URL = SUBJECT_MANAGEMENT_FOLDER + @"/Report.aspx";
        public const string SUBJECT_REPORT_DOWNLOAD_PAGE_URL = SUBJECT_MANAGEMENT_FOLDER + @"/ReportFileDownload.aspx";
        public const string SUBJECT_REPORT_PRINT_PAGE_URL = SUBJECT_MANAGEMENT_FOLDER + @"/ReportPrint.aspx";
        public const string SUBJECT_SEARCH_RESULTS_PAGE_URL = SUBJECT_MANAGEMENT_FOLDER + @"/SearchResults.aspx";
        public const string SYSTEM_SETUP_PAGE = SYSTEM_SETUP_FOLDER + @"/default.aspx";
        public const string TASK_UPDATE_PAGE_URL = SUBJECT_MANAGEMENT_FOLDER + @"/TaskUpdate.aspx";
        public const string TEMPLATE = @"/Core/CymeVikTemplate.ascx";
        public const string TREATMENT_GROUP_UPDATE = PROJECT_MANAGEMENT_FOLDER + @"/TreatmentGroupUpdate.aspx";
        public const string USER_GROUP_UPDATE_PAGE = PROJECT_MANAGEMENT_FOLDER + @"/UserGroupUpdate.aspx";
        public const string USER_MANAGEMENT_PAGE = USER_MANAGEMENT_FOLDER + @"/default.aspx";
        public const string USER_ROLE_UPDATE = PROJECT_MANAGEMENT_FOLDER + @"/UserRoleUpdate.aspx";
        public const string USER_UPDATE_PAGE = USER_MANAGEMENT_FOLDER + @"/UserUpdate.aspx";
        public const string VIEW_TASKS = HOME_FOLDER + @"/ViewTasks.aspx";
        public const string VIEW_USER_SESSIONS = @"/Core/Session/ViewSessions.aspx";
        /// <summary>
        /// Holds the same path that GetVariableDocumentDownloadUrl hard-codes. Changing one does
        /// not change the other.
        /// </summary>
        public const string VARIABLE_DOCUMENT_DOWNLOAD_PAGE = CONTROLS_FOLDER + @"/VariableDocumentDownload.aspx";
        public const string VARIABLE_GROUP_DATA_ENTRY = CONTROLS_FOLDER + @"/VariableGroupDataEntry.aspx";
        public const string VARIABLE_GROUP_DEFINITION_EXPORT = CONTROLS_FOLDER + @"/VariableGroupDefinitionExport.aspx";
        public const string VARIABLE_GROUP_UPDATE_PAGE = CONTROLS_FOLDER + @"/VariableGroupSetUpdate.aspx";
        public const string VARIABLE_HISTORY_PAGE = CONTROLS_FOLDER + @"/VariableHistory.aspx";
        public const string VARIABLE_INFORMATION_PAGE = CONTROLS_FOLDER + @"/VariableInformation.aspx";
        public const string VIEW_REPORT_PAGE = REPORTS_FOLDER + @"/ViewReport.aspx";

        #region Constructors
        /// <summary>
        /// With a private constructor on a sealed class, this class cannot be created or derived
        /// from, so its members are only used statically.
        /// </summary>
        private ConstantsUrl() { }
        #endregion

        #region Public Methods

        /// <summary>
        /// Gets the URl used to open the form print window.
        /// </summary>
        /// <param name="formUrl"></param>
        /// <param name="projectId"></param>
        /// <param name="variableGroupCategory"></param>
        /// <param name="intervalId"></param>
        /// <returns></returns>
        public static string GetFormPrintUrl(string formUrl, SqlInt32 projectId, CymeVik.Common.Core.Enums.VariableGroupCategory variableGroupCategory, SqlInt32 intervalId)
        {
            // The URL is built in order: project, interval, then category. The category enum is
            // cast to its underlying number. A Null intervalId becomes an empty value. A Null
            // projectId is not special-cased, and SqlInt32's ToString writes it as "Null". For
            // example, "/Controls/VariableUI/FormPrinter.aspx" with project 5, a Null interval and
            // a category whose value is 2 gives
            // "/Controls/VariableUI/FormPrinter.aspx?ST_ProjectId=5&ST_IntervalId=&ST_CategoryId=2".
            string appPath = formUrl;
            appPath += "?ST_ProjectId=" + projectId;
            appPath += "&ST_IntervalId=" + ((intervalId.IsNull) ? "" : intervalId.ToString());
            appPath += "&ST_CategoryId=" + (int)variableGroupCategory;

            // Returns markup, not a URL. The caller must write it into a page where a client-side
            // openPopup function exists. The URL sits inside single quotes, with "FormPrinter" as
            // the window name and an 850 by 600 size.
            string formUrlScript = @"<script language='javascript'>openPopup('" + appPath + @"', 'FormPrinter', 850, 600, 'resizable=yes, center=yes, help=no, scrollbars=yes, status=no, toolbar=no');</script>";
            return formUrlScript;
        }

        /// <summary>
        /// Gets the URL to the variable document download page.
        /// </summary>
        /// <param name="projectId"></param>
        /// <param name="variableId"></param>
        /// <param name="encounterId"></param>
        /// <param name="subjectId"></param>
        /// <param name="category"></param>
        /// <returns></returns>
        public static string GetVariableDocumentDownloadUrl(SqlInt32 subjectId, SqlInt32 projectId, SqlInt32 encounterId, SqlInt32 variableId, CymeVik.Common.Core.Enums.VariableGroupCategory category)
        {
            // Needs a live request, since HttpContext.Current is null outside one. ApplicationPath
            // is the virtual root, such as "/App". Subject 3, project 5, variable 7, encounter 9
            // and a category of value 1 give
            // "/App/Controls/VariableDocumentDownload.aspx?ST_SubjectId=3&ST_ProjectId=5&ST_VariableId=7&ST_EncounterId=9&ST_CategoryId=1".
            // Null ids are written as "Null".
            string appPath = System.Web.HttpContext.Current.Request.ApplicationPath;
            return appPath + "/Controls/VariableDocumentDownload.aspx?ST_SubjectId=" + subjectId + "&ST_ProjectId=" + projectId + "&ST_VariableId=" + variableId + "&ST_EncounterId=" + encounterId + "&ST_CategoryId=" + (int)category;
        }

        /// <summary>
        /// True if the URL is a top-level navigation page.
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public static bool IsTopLevelPage(string url)
        {
            // A switch on strings compares exactly and case-sensitively. "/Home/default.aspx"
            // matches, but "/Home/Default.aspx", "/App/Home/default.aspx" or a URL with a query
            // string returns false. SUBJECT_OVERVIEW_PAGE is the only listed entry that is not a
            // default.aspx page.
            switch (url)
            {
                case DATASET_MANAGEMENT_PAGE:
                case HOME_PAGE:
                case REPORTS_MANAGEMENT_PAGE:
                case MEDICATION_MANAGEMENT:
                case PROJECT_MANAGEMENT_PAGE:
                case SUBJECT_HOME_PAGE:
                case SUBJECT_MANAGEMENT_PAGE:
                case SUBJECT_OVERVIEW_PAGE:
                case SYSTEM_SETUP_PAGE:
                    return true;
                default:
                    return false;
            }
        }
        #endregion Public Methods
    }
}
