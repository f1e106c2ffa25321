/*
 * Holds string constants, each a key text that other code can refer to by name instead of
 * repeating the literal. Most values equal their constant's name. Some instead add a trailing
 * colon, contain spaces or lowercase words, differ in casing, or repeat another constant's text,
 * so two names can resolve to one key. Being const, each value is copied into every assembly that
 * uses it at compile time, so changing a value means rebuilding those assemblies too. The class
 * has no state and needs no order of use.
 */
namespace CymeVik.Common.Core.Constants
{

	/// <summary>
	/// Constant names must be unique within the class, but values need not be. Several pairs below
	/// share one text, so a lookup by value cannot tell which constant was meant.
	/// </summary>
	public static class ConstantsField
	{
		//NOTE:
		//Some are intentionally duplicated because they're requred to be so.

		public const string AbVersion = "AbVersion";
		/// <summary>
		/// Entries run roughly in alphabetical order of constant name, with a few out of place, so
		/// find a key by name rather than by position.
		/// </summary>
		public const string AccountInactivityAllowedDays = "AccountInactivityAllowedDays";
		public const string ActionDate = "ActionDate";
		public const string ActionIndex = "ActionIndex";
		public const string ActionTaken = "ActionTaken";
		public const string ActivityDate = "ActivityDate";
		public const string AdministrationRouteId = "AdministrationRouteId";
		public const string Address = "Address";
		public const string AllowAnonymousDataEntry = "AllowAnonymousDataEntry";
		public const string AllowDateFormatPreference = "AllowDateFormatPreference";
		public const string AllowDoubleDataEntry = "AllowDoubleDataEntry";
		public const string AllowOtherProjectsToCopy = "AllowOtherProjectsToCopy";
		public const string AllowRegistration = "AllowRegistration";
		public const string AllowSubjectsToEnterData = "AllowSubjectsToEnterData";
		public const string AllowSubjectsToLogin = "AllowSubjectsToLogin";
		public const string AllowSubjectsToTurnOffNotifications = "AllowSubjectsToTurnOffNotifications";
		public const string AnswerControlSuffix = "AnswerControlSuffix";
		public const string AnswerWidth = "AnswerWidth";
		public const string AreSubjectsScreened = "AreSubjectsScreened";
		public const string AvailableToSubjects = "AvailableToSubjects";
		public const string BaselineDate = "BaselineDate";
		public const string BeginDate = "BeginDate";
		public const string BlindingMethodId = "BlindingMethodId";
		public const string BlockSizeList = "BlockSizeList";
		public const string Body = "Body";
		public const string BrowserTypeId = "BrowserTypeId";
		public const string CategoryId = "CategoryId";
		public const string ChangeReason = "ChangeReason";
		public const string ChartDefinitionId = "ChartDefinitionId";
		/// <summary>
		/// This value ends with a colon, as do LicenseLastInstallDate, MaxDocumentUploadBytes,
		/// NumberOfSubjects, NumberOfUsers, Timestamp and UpgradeOnly. A comparison against the
		/// same word without the colon will not match.
		/// </summary>
		public const string Checksum = "Checksum:";
		public const string ClosedDate = "ClosedDate";
		public const string Code = "Code";
		public const string Comment = "Comment";
		public const string Component = "Component";
		/// <summary>
		/// Unlike the Pascal-case keys around them, these connection-string keywords contain spaces
		/// and, for the first two, lowercase words. Each must be compared or emitted exactly as
		/// written here.
		/// </summary>
		public const string ConnectionStringDatasource = "data source";
		public const string ConnectionStringInitialCatalog = "initial catalog";
		public const string ConnectionStringIntegratedSecurity = "Integrated Security";
		public const string ConnectionStringPacketSize = "Packet Size";
		/// <summary>
		/// The text Password is shared with the Password constant further down. Both names resolve
		/// to one identical key.
		/// </summary>
		public const string ConnectionStringPassword = "Password";
		/// <summary>
		/// The key text is only Timeout. The Seconds unit in the constant's name is not part of the
		/// stored text.
		/// </summary>
		public const string ConnectionStringConnectTimeoutSeconds = "Timeout";
		public const string ConnectionStringUserId = "User ID";

		/// <summary>
		/// Expression keys come in four distinct texts: Expression, ConsolidatedExpression,
		/// ExecutableExpression and ScreeningExpression. Using one in place of another addresses a
		/// different key.
		/// </summary>
		public const string ConsolidatedExpression = "ConsolidatedExpression";

