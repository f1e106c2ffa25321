/*
 * String keys for user preference entries, in two naming styles. The older upper-case constants
 * map to PascalCase or dotted text, and the later PascalCase constants have names equal to their
 * values. The values, not the constant names, are what any stored entry is matched against.
 */
namespace CymeVik.Common.Core.Constants
{
    public sealed class ConstantsUserPreferences
    {
        ////////////////////////////////////////// CONSTANT VARIABLES ////////////////////////////////////////
        public const string COLLAPSE_INTERVALS = "CollapseIntervals";
        /// <summary>
        /// CURRENT_PROJECT_ID and PROJECT_ID hold different key texts, so each one names its own
        /// entry.
        /// </summary>
        public const string CURRENT_PROJECT_ID = "CurrentProjectId";
        public const string EXPANDED_NODES = "ExpandedNodes";
        public const string EXPORT_FOLLOW_UP_STATUS_AS = "ExportFollowUpStatusAs";
        /// <summary>
        /// HOME and HOME_PAGE are the distinct keys "Home" and "HomePage" and cannot be swapped.
        /// </summary>
        public const string HOME = "Home";
        public const string HOME_PAGE = "HomePage";
        public const string INCLUDE_ENCOUNTER_INFORMATION = "IncludeEncounterInformation";
        public const string IS_ALL_PROJECTS_SELECTED = "IsAllProjectsSelected";
        public const string MAX_ROWS_TO_PREVIEW = "MaxRowsToPreview";
        public const string PROJECT_ID = "ProjectId";
        public const string SEARCH_TYPE = "SearchType";
        /// <summary>
        /// The value capitalises the B in DashBoard, so a case-sensitive lookup must use this exact
        /// text.
        /// </summary>
        public const string SHOW_SUBJECT_DASHBOARD = "ShowSubjectDashBoard";
        public const string SHOW_TEXT_FOR_CATEGORICAL_VARIABLES = "ShowTextForCategoricalVariables";
        /// <summary>
        /// TAB_CONTROL and WEB_PANEL are the only dotted keys in this class.
        /// </summary>
        public const string TAB_CONTROL = "TabControl.SelectedTab";
        public const string USE_DATA_EXPORT_NAME = "UseDataExportName";
        public const string VARIABLE_PANEL_PREVIEW_OFF = "VariablePanelPreviewOff";
        public const string WEB_PANEL = "WebPanels.Expanded";

        /// <summary>
        /// From here on, each constant's name is spelled exactly like its value.
        /// </summary>
        public const string AssignedToUserId = "AssignedToUserId";
        public const string CompressOutput = "CompressOutput";
        public const string CurrentPanel = "CurrentPanel";
        public const string DateRange = "DateRange";
        public const string DataViewTableLayout = "DataViewTableLayout";
        public const string DefaultTableTypeLayout = "DefaultTableTypeLayout";
        public const string FirstName = "FirstName";
        public const string FromDate = "FromDate";
        public const string LastName = "LastName";
        public const string ProjectSpecificId = "ProjectSpecificId";
        public const string ReferenceId = "ReferenceId";
        public const string SaveSearch = "SaveSearch";
        public const string SearchWithinProject = "SearchWithinProject";
        public const string ShowFilter = "ShowFilter";
        public const string ShowEveryone = "ShowEveryone";
        public const string Status = "Status";
        public const string TaskManagement = "TaskManagement";
        public const string ToDate = "ToDate";
        ////////////////////////////////////// END CONSTANT VARIABLES ////////////////////////////////////

        private ConstantsUserPreferences()
        {
        }
    }
}
