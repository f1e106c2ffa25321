/*
 * Defines a fixed set of string keys as public constants, so callers share one spelling of each
 * key instead of repeating literals. There are no methods and no state. Most values equal their
 * field name, with a few exceptions marked below. C# const values are copied into each consuming
 * assembly at compile time, so changing a value here reaches other assemblies only after they are
 * rebuilt.
 */
using System.Web;

namespace CymeVik.Common.Core
{
    /// <summary>
    /// Every member is a const and so belongs to the type itself. Callers write
    /// RequestParameter.ProjectId, and creating an instance gives them nothing more. Every value in
    /// the list is distinct. A new key must not reuse an existing value, or two fields would name
    /// the same request entry.
    /// </summary>
    public class RequestParameter
    {
        /// <summary>
        /// Entries are kept in ordinal alphabetical order of field name, which is why DoZipOutput
        /// comes before DocumentId (uppercase Z sorts before lowercase c). That makes a duplicate
        /// or missing key easier to spot.
        /// </summary>
        public const string AddPageBreakBeforeEachVariableGroup = "AddPageBreakBeforeEachVariableGroup";
        public const string BinaryResourceType                  = "BinaryResourceType";
        public const string CachedDocumentInfoHandle            = "CachedDocumentInfoHandle";
        public const string CategoryId                          = "CategoryId";
        public const string CustomerId                          = "CustomerId";
        public const string DataSetId                           = "DataSetId";
        public const string DataSetOutputVariableId             = "DataSetOutputVariableId";
        public const string DataViewDefinitionId                = "DataViewDefinitionId";
        public const string DataViewItemDefinitionId            = "DataViewItemDefinitionId";
        public const string DateFormat                          = "DateFormat";
        public const string Description                         = "Description";
        public const string DoZipOutput                         = "DoZipOutput";
        public const string DocumentId                          = "DocumentId";
        public const string EncounterId                         = "EncounterId";
        /// <summary>
        /// The value is the single letter "p", not the field name. Code that reads or writes this
        /// entry by literal must use "p". Renaming the field changes nothing on the wire, but
        /// changing this value does.
        /// </summary>
        public const string EncryptedParameters                 = "p";
        public const string EntityDefinitionId                  = "EntityDefinitionId";
        public const string EntityId                            = "EntityId";
        public const string EntityTypeId                        = "EntityTypeId";
        public const string ExpirationDateTime                  = "ExpirationDateTime";
        public const string ExportAll                           = "ExportAll";
        public const string ExternalVariableGroupIds            = "ExternalVariableGroupIds";
        public const string FilePath                            = "FilePath";
        public const string FilterId                            = "FilterId";
        public const string ForceDownload                       = "ForceDownload";
        public const string FromDate                            = "FromDate";
        public const string IncludeNullSecondaryEncounters      = "IncludeNullSecondaryEncounters";
        public const string IncludeOnlyEnrolledSubjects         = "IncludeOnlyEnrolledSubjects";
        public const string IntervalGroupName                   = "IntervalGroupName";
        public const string IntervalId                          = "IntervalId";
        /// <summary>
        /// This value starts with a lowercase letter, unlike every other value here. Any
        /// case-sensitive lookup must use exactly "isDue", and "IsDue" would not match it.
        /// </summary>
        public const string IsDue                               = "isDue";
        public const string IsErrorLog                          = "IsErrorLog";
        public const string IsMyAccount                         = "IsMyAccount";
        public const string IsSecondaryEncounter                = "IsSecondaryEncounter";
        public const string IsUniversalSubjectVariable          = "IsUniversalSubjectVariable";
        public const string Language                            = "Language";
        public const string Name                                = "Name";
        public const string OutputIntervalGroupId               = "OutputIntervalGroupId";
        public const string OutputType                          = "OutputType";
        public const string Password                            = "Password";
        public const string PrintProjectSubjectForm             = "PrintProjectSubjectForm";
        public const string ProjectId                           = "ProjectId";
        public const string ProjectName                         = "ProjectName";
        public const string ReferenceId                         = "ReferenceId";
        /// <summary>
        /// The value drops the "Id" suffix that the field name has. The key sent or read is
        /// "ReferenceableEntity", not "ReferenceableEntityId".
        /// </summary>
        public const string ReferenceableEntityId               = "ReferenceableEntity";
        public const string RenderMode                          = "RenderMode";
        public const string ReportOutputType                    = "ReportOutputType";
        public const string ReportType                          = "ReportType";
        public const string RoleId                              = "RoleId";
        public const string RunDependencies                     = "RunDependencies";
        public const string SaveCache                           = "SaveCache";
        public const string ScriptConsolidationCacheType        = "ScriptConsolidationCacheType";
        public const string SearchParameter                     = "SearchParameter";
        /// <summary>
        /// The field name and the value differ: the key is "SearchType". The entry sits among the S
        /// fields because of its value, so it breaks the field-name ordering. It is a separate key
        /// from SubjectSearchType below, and the two do not share a request entry.
        /// </summary>
        public const string QuickSearchType                     = "SearchType";
        public const string SiteId                              = "SiteId";
        public const string SortVariableGroupsAlphabetically    = "SortVariableGroupsAlphabetically";
        public const string SubjectId                           = "SubjectId";
        public const string SubjectMedicationId                 = "SubjectMedicationId";
        /// <summary>
        /// This is a different key from the "SearchType" value above, even though both names end in
        /// SearchType. The two can appear in the same request without clashing.
        /// </summary>
        public const string SubjectSearchType                   = "SubjectSearchType";
        public const string TaskId                              = "TaskId";
        public const string TaskType                            = "TaskType";
        public const string TimeStamp                           = "TimeStamp";
        public const string ToDate                              = "ToDate";
        public const string UseCache                            = "UseCache";
        public const string VariableGroupCategory               = "VariableGroupCategory";
        public const string VariableGroupId                     = "VariableGroupId";
        public const string VariableGroupIdentity               = "VariableGroupIdentity";
        public const string VariableGroupIdentityList           = "VariableGroupIdentityList";
        public const string VariableId                          = "VariableId";
        public const string VariableIdentity                    = "VariableIdentity";
        public const string WorkspaceEntityType                 = "WorkspaceEntityType";
        public const string WorkspaceId                         = "WorkspaceId";
    }
}