		/// <summary>
		/// UserDefinedFunctions likewise has plain, Consolidated, Executable and Screening forms.
		/// Each is its own string.
		/// </summary>
		public const string ConsolidatedUserDefinedFunctions = "ConsolidatedUserDefinedFunctions";

		public const string Contents = "Contents";
		public const string CreateDate = "CreateDate";
		public const string CssClass = "CssClass";
		/// <summary>
		/// The Current-prefixed keys are separate strings from VariableGlobalId,
		/// VariableGroupGlobalId and VariablePickListElementGlobalId further down.
		/// </summary>
		public const string CurrentVariableGlobalId = "CurrentVariableGlobalId";
		public const string CurrentVariableGroupGlobalId = "CurrentVariableGroupGlobalId";
		public const string CurrentVariablePickListElementGlobalId = "CurrentVariablePickListElementGlobalId";
		public const string CustomerId = "CustomerId";
		public const string CustomerName = "CustomerName";
		public const string Data = "Data";
		public const string DataCompletionStatusId = "DataCompletionStatusId";
		public const string DataEntryCss = "DataEntryCss";
		public const string DataEntryOverride = "DataEntryOverride";
		public const string DataEntryPrompt = "DataEntryPrompt";
		public const string DataEntryScript = "DataEntryScript";
		public const string DataExportName = "DataExportName";
		public const string DataViewDefinitionId = "DataViewDefinitionId";
		/// <summary>
		/// These three values spell DataSet with a capital S, while the constant names use Dataset.
		/// An exact-case comparison against the name's spelling fails.
		/// </summary>
		public const string DatasetId = "DataSetId";
		public const string DatasetOutputVariableId = "DataSetOutputVariableId";
		public const string DatasetVariableAlias = "DataSetVariableAlias";
		public const string DaysPasswordValid = "DaysPasswordValid";
		public const string DeathDate = "DeathDate";
		public const string DecimalPoints = "DecimalPoints";
		/// <summary>
		/// Each Default width key is a separate string from its plain counterpart, for example
		/// DefaultAnswerWidth versus AnswerWidth and DefaultPromptWidth versus PromptWidth.
		/// </summary>
		public const string DefaultAnswerWidth = "DefaultAnswerWidth";
		public const string DefaultDateFormat = "DefaultDateFormat";
		public const string DefaultLeftColumnWidth = "DefaultLeftColumnWidth";
		public const string DefaultPromptWidth = "DefaultPromptWidth";
		public const string DefaultRightColumnWidth = "DefaultRightColumnWidth";
		public const string DefaultValue = "DefaultValue";
		public const string Description = "Description";
		public const string DeterminesScreeningStatus = "DeterminesScreeningStatus";
		public const string DiscontinuationDate = "DiscontinuationDate";
		public const string DisplayName = "DisplayName";
		public const string DisplayOneVariablePerPage = "DisplayOneVariablePerPage";
		public const string DisplayOrder = "DisplayOrder";
		/// <summary>
		/// This key and DisplayRequiredFieldIndicators on the next line differ only by a final s.
		/// They are two distinct keys.
		/// </summary>
		public const string DisplayRequiredFieldIndicator = "DisplayRequiredFieldIndicator";
		public const string DisplayRequiredFieldIndicators = "DisplayRequiredFieldIndicators";
		public const string DisplayVariableNumbers = "DisplayVariableNumbers";
		public const string DoubleDataEnterAllSubjects = "DoubleDataEnterAllSubjects";
		public const string DocumentId = "DocumentId";
		public const string Dose = "Dose";
		public const string DueDate = "DueDate";
		public const string EmailAddress = "EmailAddress";
		public const string EmailId = "EmailId";
		public const string EmailTemplateId = "EmailTemplateId";
		public const string EmailTemplateTypeId = "EmailTemplateTypeId";
		public const string EnableSubjectPortals = "EnableSubjectPortals";
		public const string EncounterDate = "EncounterDate";
		/// <summary>
		/// EncounterDateDouble is its own key and shares no text match with EncounterDate.
		/// </summary>
		public const string EncounterDateDouble = "EncounterDateDouble";
		public const string EncounterId = "EncounterId";
		/// <summary>
		/// These six keys form three pairs, for create, edit and view. Each pair has a numeric-unit
		/// key (Days or Hours) and a RuleId key, and the unit differs between create and the other
		/// two.
		/// </summary>
		public const string EncounterSubjectCreateDays = "EncounterSubjectCreateDays";
		public const string EncounterSubjectCreateRuleId = "EncounterSubjectCreateRuleId";
		public const string EncounterSubjectEditHours = "EncounterSubjectEditHours";
		public const string EncounterSubjectEditRuleId = "EncounterSubjectEditRuleId";
		public const string EncounterSubjectViewHours = "EncounterSubjectViewHours";
		public const string EncounterSubjectViewRuleId = "EncounterSubjectViewRuleId";
		public const string EndDate = "EndDate";
		public const string EnrollmentDate = "EnrollmentDate";
		public const string EnrollmentStatusId = "EnrollmentStatusId";
		public const string EntityId = "EntityId";
		public const string EntityName = "EntityName";
		public const string EntityTypeId = "EntityTypeId";

