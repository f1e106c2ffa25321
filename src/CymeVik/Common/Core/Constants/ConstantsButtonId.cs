/*
 * Holds the string identifiers used for buttons. Anything that matches a button does so by the
 * string value, not by the constant name, and several values differ from their names, so copy the
 * constant rather than retyping a name. Because these are const fields, C# compiles each value
 * into every caller, so changing a value means rebuilding every assembly that references it.
 */
namespace CymeVik.Common.Core.Constants
{
	public static class ConstantsButtonId
	{
		public const string ASSIGN_DATASETS = "AssignDataSets";
		public const string ASSIGN_MEDICATIONS = "AssignMedications";
		public const string ASSIGN_UNIVERSAL_SUBJECT_VARIABLES = "AssignUniversalSubjectVariables";
		public const string BACK = "Back";
		public const string CANCEL = "Cancel";
		public const string CLEAR = "Clear";
		public const string CONTINUE = "Continue";
		/// <summary>
		/// The value is the short form "Copy", not a spelling of the constant name.
		/// </summary>
		public const string COPY_SELECTED_VARIABLES = "Copy";
		public const string CREATE_NEW_VERSION = "CreateNewVersion";
		public const string DELETE_SELECTED_VARIABLES = "DeleteSelectedVariables";
		/// <summary>
		/// Anything matching this button must use the value as spelled here, "DelteSubject", not a
		/// string rebuilt from the constant name.
		/// </summary>
		public const string DELETE_SUBJECT = "DelteSubject";
		public const string EDIT_ENCOUNTER_VARIABLE_GROUPS = "EditEncounterVariableGroups";
		public const string EDIT_EXPRESSION = "EditExpression";
		public const string EDIT_PROJECT = "EditProject";
		public const string EDIT_SUBJECT = "EditSubject";
		public const string EDIT_SUBJECT_VARIABLE_GROUPS = "EditSubjectVariableGroups";
		public const string EDIT_UNIVERSAL_PROJECT_VARIABLE_GROUPS = "EditUniversalProjectVariableGroups";
		public const string EDIT_UNIVERSAL_SUBJECT_VARIABLE_GROUPS = "EditUniversalSubjectVariableGroups";
		public const string EDIT_USER = "EditUser";
		public const string EDIT_WORKSPACE = "EditWorkspace";
		public const string EXCLUDE_ALL = "ExcludeAll";
		/// <summary>
		/// EXCEL, PDF, SAS, SAS_ZIP, SPSS and WORD have mixed-case values such as "Excel", while
		/// the matching ConstantsExport output types are upper case such as "EXCEL". An ordinal
		/// comparison of one set against the other therefore fails, so map between them explicitly
		/// or compare without regard to case.
		/// </summary>
		public const string EXCEL = "Excel";
		public const string EXPORT = "Export";
		public const string EXPORT_ALL = "ExportAll";
		public const string HIDE_ALL_VERSIONS = "HideAllVersions";
		public const string IMPORT_EXPORT = "ImportExport";
		public const string INCLUDE_ALL = "IncludeAll";
		/// <summary>
		/// ENROLL's value is "IncludeInProject" while UNENROLL's is "UnEnroll", so the pair cannot
		/// be matched by adding or stripping an "Un" prefix.
		/// </summary>
		public const string ENROLL = "IncludeInProject";
		public const string MANAGE_ROLES = "ManageRoles";
		public const string NEW_ADVERSE_EVENT = "NewAdverseEvent";
		public const string NEW_CALCULATED_VARIABLE = "NewCalculatedVariable";
		/// <summary>
		/// NEW_FILE and NEW_CHART both hold "NewChart", so they cannot be told apart at run time,
		/// and a C# switch with a case label for each fails to compile with a duplicate case label
		/// error.
		/// </summary>
		public const string NEW_FILE = "NewChart";
		public const string NEW_CHART = "NewChart";
		public const string NEW_CODED_VALUE = "NewCodedValue";
        public const string NEW_COLUMN_GROUP_BY = "NewColumnGroupBy";
        public const string NEW_DATASET = "NewDataSet";
		public const string NEW_DATAVIEW = "NewDataView";
		public const string NEW_DATAVIEW_ITEM = "NewDataViewItem";
		public const string NEW_ENCOUNTER = "NewEncounter";
		public const string NEW_FILTER = "NewFilter";
        public const string NEW_GROUP_BY = "NewGroupBy";
		public const string NEW_INTERVAL = "NewInterval";
		public const string NEW_MEDICATION = "NewMedication";
		public const string NEW_MEDICATION_CLASS = "NewMedicationClass";
		public const string NEW_MEDICATION_GROUP = "NewMedicationGroup";
		public const string NEW_MISSING_VALUE = "NewMissingValue";
		public const string NEW_OUTPUT_INTERVAL_GROUP = "NewOutputIntervalGroup";
		public const string NEW_PICK_LIST_ELEMENT = "NewPickListElement";
		public const string NEW_PROJECT = "NewProject";
		public const string NEW_REPORT = "NewReport";
		public const string NEW_REPORT_TEMPLATE = "NewReportTemplate";
        public const string NEW_ROW_GROUP_BY = "NewRowGroupBy";
        public const string NEW_SITE = "NewSite";
		public const string NEW_SUBJECT = "NewSubject";
		public const string NEW_TABLE = "NewTable";
		public const string NEW_TASK = "NewTask";
		public const string NEW_TREATMENT_GROUP = "NewTreatmentGroup";
		public const string NEW_USER = "NewUser";
        public const string NEW_USER_GROUP = "NewUserGroup";
		public const string NEW_VARIABLE = "NewVariable";
		public const string NEW_VARIABLE_GROUP = "NewVariableGroup";
		public const string NEW_WORKSPACE = "NewWorkspace";
		public const string NORMAL_MODE = "NormalMode";
		public const string PDF = "PDF";
		public const string PRINT = "Print";
		public const string PUBLISH = "Publish";
		/// <summary>
		/// Matching must use the value exactly as written here, "QuickEdidMode".
		/// </summary>
		public const string QUICK_EDIT_MODE = "QuickEdidMode";
		/// <summary>
		/// The value "Randomization" differs from RANDOMIZE's "Randomize" by its ending only, so a
		/// prefix test would confuse the two.
		/// </summary>
		public const string RANDOMIZATION_CONFIGURATION = "Randomization";
		public const string RANDOMIZE = "Randomize";
		public const string REMOVE_FROM_PROJECT = "RemoveFromProject";
		public const string RESET_FAILED_LOGIN_ATTEMPTS = "ResetFailedLoginAttempts";
		public const string RESET_PASSWORD = "ResetPassword";
		public const string REVERT = "Revert";
		public const string SAS = "Sas";
		public const string SAS_ZIP = "SasZip";
		/// <summary>
		/// SAVE_AND_RETURN's value is the bare "Save", while SAVE_AND_CONTINUE's is
		/// "SaveAndContinue".
		/// </summary>
		public const string SAVE_AND_RETURN = "Save";
		public const string SAVE_AND_CONTINUE = "SaveAndContinue";
		public const string SCREEN = "Screen";
		public const string SELECT = "Select";
		public const string SELECT_ALL = "SelectAll";
		public const string SHOW_ALL_VERSIONS = "ShowAllVersions";
		public const string SHOW_DISTRIBUTIONS = "ShowDistributions";
		public const string SHOW_GENERIC_NAME = "ShowGenericName";
		public const string SHOW_TRADE_NAME = "ShowTradeName";
		public const string SIGN = "Sign";
		public const string SPSS = "Spss";
		public const string UNENROLL = "UnEnroll";
		public const string UNRANDOMIZE = "UnRandomize";
		public const string UNPUBLISH = "UnPublish";
		public const string UNSCREEN = "UnScreen";
		public const string UNSELECT_ALL = "UnselectAll";
		public const string UNSIGN = "UnSign";
		public const string UPGRADE = "Upgrade";
		/// <summary>
		/// REFRESH_PAGE's value is "UpdateDisplay", so a search for "RefreshPage" will not find
		/// where it is handled.
		/// </summary>
		public const string REFRESH_PAGE = "UpdateDisplay";
		public const string VALIDATE = "Validate";
		public const string VARIABLE_PANEL_PREVIEW_OFF = "VariablePanelPreviewOff";
		public const string VARIABLE_PANEL_PREVIEW_ON = "VariablePanelPreviewOn";
		public const string WEB_PREVIEW = "WebPreview";
		public const string WORD = "Word";
	}
}
