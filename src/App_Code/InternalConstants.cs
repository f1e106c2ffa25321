using CymeVik.Common.Core.Enums;
using CymeVik.Common;
using System.Collections.Generic;

namespace App_Code
{
    /// <summary>
    /// Keys naming cached items.
    /// </summary>
    public static class DataCacheConstants
    {
        public const string EntityCopy = "EntityCopy";
        public const string ProjectChecklist = "ProjectChecklist";
        public const string VariablePanelPreviewAdapter = "VariablePanelPreviewAdapter";        
    }

    /// <summary>
    /// Parameter names passed with data cache requests; values are case-sensitive strings, so they
    /// must match the receiving side exactly.
    /// </summary>
    public static class DataCacheParameter
    {
        public const string CallerUserId = "callerUserId";
        public const string Category = "category";
        public const string ChartDefinitionId = "chartDefinitionId";
        public const string DataSetExportOptions = "dataSetExportOptions";
        /// <summary>
        /// The value is "metaData", not a name matching the field.
        /// </summary>
        public const string DataSetExportMetaData = "metaData";
        
        /// <summary>
        /// This is the identity of the entity for which the differences are to be returned to the client in 
        /// XML format (e.g., the Site number). This is a value to which
        /// a caller application must have access.
        /// </summary>
        public const string CustomerId = "customerId";
        
        /// <summary>
        /// This is the identity of the project dataset that is being exported
        /// </summary>
        public const string DataSetId = "dataSetId";
        
        /// <summary>
        /// DataSet requires the Datacache
        /// </summary>
        public const string DataViewDefinitionId = "dataViewDefinitionId";
        /// <summary>
        /// The remaining names follow the field name in camel case unless noted.
        /// </summary>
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
        /// <summary>
        /// (List&lt;int&gt;) -- A list of output variable identities that will be limited to a particular project dataset view definition
        /// </summary>
        public const string OutputVariableIdList = "outputVariableIdList";

        /// <summary>
        /// This is the identity of the project that owns the entity in question. Typically, this is a value that must
        /// be submitted to create a new item. This is a value to which
        /// a caller application must have access.
        /// </summary>
        public const string ProjectId = "projectId";
        public const string ProjectRoles = "projectRoles";
        public const string ProjectValue = "projectValue";

        /// <summary>
        /// Report Definition requires the Datacache
        /// </summary>
        public const string ReportDefinitionId = "reportDefinitionId";
        public const string Role = "role";

        /// <summary>
        /// This is the identity of the site that owns the object in question. Typically, this is a value that must
        /// be submitted to create a new item. This is a value to which
        /// a caller application must have access.
        /// </summary>
        public const string SiteId = "siteId";

        /// <summary>
        /// This is the identity of the subject anywhere in the project (may be site specific) for which
        /// the differences will be returned.
        /// </summary>
        public const string SubjectId = "subjectId";

        public const string SubjectSearchParameters = "subjectSearchParameters";

        /// <summary>
        /// Table Definition requires the Datacache
        /// </summary>
        public const string TableDefinitionId = "tableDefinitionId";
        public const string TaskFilter = "taskFilter";
        public const string TaskType = "taskType";

        /// <summary>
        /// When a variable is recoded, the codes become available. In some circumstances, project subject
        /// variables retain the code so it was valid at the time the row was saved. They can either remain that
        /// way or be updated to become fully current.
        /// </summary>
        public const string UpdateOutdatedCodes = "updateOutdatedCodes";
        public const string UserIdBeingManaged = "userIdBeingManaged";

        /// <summary>
        /// Project Query Results contain a list of project roles that can be used to determine if the user can
        /// see a particular row in the result.
        /// </summary>
        public const string UsersProjectRoles = "usersProjectRoles";
        public const string UserType = "userType";
        public const string VariableGroupId = "variableGroupId";

        /// <summary>
        /// This is the identity of the variable group for which the changes are to be returned to the client. 
        /// Typically, this is a value that must
        /// be submitted to create a new item. This is a value to which
        /// a caller application must have access.
        /// </summary>
        public const string VariableGroupIdentity = "variableGroupIdentity";

        /// <summary>
        /// Workspaces require the workspaceId 
        /// </summary>
        public const string WorkspaceId = "workspaceId";
    }
}