		/// <summary>
		/// The Executable template keys are distinct from HeaderTemplate, FooterTemplate and
		/// Template defined elsewhere in the class.
		/// </summary>
		public const string ExecutableExpression = "ExecutableExpression";

		public const string ExecutableHeaderTemplate = "ExecutableHeaderTemplate";

		public const string ExecutableFooterTemplate= "ExecutableFooterTemplate";

		public const string ExecutableTemplate = "ExecutableTemplate";

		public const string ExecutableUserDefinedFunctions = "ExecutableUserDefinedFunctions";

		public const string ExpirationDate = "ExpirationDate";
		public const string Expression = "Expression";
		public const string FailedLoginAttempts = "FailedLoginAttempts";
		public const string FavoritePageId = "FavoritePageId";
		public const string FieldSize = "FieldSize";
		public const string FileDefinitionId = "FileDefinitionId";
		public const string FileName = "FileName";
		public const string FirstName = "FirstName";
		public const string FilterOperatorId = "FilterOperatorId";
		public const string FirstScreeningEncounterDate = "FirstScreeningEncounterDate";
		/// <summary>
		/// Baseline offsets appear under several keys: FirstScreeningSecondsFromBaseline,
		/// ScreeningStatusSetSecondsFromBaseline, SecondsFromBaseline, TimeUnitsFromBaseline and
		/// FromBaselineTimeUnit. Each is a separate string.
		/// </summary>
		public const string FirstScreeningSecondsFromBaseline = "FirstScreeningSecondsFromBaseline";
		public const string FooterHorizontalTextAlignmentId = "FooterHorizontalTextAlignmentId";
		public const string FooterTemplate = "FooterTemplate";
		public const string ForAnonymousDataEntry = "ForAnonymousDataEntry";
		public const string FormId = "FormId";
		public const string Fqdn = "Fqdn";
		public const string FooterHeight = "FooterHeight";
		public const string From = "From";
		public const string FromBaselineTimeUnit = "FromBaselineTimeUnit";
		/// <summary>
		/// GlobalId on its own is a separate key from every prefixed GlobalId constant, such as
		/// SiteGlobalId or UserGlobalId.
		/// </summary>
		public const string GlobalId = "GlobalId";
		public const string GenericName = "GenericName";
		public const string HasAssignments = "HasAssignments";
		public const string HasData = "HasData";
		public const string HasEncountersCollection = "HasEncountersCollection";
		public const string HasPageBreakBefore = "HasPageBreakBefore";
		public const string HeaderHeight = "HeaderHeight";
		public const string HeaderTemplate = "HeaderTemplate";
		public const string HideInaccessibleUniversalVariables = "HideInaccessibleUniversalVariables";
		public const string IncludeInFollowupSchedule = "IncludeInFollowupSchedule";
		public const string IncludeMissingValuesForExpression = "IncludeMissingValuesForExpression";
		public const string IndentLevel = "IndentLevel";
		public const string Indication = "Indication";
		public const string IntervalId = "IntervalId";
		public const string IntervalName = "IntervalName";
		public const string IntervalUsageTypeId = "IntervalUsageTypeId";
		public const string IpAddress = "IpAddress";
		public const string IsActive = "IsActive";
		public const string IsAdverseEventInfoShown = "IsAdverseEventInfoShown";
		public const string IsAutoQuery = "IsAutoQuery";
		public const string IsBaseline = "IsBaseline";
		public const string IsDeathDate = "IsDeathDate";
		public const string IsDefault = "IsDefault";
		public const string IsDeleted = "IsDeleted";
		public const string IsDiscontinuationDate = "IsDiscontinuationDate";
		public const string IsElectronicSignatureRequired = "IsElectronicSignatureRequired";
		public const string IsExportable = "IsExportable";
		public const string IsFirstScreeningInterval = "IsFirstScreeningInterval";

