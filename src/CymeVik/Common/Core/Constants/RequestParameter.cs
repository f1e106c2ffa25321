/*
 * Groups parameter names alphabetically in blank-line-separated blocks; most values equal their
 * field names, but several differ in spelling, case or prefix, and the value, not the field name,
 * is what travels in a request.
 */
namespace CymeVik.Common.Core.Constants
{
    /// <summary>
    /// Names of request parameters shared by the code that builds URLs and the code that reads
    /// them, so changing a value breaks links already issued. Most values carry no "ST_" tag; the
    /// few that do are marked by CymevikParameterTag.
    /// </summary>
    public static class RequestParameter
    {
        /// <summary>
        /// All members are const, so their strings are compiled into each calling assembly; a
        /// changed value takes effect in another assembly only when that assembly is rebuilt.
        /// </summary>
        public const string AddPageBreakBeforeEachVariableGroup = "AddPageBreakBeforeEachVariableGroup";
        public const string BinaryResourceType = "BinaryResourceType";
        public const string CachedDocumentInfoHandle = "CachedDocumentInfoHandle"; // no prefix
        /// <summary>
        /// Command is one of five names carrying the ST_ tag, along with Expires,
        /// SessionIdOverrideParameter, StProjectId and UserId, so each of them starts with the
        /// CymevikParameterTag string.
        /// </summary>
        public const string Command = "ST_Command";

        public const string CustomerId = "CustomerId";
        public const string DataSetId = "DataSetId";
        public const string DataSetOutputVariableId = "DataSetOutputVariableId";
        public const string DataViewItemDefinitionId = "DataViewItemDefinitionId";
        public const string DateFormat = "DateFormat";
        public const string Description = "Description";
        public const string DoZipOutput = "DoZipOutput";
        public const string DocumentId = "DocumentId";

        public const string EmailTemplateType = "EmailTemplateType";
        public const string EncounterId = "EncounterId";
        /// <summary>
        /// No other member here uses "p"; a second member with that value would be
        /// indistinguishable from it in a request.
        /// </summary>
        public const string EncryptedParameters = "p"; // no prefix
        public const string EntityDefinitionId = "EntityDefinitionId";
        public const string EntityId = "EntityId";
        public const string EntityTypeId = "EntityTypeId";
        public const string ExpirationDateTime = "ExpirationDateTime";
        public const string Expires = "ST_Expires";
        public const string ExportAll = "ExportAll";
        public const string ExternalVariableGroupIds = "ExternalVariableGroupIds";

        public const string FilePath = "FilePath";
        public const string FilterId = "FilterId";
        public const string ForceDownload = "ForceDownload";
        public const string FromDate = "FromDate";

        public const string Id = "Id";
        public const string IncludeNullSecondaryEncounters = "IncludeNullSecondaryEncounters";
        public const string IncludeOnlyEnrolledSubjects = "IncludeOnlyEnrolledSubjects";
        public const string IntervalGroupName = "IntervalGroupName";
        public const string IntervalId = "IntervalId";
        /// <summary>
        /// Unlike its neighbours, the value starts with a lowercase i, so code comparing names
        /// case-sensitively must use this constant rather than retyping the field name.
        /// </summary>
        public const string IsProjectVariableGroup = "isProjectVariableGroup";
        public const string IsErrorLog = "IsErrorLog";
        public const string IsMyAccount = "IsMyAccount";
        public const string IsSecondaryEncounter = "IsSecondaryEncounter";
        public const string IsUniversalSubjectVariable = "IsUniversalSubjectVariable";


        public const string Language = "Language";

        public const string Name = "Name";
        public const string OutputIntervalGroupId = "OutputIntervalGroupId";
        public const string OutputType = "OutputType";

        public const string Password = "Password";
        public const string PrintProjectSubjectForm = "PrintProjectSubjectForm";
        public const string ProjectId = "ProjectId";
        public const string ProjectName = "ProjectName";
        /// <summary>
        /// The value is SearchType, not QuickSearchType; requests carry the value, so the field
        /// name alone does not show what appears in a URL.
        /// </summary>
        public const string QuickSearchType = "SearchType";

        public const string ReferenceId = "ReferenceId";
        /// <summary>
        /// Likewise the value drops the Id suffix of the field name and is just
        /// ReferenceableEntity.
        /// </summary>
        public const string ReferenceableEntityId = "ReferenceableEntity";
        public const string RenderMode = "RenderMode";
        public const string ReportOutputType = "ReportOutputType";
        public const string ReportType = "ReportType";
        public const string RoleId = "RoleId";
        public const string RunDependencies = "RunDependencies";

        public const string SaveCache = "SaveCache";
        public const string ScriptConsolidationCacheType = "ScriptConsolidationCacheType";
        public const string SearchParameter = "SearchParameter";
        /// <summary>
        /// The field name ends in Parameter, but the value is ST_SessionIdOverride.
        /// </summary>
        public const string SessionIdOverrideParameter = "ST_SessionIdOverride";
        public const string SiteId = "SiteId";
        public const string SortVariableGroupsAlphabetically = "SortVariableGroupsAlphabetically";
        /// <summary>
        /// ST_ProjectId is a separate name from ProjectId above, so both can appear in one request
        /// as different keys.
        /// </summary>
        public const string StProjectId = "ST_ProjectId";
        /// <summary>
        /// The tag itself is a prefix string, not a parameter; all five tagged names in this class
        /// begin with exactly these three characters.
        /// </summary>
        public const string CymevikParameterTag = "ST_";
        public const string SubjectId = "SubjectId";
        public const string SubjectSearchType = "SubjectSearchType";

        public const string TimeStamp = "TimeStamp";
        public const string ToDate = "ToDate";

        public const string UseCache = "UseCache";
        public const string UsedInLayout = "UsedInLayout";
        public const string UsedInDependency = "UsedInDependency";
        public const string UsePre33Format = "UsePre33Format";
        public const string UserId = "ST_UserId";

        public const string VariableGroupCategory = "VariableGroupCategory";
        public const string VariableGroupId = "VariableGroupId";
        public const string VariableGroupIdentity = "VariableGroupIdentity";
        public const string VariableGroupIdentityList = "VariableGroupIdentityList";
        public const string VariableId = "VariableId";
        public const string VariableIdentity = "VariableIdentity";

        public const string WorkspaceEntityType = "WorkspaceEntityType";
        public const string WorkspaceId = "WorkspaceId";
    }
}
