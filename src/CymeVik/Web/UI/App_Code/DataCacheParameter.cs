/*
 * Holds string names for parameters as compile-time constants; most values are the member name
 * with a lowercase first letter, and no two values are the same, so one key never stands for two
 * parameters. Because these are const fields, each string is copied into every assembly that uses
 * it, so changing a value means rebuilding those callers too.
 */
using System.Data.Linq.SqlClient;

namespace CymeVik.Web.UI.App_Code {
    public static class DataCacheParameter {
        /// <summary>
        /// CallerUserId, UserId and UserIdBeingManaged are three separate keys with different text,
        /// so using one in place of another looks up a different parameter.
        /// </summary>
        public const string CallerUserId = "callerUserId";
        public const string Category = "category";
        public const string ChartDefinitionId = "chartDefinitionId";
        public const string CustomerId = "customerId";
        public const string Context = "context";
        public const string DataSetExportOptions = "dataSetExportOptions";
        /// <summary>
        /// The value is metaData, not dataSetExportMetaData as the member name would suggest, so
        /// any code matching on the raw text must use this shorter string.
        /// </summary>
        public const string DataSetExportMetaData = "metaData";
        public const string DataSetId = "dataSetId";
        public const string DataViewDefinitionId = "dataViewDefinitionId";
        public const string EnrollmentStatus = "enrollmentStatus";
        public const string ExcludeIfNotAllowedForSubject = "excludeIfNotAllowedForSubject";
        public const string FilterId = "filterId";
        public const string IncludeHasDataFlag = "includeHasDataFlag";
        public const string IncludeProjectSubjectVariables = "includeProjectSubjectVariables";
        public const string IncludeUserInfo = "includeUserInfo";
        public const string IncludeVariableGroups = "includeVariableGroups";
        public const string IntervalId = "intervalId";
        public const string IsDeathDateSet = "isDeathDateSet";
        public const string IsDiscontinuationDateSet = "isDiscontinuationDateSet";
        public const string IsForDoubleDataEntry = "isForDoubleDataEntry";
        public const string IsNameExportable = "isNameExportable";
        public const string IsProjectSpecificIdExportable = "isProjectSpecificIdExportable";
        public const string IsReferenceIdExportable = "isReferenceIdExportable";
        public const string MedicationClassId = "medicationClassId";
        public const string MedicationId = "medicationId";
        public const string OutputIntervalGroupId = "outputIntervalGroupId";
        public const string OutputVariableIdList = "outputVariableIdList";
        public const string PopulateBaselineDate = "populateBaselineDate";
        public const string ProjectId = "projectId";
        /// <summary>
        /// ProjectRoles and UsersProjectRoles hold different text and are not interchangeable.
        /// </summary>
        public const string ProjectRoles = "projectRoles";
        public const string ProjectValue = "projectValue";
        public const string ReportDefinitionId = "reportDefinitionId";
        public const string Role = "role";
        public const string SiteId = "siteId";
        public const string SubjectId = "subjectId";
        public const string SubjectSearchParameters = "subjectSearchParameters";
        public const string TableDefinitionId = "tableDefinitionId";
        public const string UpdateOutdatedCodes = "updateOutdatedCodes";
        public const string UserId = "userId";
        public const string UserIdBeingManaged = "userIdBeingManaged";
        public const string UsersProjectRoles = "usersProjectRoles";
        public const string UserType = "userType";
        public const string VariableGroupId = "variableGroupId";
        /// <summary>
        /// VariableGroupIdentity is a key of its own, not a longer spelling of VariableGroupId.
        /// </summary>
        public const string VariableGroupIdentity = "variableGroupIdentity";
        public const string WorkspaceId = "workspaceId";
    }
}
