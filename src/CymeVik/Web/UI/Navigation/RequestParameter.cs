/*
 * Names the request parameter keys shared by pages and links, so the code that adds a value and
 * the page that reads it agree on the string. OverviewEntityBasePage reads EntityId as an integer,
 * and ProjectOverviewPageLink writes ProjectId. Most values equal their constant names, and the
 * exceptions are noted below. These strings are the keys stored in parameter collections, so
 * changing a value breaks any code that still uses the old string as a literal.
 */
namespace CymeVik.Web.UI.Navigation
{
    public class RequestParameter
    {
        public const string RoleId = "RoleId";
        public const string CustomerId = "CustomerId";
        public const string BinaryResourceType = "BinaryResourceType";
        public const string CachedDocumentInfoHandle = "CachedDocumentInfoHandle";
        public const string CategoryId = "CategoryId";
        public const string DataSetId = "DataSetId";
        public const string DataSetOutputVariableId = "DataSetOutputVariableId";
        public const string DataViewDefinitionId = "DataViewDefinitionId";
        public const string DataViewItemDefinitionId = "DataViewItemDefinitionId";
        public const string DateFormat = "DateFormat";
        public const string Description = "Description";
        public const string DocumentId = "DocumentId";
        public const string DoZipOutput = "DoZipOutput";
        public const string EncounterId = "EncounterId";
        /// <summary>
        /// Unlike the rest, this key is the single letter p rather than the constant name. A lookup
        /// by the text EncryptedParameters would not find it.
        /// </summary>
        public const string EncryptedParameters = "p";
        public const string EntityDefinitionId = "EntityDefinitionId";
        /// <summary>
        /// OverviewEntityBasePage reads this key as an int. ProjectOverviewPageLink sets the same
        /// key through the literal string EntityId, so the two strings must stay equal.
        /// </summary>
        public const string EntityId = "EntityId";
        public const string EntityTypeId = "EntityTypeId";
        public const string ExpirationDateTime = "ExpirationDateTime";
        public const string ExportAll = "ExportAll";
        public const string ExternalVariableGroupIds = "ExternalVariableGroupIds";
        public const string FilePath = "FilePath";
        public const string FilterId = "FilterId";
        public const string ForceDownload = "ForceDownload";
        public const string FromDate = "FromDate";
        public const string IncludeNullSecondaryEncounters = "IncludeNullSecondaryEncounters";
        public const string IncludeOnlyEnrolledSubjects = "IncludeOnlyEnrolledSubjects";
        public const string IntervalGroupName = "IntervalGroupName";
        public const string IntervalId = "IntervalId";
        /// <summary>
        /// The value starts with a lowercase letter, unlike the constant name. If parameter keys
        /// are compared case-sensitively, isDue and IsDue are different keys.
        /// </summary>
        public const string IsDue = "isDue";
        public const string IsMyAccount = "IsMyAccount";
        public const string IsSecondaryEncounter = "IsSecondaryEncounter";
        public const string IsUniversalSubjectVariable = "IsUniversalSubjectVariable";
        public const string Language = "Language";
        public const string Name = "Name";
        public const string OutputIntervalGroupId = "OutputIntervalGroupId";
        public const string OutputType = "OutputType";
        public const string Password = "Password";
        /// <summary>
        /// ProjectOverviewPageLink sets this together with EntityId, giving both the project id.
        /// </summary>
        public const string ProjectId = "ProjectId";
        public const string ProjectName = "ProjectName";
        /// <summary>
        /// The key drops the Id suffix of the constant name, so requests carry ReferenceableEntity.
        /// </summary>
        public const string ReferenceableEntityId = "ReferenceableEntity";
        public const string ReferenceId = "ReferenceId";
        public const string ReportOutputType = "ReportOutputType";
        public const string ReportType = "ReportType";
        public const string SaveCache = "SaveCache";
        public const string ScriptConsolidationCacheType = "ScriptConsolidationCacheType";
        public const string SearchParameter = "SearchParameter";
        public const string SearchType = "SearchType";
        public const string SiteId = "SiteId";
        public const string SubjectId = "SubjectId";
        public const string SubjectMedicationId = "SubjectMedicationId";
        public const string TaskId = "TaskId";
        public const string TaskType = "TaskType";
        public const string TimeStamp = "TimeStamp";
        public const string ToDate = "ToDate";
        public const string UseCache = "UseCache";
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
