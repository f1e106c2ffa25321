/*
 * Parameter key strings, held as compile-time constants. Most are built by putting
 * CYMEVIK_PARAMETER_TAG in front of a word, and a few are plain literals. No two members share a
 * value, but several keys are prefixes of others, and many member names differ from their key
 * text. The compiler folds each concatenation into one literal and copies it into callers, so an
 * edit here reaches other assemblies only when they are rebuilt.
 */
namespace CymeVik.Common.Core.Constants
{
    /// <summary>
    /// Keys for request parameters, held as compile-time constants. Most values begin with
    /// CYMEVIK_PARAMETER_TAG, so a changed tag changes every key built from it.
    /// </summary>
    public static class ConstantsParameters
    {
        #region Fields

        /// <summary>
        /// Every tagged key currently starts with "ST_"; ADVERSE_EVENT_ID, for example, folds to
        /// "ST_AdverseEventId" at compile time.
        /// </summary>
        public const string CYMEVIK_PARAMETER_TAG = "ST_";
        public const string ADVERSE_EVENT_ID = CYMEVIK_PARAMETER_TAG + "AdverseEventId";
        public const string ALLOW_PROJECT_SELECTION = CYMEVIK_PARAMETER_TAG + "AllowProjectSelection";
        public const string ALLOW_TASK_TYPE_SELECTION = CYMEVIK_PARAMETER_TAG + "AllowTaskTypeSelection";
        public const string ALLOW_WORKSPACE_SELECTION = CYMEVIK_PARAMETER_TAG + "AllowWorkspaceSelection";
        public const string ARE_INTERVALS_COLLAPSED = CYMEVIK_PARAMETER_TAG + "AreIntervalsCollapsed";
        /// <summary>
        /// BINARY_RESOURCE_TYPE and CHECKED carry no tag, so their keys are the bare words
        /// "BinaryResourceType" and "Checked".
        /// </summary>
        public const string BINARY_RESOURCE_TYPE = "BinaryResourceType";
        public const string CHECKED = "Checked";
        public const string DOING_SYSTEM_SETUP = CYMEVIK_PARAMETER_TAG + "DoingSystemSetup";
        /// <summary>
        /// BEGIN_DATE, FROM_DATE and TO_DATE are three separate strings, not aliases of one key.
        /// </summary>
        public const string BEGIN_DATE = CYMEVIK_PARAMETER_TAG + "BeginDate";
        /// <summary>
        /// The text "ST_CalcluatedVariableId" differs by letter order from RECODED_VARIABLE_ID's
        /// "ST_CalculatedVariableId", so the two keys never collide.
        /// </summary>
        public const string CALCULATED_VARIABLE_ID = CYMEVIK_PARAMETER_TAG + "CalcluatedVariableId";
        /// <summary>
        /// The key drops "View": CHART_VIEW_DEFINITION_ID evaluates to "ST_ChartDefinitionId".
        /// </summary>
        public const string CHART_VIEW_DEFINITION_ID = CYMEVIK_PARAMETER_TAG + "ChartDefinitionId";
        public const string CODED_VALUE_ID = CYMEVIK_PARAMETER_TAG + "CodedValueId";
        public const string COMMAND = CYMEVIK_PARAMETER_TAG + "Command";
        public const string CUSTOMER_ID = CYMEVIK_PARAMETER_TAG + "CustomerId";
        public const string DATASET_ID = CYMEVIK_PARAMETER_TAG + "DataSetId";
        public const string DATASET_OUTPUT_VARIABLE_ID = CYMEVIK_PARAMETER_TAG + "DataSetOutputVariableId";
        /// <summary>
        /// The key drops "Definition": DATAVIEW_DEFINITION_ID evaluates to "ST_DataViewId", while
        /// DATAVIEW_ITEM_DEFINITION_ID keeps the full wording.
        /// </summary>
        public const string DATAVIEW_DEFINITION_ID = CYMEVIK_PARAMETER_TAG + "DataViewId";
        public const string DATAVIEW_ITEM_DEFINITION_ID = CYMEVIK_PARAMETER_TAG + "DataViewItemDefinitionId";
        public const string DATASET_NAME = CYMEVIK_PARAMETER_TAG + "DataSetName";
        public const string DEFINITION_ID = CYMEVIK_PARAMETER_TAG + "DefinitionId";
        public const string DO_ZIP_OUTPUT = CYMEVIK_PARAMETER_TAG + "DoZipOutput";
        /// <summary>
        /// ELEMENT_ID evaluates to "ST_PickListOrMissingValueId", worded unlike the member, and it
        /// is a separate key from PICKLIST_ELEMENT_ID.
        /// </summary>
        public const string ELEMENT_ID = CYMEVIK_PARAMETER_TAG + "PickListOrMissingValueId";
        public const string ENCOUNTER_DATE = CYMEVIK_PARAMETER_TAG + "EncounterDate";
        /// <summary>
        /// "ST_EncounterDate" is a prefix of "ST_EncounterDateDouble", so a StartsWith test on the
        /// shorter key also matches this one; only exact comparison keeps them apart.
        /// </summary>
        public const string ENCOUNTER_DATE_DOUBLE = CYMEVIK_PARAMETER_TAG + "EncounterDateDouble";
        public const string ENCOUNTER_ID = CYMEVIK_PARAMETER_TAG + "EncounterId";
        public const string ENTITY_DEFINITION_ID = CYMEVIK_PARAMETER_TAG + "EntityDefinitionId";
        public const string ENTITY_ID = CYMEVIK_PARAMETER_TAG + "EntityId";
        public const string ERROR_MESSAGE = CYMEVIK_PARAMETER_TAG + "ErrorMessage";
        /// <summary>
        /// The key omits "Error" and is just "ST_StackTrace".
        /// </summary>
        public const string ERROR_STACK_TRACE = CYMEVIK_PARAMETER_TAG + "StackTrace";
        /// <summary>
        /// These three double-underscore keys are untagged, so they do not start with "ST_".
        /// </summary>
        public const string EVENTARGUMENT = "__EVENTARGUMENT";
        public const string EVENTNAME = "__EVENTNAME";
        public const string EVENTTARGET = "__EVENTTARGET";
        public const string EXPAND_NOT_INCLUDED = CYMEVIK_PARAMETER_TAG + "ExpandNotIncluded";
        public const string EXPIRES = CYMEVIK_PARAMETER_TAG + "Expires";
        public const string EXPORT_ALL = CYMEVIK_PARAMETER_TAG + "ExportAll";
        /// <summary>
        /// The key reads "ST_ExportFollowStatusAs", without "Up".
        /// </summary>
        public const string EXPORT_FOLLOW_UP_STATUS_AS = CYMEVIK_PARAMETER_TAG + "ExportFollowStatusAs";
        public const string FILTER_ID = CYMEVIK_PARAMETER_TAG + "FilterId";
        public const string FILE_DEFINITION_ID = CYMEVIK_PARAMETER_TAG + "FileDefinitionId";
        public const string FILENAME = CYMEVIK_PARAMETER_TAG + "FileName";
        public const string FROM_DATE = CYMEVIK_PARAMETER_TAG + "FromDate";
        public const string GROUP_BY_OUTPUT_VARIABLE_ID = CYMEVIK_PARAMETER_TAG + "GroupByOutputVariableId";
        public const string INCLUDE_ALL_UNIVERSALS = CYMEVIK_PARAMETER_TAG + "IncludeAllUniversals";
        public const string INCLUDE_DATA = CYMEVIK_PARAMETER_TAG + "IncludeData";
        public const string INCLUDE_MEDICATIONS = CYMEVIK_PARAMETER_TAG + "IncludeMedications";
        public const string INCLUDE_ONLY_ENROLLED_SUBJECTS = CYMEVIK_PARAMETER_TAG + "IncludeOnlyEnrolledSubejcts";
        public const string INCLUDE_USERS = CYMEVIK_PARAMETER_TAG + "IncludeUsers";
        public const string INTERVAL_ID = CYMEVIK_PARAMETER_TAG + "IntervalId";
        public const string INTERVAL_NAME = CYMEVIK_PARAMETER_TAG + "IntervalName";
        public const string IS_ADDING = CYMEVIK_PARAMETER_TAG + "IsAdding";
        /// <summary>
        /// Untagged and starting in lowercase, this key is exactly "isAjaxRequest".
        /// </summary>
        public const string IS_AJAX_REQUEST = "isAjaxRequest";
        public const string IS_MISSING_VALUE = CYMEVIK_PARAMETER_TAG + "IsMissingValue";
        public const string IS_PROJECT_SPECIFIC_ID_EXPORT_ALLOWED = CYMEVIK_PARAMETER_TAG + "IsProjectSpecificIdExportAllowed";
        public const string IS_READ_ONLY = CYMEVIK_PARAMETER_TAG + "IsReadOnly";
        public const string IS_REFERENCE_ID_EXPORT_ALLOWED = CYMEVIK_PARAMETER_TAG + "IsReferenceIdExportAllowed";
        public const string IS_SUBJECT_NAME_EXPORT_ALLOWED = CYMEVIK_PARAMETER_TAG + "IsSubjectNameExportAllowed";
        public const string WAS_SAVE_AND_CONTINUE = CYMEVIK_PARAMETER_TAG + "WasSaveAndContinue";
        public const string IS_SECONDARY_ENCOUNTER = CYMEVIK_PARAMETER_TAG + "IsSecondaryEncounter";
        public const string IS_UNSIGN_PAGE = CYMEVIK_PARAMETER_TAG + "IsUnsignPage";
        public const string LOGIN_NAME = CYMEVIK_PARAMETER_TAG + "LoginName";
        public const string MEDICATION_GROUP_ID = CYMEVIK_PARAMETER_TAG + "MedicationGroupId";
        public const string MEDICATION_ID = CYMEVIK_PARAMETER_TAG + "MedicationId";
        public const string MEDICATION_CLASS_ID = CYMEVIK_PARAMETER_TAG + "MedicationClassId";
        public const string OUTPUT_INTERVAL_GROUP_ID = CYMEVIK_PARAMETER_TAG + "OutputIntervalGroupId";
        public const string OUTPUT_INTERVAL_GROUP_NAME = CYMEVIK_PARAMETER_TAG + "OutputIntervalGroupName";
        public const string OUTPUT_INTERVAL_ID = CYMEVIK_PARAMETER_TAG + "OutputIntervalId";
        /// <summary>
        /// "ST_OutputType" and ReportOutputType's "ST_ReportOutputType" are distinct keys.
        /// </summary>
        public const string OUTPUT_TYPE = CYMEVIK_PARAMETER_TAG + "OutputType";
        public const string PAGE_URL = CYMEVIK_PARAMETER_TAG + "PageUrl";
        public const string PASSWORD = CYMEVIK_PARAMETER_TAG + "Password";
        /// <summary>
        /// Both picklist keys insert "Variable", and "ST_VariablePickListElementId" is a prefix of
        /// the Identity key below.
        /// </summary>
        public const string PICKLIST_ELEMENT_ID = CYMEVIK_PARAMETER_TAG + "VariablePickListElementId";
        public const string PICKLIST_ELEMENT_IDENTITY = CYMEVIK_PARAMETER_TAG + "VariablePickListElementIdentity";
        public const string PROJECT_ID = CYMEVIK_PARAMETER_TAG + "ProjectId";
        public const string PROJECT_NAME = CYMEVIK_PARAMETER_TAG + "ProjectName";
        public const string QUICK_HELP_URL = CYMEVIK_PARAMETER_TAG + "QuickHelpUrl";
        public const string QUICK_HELP_TITLE = CYMEVIK_PARAMETER_TAG + "QuickHelpTitle";
        public const string RAW_FILE_PATH = CYMEVIK_PARAMETER_TAG + "RawFilePath";
        public const string READ_CACHE_ONLY = CYMEVIK_PARAMETER_TAG + "ReadCacheOnly";
        /// <summary>
        /// The key text says CalculatedVariableId although the member says RECODED; compare
        /// CALCULATED_VARIABLE_ID for the near-identical key.
        /// </summary>
        public const string RECODED_VARIABLE_ID = CYMEVIK_PARAMETER_TAG + "CalculatedVariableId";
        public const string REFERENCE_ID = CYMEVIK_PARAMETER_TAG + "ReferenceId";
        public const string REPORT_DEFINITION_ID = CYMEVIK_PARAMETER_TAG + "ReportDefinitionId";
        public const string REPORT_FORMAT = CYMEVIK_PARAMETER_TAG + "ReportFormat";
        public const string REPORT_ID = CYMEVIK_PARAMETER_TAG + "ReportId";
        public const string REPORT_IMAGE_NAME = CYMEVIK_PARAMETER_TAG + "ReportImageName";
        public const string REPORT_NAME = CYMEVIK_PARAMETER_TAG + "ReportName";
        /// <summary>
        /// Evaluates to "ST_RP_"; keys built from it still start with CYMEVIK_PARAMETER_TAG.
        /// </summary>
        public const string REPORT_PARAMETER_TAG = CYMEVIK_PARAMETER_TAG + "RP_";
        /// <summary>
        /// "ST_ReportTitle" and the other "ST_Report..." keys differ from REPORT_PARAMETER_TAG's
        /// "ST_RP_" at the fifth character ('e' against 'P'), so a prefix test on that tag does not
        /// pick them up.
        /// </summary>
        public const string REPORT_TITLE = CYMEVIK_PARAMETER_TAG + "ReportTitle";
        public const string REPORT_TYPE = CYMEVIK_PARAMETER_TAG + "ReportType";
        public const string RETURN_URL = CYMEVIK_PARAMETER_TAG + "ReturnUrl";
        public const string ROLE_ID = CYMEVIK_PARAMETER_TAG + "RoleId";
        public const string SEARCH_CRITERIA = CYMEVIK_PARAMETER_TAG + "SearchCriteria";
        public const string SEARCH_TYPE = CYMEVIK_PARAMETER_TAG + "SearchType";
        public const string SELECT_FOR_FILTER = CYMEVIK_PARAMETER_TAG + "SelectForFilter";
        /// <summary>
        /// The member name ends in _PARAMETER, but the key is just "ST_SessionIdOverride".
        /// </summary>
        public const string SESSION_ID_OVERRIDE_PARAMETER = CYMEVIK_PARAMETER_TAG + "SessionIdOverride";
        public const string SHOW_TEXT_FOR_CATEGORICAL_VARIABLES = CYMEVIK_PARAMETER_TAG + "ShowTextForCategoricalVariables";
        public const string SINGLE_VARIABLE_GROUP_EDIT = CYMEVIK_PARAMETER_TAG + "SingleVariableGroupEdit";
        public const string SITE_ID = CYMEVIK_PARAMETER_TAG + "SiteId";
        public const string SUBJECT_ID = CYMEVIK_PARAMETER_TAG + "SubjectId";
        public const string SUBJECT_MEDICATION_ID = CYMEVIK_PARAMETER_TAG + "SubjectMedicationId";
        public const string SUBJECT_REPORT_TEMPLATE_ID = CYMEVIK_PARAMETER_TAG + "SubjectReportTemplateId";
        public const string TABLE_DEFINITION_ID = CYMEVIK_PARAMETER_TAG + "TableDefinitionId";
        public const string TASK_ID = CYMEVIK_PARAMETER_TAG + "TaskId";
        public const string TASK_TYPE = CYMEVIK_PARAMETER_TAG + "TaskType";
        public const string TO_DATE = CYMEVIK_PARAMETER_TAG + "ToDate";
        public const string TREATMENT_GROUP_ID = CYMEVIK_PARAMETER_TAG + "TreatmentGroupId";
        public const string UPDATE_CANCELLED = CYMEVIK_PARAMETER_TAG + "UpdateCancelled";
        public const string USE_EXPORT_NAME = CYMEVIK_PARAMETER_TAG + "UseExportName";
        public const string USE_SELECTED_PROJECT = CYMEVIK_PARAMETER_TAG + "UseSelectedProject";
        public const string USER_GROUP_ID = CYMEVIK_PARAMETER_TAG + "UserGroupId";
        public const string USER_ID = CYMEVIK_PARAMETER_TAG + "UserId";
        public const string VARIABLE_GROUP_ID = CYMEVIK_PARAMETER_TAG + "VariableGroupId";
        /// <summary>
        /// "ST_VariableGroupId" is a prefix of "ST_VariableGroupIdentity", as "ST_VariableId" is of
        /// "ST_VariableIdentity", so only exact matches separate each pair.
        /// </summary>
        public const string VARIABLE_GROUP_IDENTITY = CYMEVIK_PARAMETER_TAG + "VariableGroupIdentity";
        /// <summary>
        /// The key is the short "ST_CategoryId", without "VariableGroup".
        /// </summary>
        public const string VARIABLE_GROUP_CATEGORY_ID = CYMEVIK_PARAMETER_TAG + "CategoryId";
        public const string VARIABLE_GROUP_NAME = CYMEVIK_PARAMETER_TAG + "VariableGroupName";
        public const string VARIABLE_ID = CYMEVIK_PARAMETER_TAG + "VariableId";
        public const string VARIABLE_IDENTITY = CYMEVIK_PARAMETER_TAG + "VariableIdentity";
        public const string WORKSPACE_ENTITY_TYPE = CYMEVIK_PARAMETER_TAG + "WorkspaceEntityType";
        public const string WORKSPACE_ID = CYMEVIK_PARAMETER_TAG + "WorkspaceId";
        public const string WORKSPACE_NAME = CYMEVIK_PARAMETER_TAG + "WorkspaceName";
        public const string WORKSPACE_TASK_ID = CYMEVIK_PARAMETER_TAG + "WorkspaceTaskId";
        /// <summary>
        /// This is an untagged lowercase key, "xml".
        /// </summary>
        public const string XML = "xml";
        /// <summary>
        /// Written as literals, not built from the tag, so a changed CYMEVIK_PARAMETER_TAG leaves
        /// these two as they are.
        /// </summary>
        public const string ForceDownload = "ST_ForceDownload";
        /// <summary>
        /// While the tag is "ST_", this equals CYMEVIK_PARAMETER_TAG + "ReportOutputType", and
        /// ForceDownload matches its tagged form in the same way.
        /// </summary>
        public const string ReportOutputType = "ST_ReportOutputType";

        #endregion Fields 
    }
}