		public const string IsIntermediateVariable = "IsIntermediateVariable";
		public const string IsIntervalFixed = "IsIntervalFixed";
		public const string IsMedicationInfoShown = "IsMedicationInfoShown";
		public const string IsMissingValue = "IsMissingValue";
		public const string IsNameDisplayed = "IsNameDisplayed";
		public const string IsPartOfEncounter = "IsPartOfEncounter";
		public const string IsPartOfEncounterCollection = "IsPartOfEncounterCollection";
		/// <summary>
		/// The ProjectSpecificId edit and export flags parallel the ReferenceId edit and export
		/// flags a few lines below. The four are independent keys.
		/// </summary>
		public const string IsProjectSpecificIdEditAllowed = "IsProjectSpecificIdEditAllowed";
		public const string IsProjectSpecificIdExportAllowed = "IsProjectSpecificIdExportAllowed";
		public const string IsPublished = "IsPublished";

		public const string IsReferenceIdEditAllowed = "IsReferenceIdEditAllowed";
		public const string IsReferenceIdExportAllowed = "IsReferenceIdExportAllowed";
		public const string IsSigned = "IsSigned";
		public const string IsSiteSpecific = "IsSiteSpecific";
		public const string IsSubjectNameExportAllowed = "IsSubjectNameExportAllowed";
		public const string IsSubjectSequenceBySite = "IsSubjectSequenceBySite";
		public const string IsSubjectNameShown = "IsSubjectNameShown";
		public const string IssuerUserId = "IssuerUserId";
		public const string IsVerified = "IsVerified";
		public const string LastAllowableSubjectEditTime = "LastAllowableSubjectEditTime";
		/// <summary>
		/// SelectedCustomerId sits among the L entries out of alphabetical order.
		/// </summary>
		public const string SelectedCustomerId = "SelectedCustomerId";
		public const string LastLoginDate = "LastLoginDate";
		public const string LastName = "LastName";
		public const string LastPasswordChangeDate = "LastPasswordChangeDate";
		public const string LastUpdateDate = "LastUpdateDate";
		public const string LastUpdateUserId = "LastUpdateUserId";
		public const string Layout = "Layout";
		/// <summary>
		/// The layout template keys include header, footer, Id and override variants, and each is a
		/// separate string. LayoutTemplateHeader is not the same key as HeaderTemplate.
		/// </summary>
		public const string LayoutTemplate = "LayoutTemplate";
		public const string LayoutTemplateFooter = "LayoutTemplateFooter";
		public const string LayoutTemplateHeader = "LayoutTemplateHeader";
		public const string LayoutTemplateId = "LayoutTemplateId";
		public const string LayoutTemplateOverrideFooter = "LayoutTemplateOverrideFooter";
		public const string LayoutTemplateOverrideHeader = "LayoutTemplateOverrideHeader";
		public const string LeftColumnWidth = "LeftColumnWidth";
		public const string LicenseKey = "LicenseKey";
		/// <summary>
		/// The stored text is LicenseExpirationDate with a trailing colon, not this constant's own
		/// name. Lookups match on that text.
		/// </summary>
		public const string LicenseLastInstallDate = "LicenseExpirationDate:";
		public const string LicenseType = "LicenseType";
		public const string MarginBottom = "MarginBottom";
		public const string MarginLeft = "MarginLeft";
		public const string MarginRight = "MarginRight";
		public const string MarginTop = "MarginTop";
		public const string MaxBeforeAfterTimeUnit = "MaxBeforeAfterTimeUnit";
		public const string MaxEnrollment = "MaxEnrollment";
		public const string MaxDocumentUploadBytes = "MaxDocumentUploadBytes:";
		/// <summary>
		/// The Seconds keys and the TimeUnits keys for before and after the interval are four
		/// independent strings. MaxBeforeAfterTimeUnit is a fifth.
		/// </summary>
		public const string MaxSecondsAfterInterval = "MaxSecondsAfterInterval";
		public const string MaxSecondsBeforeInterval = "MaxSecondsBeforeInterval";
		public const string MaxTimeUnitsAfterInterval = "MaxTimeUnitsAfterInterval";
		public const string MaxTimeUnitsBeforeInterval = "MaxTimeUnitsBeforeInterval";
		public const string MaxValue = "MaxValue";
		public const string MedicationClassId = "MedicationClassId";
		public const string MedicationClassName = "MedicationClassName";
		public const string MedicationGlobalId = "MedicationGlobalId";
		public const string MedicationGroupId = "MedicationGroupId";
		public const string MedicationGroupName = "MedicationGroupName";
		public const string MedicationId = "MedicationId";
		public const string Memo = "Memo";
		public const string MiddleInitial = "MiddleInitial";
		public const string MimeType = "MimeType";
		public const string MinPasswordLength = "MinPasswordLength";
		public const string MinValue = "MinValue";
		/// <summary>
		/// MissingValueBegin and MissingValueEnd share their text with VariableMissingValueBegin
		/// and VariableMissingValueEnd further down.
		/// </summary>
		public const string MissingValueBegin = "MissingValueBegin";
		public const string MissingValueEnd = "MissingValueEnd";
		public const string Name = "Name";
		/// <summary>
		/// Name, Name1 and Name2 are three distinct keys.
		/// </summary>
		public const string Name1 = "Name1";
		public const string Name2 = "Name2";
		public const string NameForSubjectDataEntry = "NameForSubjectDataEntry";
		public const string NextRandomizationSequence = "NextRandomizationSequence";
		public const string NewPickListValue = "NewPickListValue";
		public const string NewValue = "NewValue";
		public const string Note = "Note";
		public const string NotNumbered = "NotNumbered";
		public const string NumberOfSubjects = "NumberOfSubjects:";
		public const string NumberOfTextLines = "NumberOfTextLines";
		public const string NumberOfUsers = "NumberOfUsers:";
		public const string Offset = "Offset";
		public const string OpenedDate = "OpenedDate";
		public const string OriginalUsername = "OriginalUsername";
		public const string OriginalVariableIdentity = "OriginalVariableIdentity";
		public const string OtherReason = "OtherReason";
		public const string OutputVariableTypeId = "OutputVariableTypeId";
		public const string OwnedBy = "OwnedBy";
		public const string PageId = "PageId";
		public const string PageOrientationId = "PageOrientationId";
		public const string PageSizeId = "PageSizeId";
		public const string PageTypeId = "PageTypeId";
		/// <summary>
		/// Same text as ConnectionStringPassword.
		/// </summary>
		public const string Password = "Password";
		public const string PasswordNonRepeatCount = "PasswordNonRepeatCount";
		/// <summary>
		/// These four texts are identical to the names of four ErrorCode members, but they are
		/// strings, not enum values. Matching one to the other needs the enum's ToString.
		/// </summary>
		public const string PasswordRequiresLowerCase = "PasswordRequiresLowerCase";
		public const string PasswordRequiresUpperCase = "PasswordRequiresUpperCase";
		public const string PasswordRequiresNumber = "PasswordRequiresNumber";
		public const string PasswordRequiresSymbol = "PasswordRequiresSymbol";
		public const string Path = "Path";
		public const string PortalId = "PortalId";
		public const string PortalPageId = "PortalPageId";
		public const string PreferredUrlTypeId = "PreferredUrlTypeId";
		/// <summary>
		/// PicklistValue has a lowercase l, whereas NewPickListValue and the
		/// VariablePickListElement keys use a capital L. An exact-case comparison treats the two
		/// spellings as different.
		/// </summary>
		public const string PicklistValue = "PicklistValue";
		public const string PrimaryCustomerId = "PrimaryCustomerId";
		public const string PrimaryValue = "PrimaryValue";
		public const string ProjectId = "ProjectId";
		public const string ProjectName = "ProjectName";
		/// <summary>
		/// ProjectProjectId, ProjectSubjectProjectId and ProjectSubjectSubjectId are separate keys
		/// from ProjectId and SubjectId.
		/// </summary>
		public const string ProjectProjectId = "ProjectProjectId";
		public const string ProjectSpecificId = "ProjectSpecificId";
		public const string ProjectSpecificIdTemplate = "ProjectSpecificIdTemplate";
		public const string ProjectSubjectProjectId = "ProjectSubjectProjectId";
		public const string ProjectSubjectSubjectId = "ProjectSubjectSubjectId";
		public const string PromptWidth = "PromptWidth";
		public const string PublicId = "PublicId";
		public const string QueryId = "QueryId";
		public const string QueryName = "QueryName";
		public const string QueryStatusDate = "QueryStatusDate";
		public const string RandomizationCount = "RandomizationCount";
		public const string RandomizationId = "RandomizationId";
		public const string RandomizationIdTemplate = "RandomizationIdTemplate";
		public const string RandomizationMethodId = "RandomizationMethodId";
		public const string RandomizationSeed = "RandomizationSeed";
		public const string RandomizationSequence = "RandomizationSequence";
		public const string ReasonId = "ReasonId";
		public const string RecodedVariableValueId = "RecodedVariableValueId";
		public const string ReferenceId = "ReferenceId";
		/// <summary>
		/// ReferenceIdGenerationRule and ReferenceIdGenerationRuleId are two keys that differ only
		/// by the Id suffix.
		/// </summary>
		public const string ReferenceIdGenerationRule = "ReferenceIdGenerationRule";
		public const string ReferenceIdGenerationRuleId = "ReferenceIdGenerationRuleId";
		public const string ReferenceIdTemplate = "ReferenceIdTemplate";
		public const string RememberVariableValue = "RememberVariableValue";
		public const string RequiredTypeId = "RequiredTypeId";
		public const string RequiredVariableCount = "RequiredVariableCount";
		public const string RequiredVariableValueCount = "RequiredVariableValueCount";
		public const string ResolvedDate = "ResolvedDate";
		public const string Revision = "Revision";
		public const string RightColumnWidth = "RightColumnWidth";
		public const string RoleId = "RoleId";
		public const string RowVersion = "RowVersion";
		public const string ScreeningDate = "ScreeningDate";
		public const string Script = "Script";
		public const string ScreeningExpression = "ScreeningExpression";
		public const string ScreeningStatusId = "ScreeningStatusId";
		public const string ScreeningStatusSetSecondsFromBaseline = "ScreeningStatusSetSecondsFromBaseline";
		public const string ScreeningUserDefinedFunctions = "ScreeningUserDefinedFunctions";
		public const string SecondaryValue = "SecondaryValue";
		public const string SecondsFromBaseline = "SecondsFromBaseline";
		public const string SendEncounterDueNotifications = "SendEncounterDueNotifications";
		public const string SendNotifications = "SendNotifications";
		public const string SequenceNumber = "SequenceNumber";
		public const string SessionId = "SessionId";
		public const string SessionTimeoutMinutes = "SessionTimeoutMinutes";
		public const string ShowScreeningAndEnrollmentDate = "ShowScreeningAndEnrollmentDate";
		public const string SignedBy = "SignedBy";
		public const string SignedDate = "SignedDate";
		public const string SiteCode = "SiteCode";
		public const string SiteGlobalId = "SiteGlobalId";
		public const string SiteId = "SiteId";
		public const string SiteMaxEnrollment = "SiteMaxEnrollment";
		public const string SiteName = "SiteName";
		public const string StartDate = "StartDate";
		public const string StartTime = "StartTime";
		public const string StatusId = "StatusId";
		public const string SubDomain = "SubDomain";
		public const string SubGroupBlockSizeHistoryId = "SubGroupBlockSizeHistoryId";
		public const string Subject = "Subject";
		public const string SubjectDataEntryInstructionTemplate = "SubjectDataEntryInstructionTemplate";
		public const string SubjectGlobalId = "SubjectGlobalId";
		public const string SubjectId = "SubjectId";
		public const string SubjectMedicationId = "SubjectMedicationId";
		/// <summary>
		/// These four values omit the word Email that appears in their constant names.
		/// </summary>
		public const string SubjectNotificationEmailBody = "SubjectNotificationBody";
		public const string SubjectNotificationEmailFrom = "SubjectNotificationFrom";
		public const string SubjectNotificationEmailSubject = "SubjectNotificationSubject";
		public const string SubjectNotificationEmailTo = "SubjectNotificationTo";
		public const string SubjectPortalPath = "SubjectPortalPath";
		public const string SubjectReportTemplateAliasId = "SubjectReportTemplateAliasId";
		public const string SubjectReportTemplateId = "SubjectReportTemplateId";
		public const string SubjectSearchParameter = "SubjectSearchParameter";
		public const string SubjectSequence = "SubjectSequence";
		public const string SubjectSubjectId = "SubjectSubjectId";
		public const string SubjectViewId = "SubjectViewId";
		/// <summary>
		/// Each Welcome value is identical to the matching SubjectNotification value above. Both
		/// sets of names resolve to the same four keys.
		/// </summary>
		public const string SubjectWelcomeEmailBody = "SubjectNotificationBody";
		public const string SubjectWelcomeEmailFrom = "SubjectNotificationFrom";
		public const string SubjectWelcomeEmailSubject = "SubjectNotificationSubject";
		public const string SubjectWelcomeEmailTo = "SubjectNotificationTo";
		public const string SystemVariableId = "SystemVariableId";
		public const string Template = "Template";
		public const string TimeoutMinutes = "TimeoutMinutes";
		public const string TimeUnitsFromBaseline = "TimeUnitsFromBaseline";
		public const string TimesPerDay = "TimesPerDay";
		/// <summary>
		/// Trailing colon, like Checksum.
		/// </summary>
		public const string Timestamp = "Timestamp:";
		public const string TradeName = "TradeName";
		public const string TreatmentCode = "TreatmentCode";
		public const string TreatmentDisplayName = "TreatmentDisplayName";
		public const string TreatmentGroupId = "TreatmentGroupId";
		public const string TreatmentName = "TreatmentName";
		public const string TreatmentWeight = "TreatmentWeight";
		public const string TemplatePrefixList = "TemplatePrefixList";
		public const string TypeId = "TypeId";
		public const string UnitOfMeasure = "UnitOfMeasure";
		/// <summary>
		/// Trailing colon, like Checksum.
		/// </summary>
		public const string UpgradeOnly = "UpgradeOnly:";
		public const string UseChangeReason = "UseChangeReason";
		public const string UseElectronicSignatures = "UseElectronicSignatures";
		public const string UseProjectSpecificId = "UseProjectSpecificId";
		public const string UseRandomization = "UseRandomization";
		public const string UseVersioning = "UseVersioning";
		public const string UserDefinedFunctions = "UserDefinedFunctions";
		public const string UserGlobalId = "UserGlobalId";
		public const string UserId = "UserId";
		public const string Username = "Username";
		public const string UserPreferenceId = "UserPreferenceId";
		/// <summary>
		/// UserType and UserTypeId are distinct keys.
		/// </summary>
		public const string UserType = "UserType";
		public const string UserTypeId = "UserTypeId";
		public const string Value = "Value";
		public const string VariableAlias = "VariableAlias";
		public const string VariableGlobalId = "VariableGlobalId";
		public const string VariableGroupGlobalId = "VariableGroupGlobalId";
		public const string VariableGroupId = "VariableGroupId";
		public const string VariableGroupIdentity = "VariableGroupIdentity";
		public const string VariableGroupName = "VariableGroupName";
		public const string VariableId = "VariableId";
		public const string VariableIdentity = "VariableIdentity";
		/// <summary>
		/// Same text as MissingValueBegin, so either constant addresses one key. The same holds for
		/// VariableMissingValueEnd and MissingValueEnd.
		/// </summary>
		public const string VariableMissingValueBegin = "MissingValueBegin";
		public const string VariableMissingValueEnd = "MissingValueEnd";
		public const string VariableMissingValueGlobalId = "VariableMissingValueGlobalId";
		public const string VariableMissingValueId = "VariableMissingValueId";
		public const string VariableName = "VariableName";
		public const string VariablePickListElementGlobalId = "VariablePickListElementGlobalId";
		public const string VariablePickListElementId = "VariablePickListElementId";
		/// <summary>
		/// Identity, Id and GlobalId variants of a name, such as VariablePickListElementIdentity,
		/// VariablePickListElementId and VariablePickListElementGlobalId, are three separate
		/// strings.
		/// </summary>
		public const string VariablePickListElementIdentity = "VariablePickListElementIdentity";
		public const string VariablePickListElementValue = "VariablePickListElementValue";
		public const string VariableTypeId = "VariableTypeId";
		public const string VariableValue = "VariableValue";
		public const string Version = "Version";
		public const string ViewTypeId = "ViewTypeId";
		public const string Visible = "Visible";
		public const string VisitDate = "VisitDate";
		public const string WorkspaceId = "WorkspaceId";
	}

}
