/*
 * Collects the string keys under which request values are written and read, so that both sides use
 * one spelling. Keys are compared as text, so if a value changes, anything sent under the old
 * spelling is no longer found. Most values equal their member names; the few that differ are noted
 * below.
 */
namespace CymeVik.Common.Core.Constants;

public static class RequestParameter
{
	public const string AddPageBreakBeforeEachVariableGroup = "AddPageBreakBeforeEachVariableGroup";
	public const string BinaryResourceType = "BinaryResourceType";
	public const string CachedDocumentInfoHandle = "CachedDocumentInfoHandle";
	/// <summary>
	/// The "ST_" prefix matches CymevikParameterTag; Expires, SessionIdOverrideParameter,
	/// StProjectId and UserId share it.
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
	/// The value is the single letter p, unlike the spelled-out keys around it, so searching
	/// request text for the member name will not find it.
	/// </summary>
	public const string EncryptedParameters = "p";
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
	/// The value begins with a lower-case i, unlike its neighbors, so a case-sensitive lookup must
	/// use exactly this spelling.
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
	/// Member and value differ: the key sent is SearchType, not QuickSearchType.
	/// </summary>
	public const string QuickSearchType = "SearchType";
	public const string ReferenceId = "ReferenceId";
	/// <summary>
	/// The key is ReferenceableEntity, without the Id suffix that the member name has.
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
	public const string SessionIdOverrideParameter = "ST_SessionIdOverride";
	public const string SiteId = "SiteId";
	public const string SortVariableGroupsAlphabetically = "SortVariableGroupsAlphabetically";
	/// <summary>
	/// This key is separate from the ProjectId key, so one request can carry both with different
	/// values.
	/// </summary>
	public const string StProjectId = "ST_ProjectId";
	/// <summary>
	/// A StartsWith test against this value matches exactly five keys defined here, and any new key
	/// given this prefix will match as well.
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
	/// <summary>
	/// Keyed ST_UserId, so it does not match a value sent under a plain UserId key.
	/// </summary>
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
