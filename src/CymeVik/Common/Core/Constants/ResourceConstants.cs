/*
 * Holds string keys for looking up localized resources, grouped into nested classes for file
 * names, entity names, error message ids, labels, list ids, shared ids, toolbar buttons and key
 * suffixes, plus one helper that formats the placeholder text for an undefined resource. Many keys
 * are dotted paths, such as a stem followed by .Short or .Subject. Some values differ from their
 * constant names, so the value, not the name, is what must match the resources. Every member is
 * const, so C# copies these values into each assembly that uses them at compile time, and changing
 * one requires rebuilding those assemblies too.
 */
using CymeVik.Common.Core.Applications;

namespace CymeVik.Common.Core.Constants
{
  /// <summary>
  /// General constants for resources, such as entities, error messages, suffixes, and determining resource types.
  /// </summary>
  public static class ResourceConstants
  {
    #region Constants

    /// <summary>
    /// Format string with a single slot, which CreateInvalidResourceMessage fills with the type,
    /// key and suffix joined together, so the message names the exact lookup that failed.
    /// </summary>
    public const string ResourceNotFound = "RESOURCE NOT DEFINED: {0}";
    /// <summary>
    /// Also a single-slot format string, here yielding a relative image path; the value for the
    /// slot is supplied by whoever formats it.
    /// </summary>
    public const string ResourceNotFoundImagePath = "entities/error_{0}.gif";

    #endregion

    /// <summary>
    /// Builds the message shown for a resource that is not defined.
    /// </summary>
    public static string CreateInvalidResourceMessage(ResourceType type, string resourceKey, string suffixType)
    {
      // Only the dot between type and key is added here; the suffix is appended as given, so it
      // must carry its own leading dot. Example: a type printing as Labels, key Code and suffix
      // .Text give RESOURCE NOT DEFINED: Labels.Code.Text. A null key or suffix adds nothing to
      // the joined text.
      return
        string.Format(ResourceNotFound,
                      type.ToString() + "." + resourceKey + suffixType);
    }

    /// <summary>
    /// For looking up entity names.
    /// </summary>
    public static class Entities
    {
      /// <summary>
      /// Each value must equal the key used in the entity resources; renaming a constant only
      /// affects code, while changing a value breaks the lookup unless the resource key changes
      /// with it.
      /// </summary>
      public const string Medication = "Medication";
      public const string MedicationGroup = "MedicationGroup";
      public const string Project = "Project";
      public const string ReportFooter = "ReportFooter";
      public const string ResetPasswordEmailTemplate = "ResetPasswordEmailTemplate";
      /// <summary>
      /// The subject key is the template key followed by .Subject, keeping both under one dotted
      /// stem.
      /// </summary>
      public const string ResetPasswordEmailTemplateSubject = "ResetPasswordEmailTemplate.Subject";
      public const string SystemVariable = "SystemVariable";
      public const string Variable = "Variable";
      public const string VariableGroup = "VariableGroup";
    }

    /// <summary>
    /// For looking up error messages.
    /// </summary>
    public static class ErrorMessageIds
    {
      // All "add, edit, and delete" error messages.  Tries to match them against the 
      // ResultType of the service error handler, so names may look a little odd.
      public const string InvalidVariableGroupsNotSaved = "InvalidVariableGroupsNotSaved";
      /// <summary>
      /// The compiler does not check these values for uniqueness, so two constants could share one
      /// key and still build; a new id should be checked against the whole list, which is not
      /// strictly sorted.
      /// </summary>
      public const string IntervalCannotBeMadeInactive = "IntervalCannotBeMadeInactive";
      public const string InvalidReferenceId = "InvalidReferenceId";
      public const string ChangePasswordLinkExpired = "ChangePasswordLinkExpired";
      public const string ReportWithNoProject = "ReportWithNoProject";
      public const string InvalidProjectSpecificId = "InvalidProjectSpecificId";
      public const string NoAccessToReportsProject = "NoAccessToReportsProject";
      public const string NoSelectedIntervals = "NoSelectedIntervals";
      public const string InvalidEncounterStatus = "InvalidEncounterStatus";
      public const string SubjectNotFound = "SubjectNotFound";
      /// <summary>
      /// The key is AccessDeniedToUrl, longer than the constant name, so searching the resources
      /// for the name alone will not find it.
      /// </summary>
      public const string AccessDenied = "AccessDeniedToUrl";
      public const string AliasesNotCollectedAtInterval = "AliasesNotCollectedAtInterval";
      /// <summary>
      /// CannotBeDeleted and CannotBeUnAssigned are flat keys; the capital A in UnAssigned is part
      /// of the key and must be matched as written.
      /// </summary>
      public const string CannotBeDeleted = "CannotBeDeleted";
      public const string CannotBeUnAssigned = "CannotBeUnAssigned";
      public const string CheckboxDefaultValueInvalid = "CheckboxDefaultValueInvalid";
      /// <summary>
      /// The Code ids share a Code. prefix in their keys while the constant names drop the dot, so
      /// CodeTooLong maps to Code.TooLong.
      /// </summary>
      public const string CodeHasInvalidCharacters = "Code.InvalidCharacters";
      public const string CodeIsVar = "Code.IsVar";
      public const string CodeStartWithNumber = "Code.StartWithNumber";
      public const string CodeStartWithUnderscore = "Code.StartWithUnderscore";
      public const string CodeTooLong = "Code.TooLong";
      /// <summary>
      /// The Concurrency ids follow the same pattern, with one Generic key beside two keys naming
      /// an encounter and a variable.
      /// </summary>
      public const string ConcurrencyEncounterDoesNotExist = "Concurrency.EncounterDoesNotExist";
      public const string ConcurrencyGeneric = "Concurrency.Generic";
      public const string ConcurrencyVariableDoesNotExist = "Concurrency.VariableDoesNotExist";
      public const string CustomerNameMustBeUnique = "CustomerNameMustBeUnique";
      public const string DataTypeInvalid = "DataTypeInvalid";
      /// <summary>
      /// Several ids come in pairs where the second key is the first plus .Short, as with
      /// DataTypeInvalid and DataTypeInvalid.Short; the Entity, Password and UniqueEntityExists
      /// groups below use the same stem-plus-suffix form.
      /// </summary>
      public const string DataTypeInvalidShort = "DataTypeInvalid.Short";
      public const string DefaultValueLongerThanLength = "DefaultValueLongerThanLength";
      public const string DefaultValueNotAPickListValue = "DefaultValueNotAPickListValue";
      /// <summary>
      /// The Duplicate ids are flat keys equal to their constant names.
      /// </summary>
      public const string DuplicateAliasesInLayout = "DuplicateAliasesInLayout";
      public const string DuplicateProjectSpecificId = "DuplicateProjectSpecificId";
      public const string DuplicateReferenceId = "DuplicateReferenceId";
      /// <summary>
      /// This key is DuplicateTradeNameNotAllowed, not the constant name;
      /// ImportHasDuplicateTradeName and TradeNameAlreadyExists further down are separate keys.
      /// </summary>
      public const string DuplicateTradeName = "DuplicateTradeNameNotAllowed";
      public const string EmailAddressRequiredForSubject = "EmailAddressRequiredForSubject";
      public const string EncounterVariableWithoutIntervalGrouping = "EncounterVariableWithoutIntervalGrouping";
      public const string EncounterVariablesWithoutCommonIntervals = "EncounterVariablesWithoutCommonIntervals";
      public const string EndDateBeforeBeginDate = "EndDateBeforeBeginDate";
      public const string EntityInvalid = "EntityInvalid";
      public const string EntityInvalidShort = "EntityInvalid.Short";
      /// <summary>
      /// These three Entity ids sit under an Entity. prefix and each has a .Short twin, unlike
      /// EntityInvalid above, which is a flat key.
      /// </summary>
      public const string EntityLength = "Entity.Length";
      public const string EntityLengthShort = "Entity.Length.Short";
      /// <summary>
      /// The key drops the word Value: EntityMinMaxValue holds Entity.MinMax, and its short form
      /// holds Entity.MinMax.Short.
      /// </summary>
      public const string EntityMinMaxValue = "Entity.MinMax";
      public const string EntityMinMaxValueShort = "Entity.MinMax.Short";
      public const string EntityRequired = "Entity.Required";
      public const string EntityRequiredShort = "Entity.Required.Short";
      public const string ErrorProcessingReport = "ErrorProcessingReport";
      public const string ErrorSendingEmail = "ErrorSendingEmail";
      public const string ExecutableExpressionIsInvalidCannotSave = "ExecutableExpressionIsInvalidCannotSave";
      /// <summary>
      /// The Expression ids use flat keys with no dotted prefix, unlike the Code and Entity groups.
      /// </summary>
      public const string ExpressionHasError = "ExpressionHasError";
      public const string ExpressionSetsValueOfNumericCalculation = "ExpressionSetsValueOfNumericCalculation";
      public const string ExpressionWithDoubleQuote = "ExpressionWithDoubleQuote";
      public const string ExpressionWithInvalidKeyword = "ExpressionWithInvalidKeyword";
      public const string ExpressionWithSemiColon = "ExpressionWithSemiColon";
      public const string ExpressionWithValueBeingSet = "ExpressionWithValueBeingSet";
      public const string GenericError = "GenericError";
      /// <summary>
      /// GreaterThanEqual here and LessThanEqual further down are separate keys with no shared
      /// prefix.
      /// </summary>
      public const string GreaterThanEqual = "GreaterThanEqual";
      public const string IdTemplateMustHavePrefix = "IdTemplateMustHavePrefix";
      /// <summary>
      /// The Import ids are flat keys beginning with Import, apart from the dotted SubjectImport
      /// and RawImportValidation groups further down.
      /// </summary>
      public const string ImportFileNotAProject = "ImportFileNotAProject";
      public const string ImportFileNotAVariableGroup = "ImportFileNotAVariableGroup";
      public const string ImportHasDataThatIsTooLong = "ImportHasDataThatIsTooLong";
      public const string ImportHasDuplicateDataExportName = "ImportHasDuplicateDataExportName";
      public const string ImportHasMissingPortalOption = "ImportHasMissingPortalOption";
      public const string ImportHasDuplicateTradeName = "ImportHasDuplicateTradeName";
      public const string ImportIsMissingColumn = "ImportIsMissingColumn";
      public const string ImportNeedsAtLeastOneSheet = "ImportNeedsAtLeastOneSheet";
      /// <summary>
      /// The Invalid ids from here on are flat keys equal to their constant names, apart from the
      /// Username pair below.
      /// </summary>
      public const string InvalidAggregationMethodFormat = "InvalidAggregationMethodFormat";
      public const string InvalidAlias = "InvalidAlias";
      public const string InvalidAliasesInLayout = "InvalidAliasesInLayout";
      public const string InvalidAliasesInWorkspaceReport = "InvalidAliasesInWorkspaceReport";
      public const string InvalidAliasOrInactiveVariable = "InvalidAliasOrInactiveVariable";
      public const string InvalidDateFormat = "InvalidDateFormat";
      public const string InvalidLanguage = "InvalidLanguage";
      public const string InvalidMethodForVariableType = "InvalidMethodForVariableType";
      public const string InvalidPassword = "InvalidPassword";
      public const string InvalidRandomizationId = "InvalidRandomizationId";
      public const string InvalidReportMeasurement = "InvalidReportMeasurement";
      /// <summary>
      /// The four InvalidTemplateId keys and the two InvalidTemplatePrefix keys that follow are
      /// flat, with values equal to their names.
      /// </summary>
      public const string InvalidTemplateIdFormatTag = "InvalidTemplateIdFormatTag";
      public const string InvalidTemplateIdNoClosingBrace = "InvalidTemplateIdNoClosingBrace";
      public const string InvalidTemplateIdNoOpeningBrace = "InvalidTemplateIdNoOpeningBrace";
      public const string InvalidTemplateIdRequiredTagsMissing = "InvalidTemplateIdRequiredTagsMissing";
      public const string InvalidTemplatePrefix = "InvalidTemplatePrefix";
      public const string InvalidTemplatePrefixNull = "InvalidTemplatePrefixNull";
      public const string InvalidScriptLanguage = "InvalidScriptLanguage";
      public const string InvalidUnitOfMeasure = "InvalidUnitOfMeasure";
      /// <summary>
      /// The key spells UserName with a capital N while the constant says Username; the same casing
      /// shift appears in the next id and in the later Username ids, so a case-sensitive resource
      /// match needs the value's spelling.
      /// </summary>
      public const string InvalidUsername = "InvalidUserName";
      public const string InvalidUsernameOrPassword = "InvalidUserNameOrPassword";
      public const string InvalidXmlFile = "InvalidXmlFile";
      public const string InvalidXmlImport = "InvalidXmlImport";
      public const string InvalidXmlImportType = "InvalidXmlImportType";
      public const string JavaScriptValidationError = "JavaScriptValidationError";
      public const string LayoutTemplateCannotBeNull = "LayoutTemplateCannotBeNull";
      public const string LengthCannotBeDecreased = "LengthCannotBeDecreased";
      public const string LessThanEqual = "LessThanEqual";
      public const string MaxValueCannotBeMoreRestrictive = "MaxValueCannotBeMoreRestrictive";
      /// <summary>
      /// The four Medication ids each name one missing field and are flat keys equal to their
      /// names.
      /// </summary>
      public const string MedicationWithoutDataExportName = "MedicationWithoutDataExportName";
      public const string MedicationWithoutGenericName = "MedicationWithoutGenericName";
      public const string MedicationWithoutTradeName = "MedicationWithoutTradeName";
      public const string MedicationWithoutUnitOfMeasure = "MedicationWithoutUnitOfMeasure";
      public const string MethodRequiresGrouping = "MethodRequiresGrouping";
      public const string MethodCannotHaveGrouping = "MethodCannotHaveGrouping";
      public const string MinValueCannotBeMoreRestrictive = "MinValueCannotBeMoreRestrictive";
      public const string MissingValuesNamesNotUnique = "MissingValuesNamesNotUnique";
      public const string MissingValuesOverlap = "MissingValuesOverlap";
      public const string NoEmailAssociatedWithAccount = "NoEmailAssociatedWithAccount";
      public const string NoFileSelected = "NoFileSelected";
      public const string NoPickListElements = "NoPickListElements";
      public const string NoRecodedValues = "NoRecodedValues";
      public const string NoValidSitesForProject = "NoValidSitesForProject";
      public const string NumericCalculationCannotReferenceItself = "NumericCalculationCannotReferenceItself";
      public const string NumericCalculationCannotReferenceBrowserControl = "NumericCalculationCannotReferenceBrowserControl";
      public const string OutOfRange = "OutOfRange";
      /// <summary>
      /// The Password ids are dotted under Password.; DoesNotMatch and MinLength have .Short twins,
      /// while NotDifferent has none.
      /// </summary>
      public const string PasswordDoesNotMatch = "Password.DoesNotMatch";
      public const string PasswordDoesNotMatchShort = "Password.DoesNotMatch.Short";
      public const string PasswordMinLength = "Password.MinLength";
      public const string PasswordMinLengthShort = "Password.MinLength.Short";
      public const string PasswordNotDifferent = "Password.NotDifferent";
      public const string PickListDisplayNameIsNull = "PickListDisplayNameIsNull";
      public const string PickListNameDuplicate = "PickListNameDuplicate";
      public const string PickListValueDuplicate = "PickListValueDuplicate";
      public const string ProjectAccessLost = "ProjectAccessLost";
      public const string PublishReportRoleForAllProjects = "PublishReportRoleForAllProjects";
      public const string RangeValidatorMissingValuePart = "RangeValidatorMissingValuePart";
      /// <summary>
      /// The RecodedVariable ids are flat keys; RandomizationProjectNotConfigured sits after them
      /// although it sorts before them.
      /// </summary>
      public const string RecodedVariableDuplicateValue = "RecodedVariableDuplicateValue";
      public const string RecodedVariableNoPicklistSelected = "RecodedVariableNoPicklistSelected";
      public const string RecodedVariableRangeOverlaps = "RecodedVariableRangeOverlaps";
      public const string RandomizationProjectNotConfigured = "RandomizationProjectNotConfigured";
      /// <summary>
      /// RawImportValidation.ProjectExists is the only key under its prefix in this list.
      /// </summary>
      public const string RawImportValidationProjectExists = "RawImportValidation.ProjectExists";
      /// <summary>
      /// The Script ids are flat keys equal to their constant names.
      /// </summary>
      public const string ScriptBeginInsideScriptBlock = "ScriptBeginInsideScriptBlock";
      public const string ScriptBeginWithNoEndScript = "ScriptBeginWithNoEndScript";
      public const string ScriptEndWithNoBegin = "ScriptEndWithNoBegin";
      public const string ScriptEngineCouldNotSetValue = "ScriptEngineCouldNotSetValue";
      public const string SessionTimeoutTooShort = "SessionTimeoutTooShort";
      public const string SiteDoesNotExist = "SiteDoesNotExist";
      /// <summary>
      /// The Sql ids are dotted under Sql., so SqlDuplicateKey holds Sql.DuplicateKey.
      /// </summary>
      public const string SqlDatabaseError = "Sql.DatabaseError";
      public const string SqlDuplicateKey = "Sql.DuplicateKey";
      public const string SqlForeignKeyViolation = "Sql.ForeignKeyViolation";
      public const string SqlInvalidData = "Sql.InvalidData";
      public const string SqlNullInNotNullField = "Sql.NullInNotNullField";
      public const string SqlUnknownCompositeKey = "Sql.UnknownCompositeKey";
      /// <summary>
      /// From here to the last SubjectImport constant, every key starts with SubjectImport. and the
      /// constant name drops the dot, as with SubjectImportDuplicateColumn and
      /// SubjectImport.DuplicateColumn.
      /// </summary>
      public const string SubjectImportBadEnrollmentStatusToCreateScreeningEncounter = "SubjectImport.BadEnrollmentStatusToCreateScreeningEncounter";
      public const string SubjectImportDuplicateColumn = "SubjectImport.DuplicateColumn";
      public const string SubjectImportDuplicateNonFixedEncounter = "SubjectImport.DuplicateNonFixedEncounter";
      public const string SubjectImportEmailMissing = "SubjectImport.EmailMissing";
      public const string SubjectImportEndDateBeforeBegin = "SubjectImport.EndDateBeforeBegin";
      public const string SubjectImportEnrollInRandomizedStudy = "SubjectImport.EnrollInRandomizedStudy";
      public const string SubjectImportEnrollmentDateScreeningSubject = "SubjectImport.EnrollmentDateScreeningSubject";
      public const string SubjectImportExternallyGeneratedError = "SubjectImport.ExternallyGeneratedError";
      public const string SubjectImportFirstScreeningIntervalMustBeFirst = "SubjectImport.FirstScreeningIntervalMustBeFirst";
      public const string SubjectImportFixedFollowUpWhenNoBaseline = "SubjectImport.FixedFollowUpWhenNoBaseline";
      public const string SubjectImportFollowUpForNonEnrolled = "SubjectImport.FollowUpForNonEnrolled";
      public const string SubjectImportIgnoreLoginInformation = "SubjectImport.IgnoreLoginInformation";
      public const string SubjectImportIgnoreProjectSpecificIdColumn = "SubjectImport.IgnoreProjectSpecificIdColumn";
      public const string SubjectImportIgnoreSubjectMedications = "SubjectImport.IgnoreSubjectMedications";
      public const string SubjectImportIntervalNotFound = "SubjectImport.IntervalNotFound";
      public const string SubjectImportIntersectedEncounterNotFound = "SubjectImport.IntersectedEncounterNotFound";
      public const string SubjectImportInvalidDataType = "SubjectImport.InvalidDataType";
      public const string SubjectImportInvalidFormat = "SubjectImport.InvalidFormat";
      public const string SubjectImportInvalidPassword = "SubjectImport.InvalidPassword";
      public const string SubjectImportInvalidSite = "SubjectImport.InvalidSite";
      public const string SubjectImportInvalidSubjectStatus = "SubjectImport.InvalidSubjectStatus";
      public const string SubjectImportLoginBooleanInvalid = "SubjectImport.LoginBooleanInvalid";
      public const string SubjectImportLoginBooleanMissing = "SubjectImport.LoginBooleanMissing";
      public const string SubjectImportLoginValueMissing = "SubjectImport.LoginValueMissing";
      /// <summary>
      /// MaxDataLengthExceeded, MaxDataValueExceeded and MinDataValueExceeded are all under
      /// SubjectImport.; there is no key for a minimum data length.
      /// </summary>
      public const string SubjectImportMaxDataLengthExceeded = "SubjectImport.MaxDataLengthExceeded";
      public const string SubjectImportMaxDataValueExceeded = "SubjectImport.MaxDataValueExceeded";
      public const string SubjectImportMinDataValueExceeded = "SubjectImport.MinDataValueExceeded";
      public const string SubjectImportMissingData = "SubjectImport.MissingData";
      public const string SubjectImportMoreThanOneIntervalWithName = "SubjectImport.MoreThanOneIntervalWithName";
      /// <summary>
      /// Here the key drops the word Multiple: the constant is
      /// SubjectImportMultipleDeterminingScreeningIntervals, but the key is
      /// SubjectImport.DeterminingScreeningIntervals.
      /// </summary>
      public const string SubjectImportMultipleDeterminingScreeningIntervals = "SubjectImport.DeterminingScreeningIntervals";
      public const string SubjectImportMultipleIntervalMatch = "SubjectImport.MultipleIntervalMatch";
      public const string SubjectImportMultipleNonFixedEncounters = "SubjectImport.MultipleNonFixedEncounters";
      public const string SubjectImportMultipleRecordsForSubject = "SubjectImport.MultipleRecordsForSubject";
      public const string SubjectImportMultipleSubjectsWithProjectSpecificId = "SubjectImport.MultipleSubjectsWithProjectSpecificId";
      public const string SubjectImportMultipleSubjectsWithReferenceId = "SubjectImport.MultipleSubjectsWithReferenceId";
      public const string SubjectImportMultipleSubjectsWithUsername = "SubjectImport.MultipleSubjectsWithUserName";
      public const string SubjectImportNoAccessToProject = "SubjectImport.NoAccessToProject";
      /// <summary>
      /// The key repeats SubjectImport after the dot, so the resource entry must be named
      /// SubjectImport.SubjectImportNoMatchOnSequenceAndNoEncounterDate in full.
      /// </summary>
      public const string SubjectImportNoMatchOnSequenceAndNoEncounterDate = "SubjectImport.SubjectImportNoMatchOnSequenceAndNoEncounterDate";
      public const string SubjectImportNoSubjectAdminAccess = "SubjectImport.NoSubjectAdminAccess";
      public const string SubjectImportNoSubjectManagementAccess = "SubjectImport.NoSubjectManagementAccess";
      public const string SubjectImportNoVariableForDataExportName = "SubjectImport.NoVariableForDataExportName";
      public const string SubjectImportProjectRequiresChangeReason = "SubjectImport.ProjectRequiresChangeReason";
      public const string SubjectImportProjectSpecificIdInUse = "SubjectImport.ProjectSpecificIdInUse";
      public const string SubjectImportProjectSpecificIdCannotBeChanged = "SubjectImport.ProjectSpecificIdCannotBeChanged";
      public const string SubjectImportReferenceIdMissing = "SubjectImport.ReferenceIdMissing";
      public const string SubjectImportRequiredColumnMissing = "SubjectImport.RequiredColumnMissing";
      public const string SubjectImportRequiredFieldHasNoData = "SubjectImport.RequiredFieldHasNoData";
      public const string SubjectImportScreeningDateNotAllowed = "SubjectImport.ScreeningDateNotAllowed";
      public const string SubjectImportSubjectAlreadyInSystem = "SubjectImport.SubjectAlreadyInSystem";
      public const string SubjectImportSubjectCountExceedsLicense = "SubjectImport.SubjectCountExceedsLicense";
      public const string SubjectImportSubjectMustBeInProject = "SubjectImport.SubjectMustBeInProject";
      public const string SubjectImportSubjectNotInOrAddedToProject = "SubjectImport.SubjectNotInOrAddedToProject";
      public const string SubjectImportTradeNameNotFound = "SubjectImport.TradeNameNotFound";
      public const string SubjectImportUnexpectedError = "SubjectImport.UnexpectedError";
      public const string SubjectImportUnsupportedVariableType = "SubjectImport.UnsupportedVariableType";
      public const string SubjectImportUsernameInUse = "SubjectImport.UserNameInUse";
      public const string SubjectImportVariableInSignedVariableGroup = "SubjectImport.VariableInSignedVariableGroup";
      public const string SubjectImportVariableNotAtInterval = "SubjectImport.VariableNotAtInterval";
      public const string SubjectImportVariableWrongCategory = "SubjectImport.VariableWrongCategory";
      /// <summary>
      /// SubjectLoginNotEnabled is a flat key outside the SubjectImport group, despite its position
      /// next to it.
      /// </summary>
      public const string SubjectLoginNotEnabled = "SubjectLoginNotEnabled";
      public const string TangoConfigurationRequired = "TangoConfigurationRequired";
      public const string TemplatePrefixListCannotBeNull = "TemplatePrefixListCannotBeNull";
      public const string TooManyDecimalDigits = "TooManyDecimalDigits";
      public const string TradeNameAlreadyExists = "TradeNameAlreadyExists";
      public const string TreatmentGroupMustHaveAtLeastTwo = "TreatmentGroupMustHaveAtLeastTwo";
      /// <summary>
      /// UnexpectedError is a flat key; UnexpectedErrorDuringMedicationImport and
      /// UnexpectedVariableType are separate keys, and SubjectImport.UnexpectedError above is
      /// different again.
      /// </summary>
      public const string UnexpectedError = "UnexpectedError";
      public const string UnexpectedErrorDuringMedicationImport = "UnexpectedErrorDuringMedicationImport";
      public const string UnexpectedVariableType = "UnexpectedVariableType";
      /// <summary>
      /// UniqueEntityExists has four keys: the bare stem plus .IncludeType, .Long and .Short;
      /// UniqueEntityWithParentExists is a separate flat key, not part of that stem.
      /// </summary>
      public const string UniqueEntityExists = "UniqueEntityExists";
      public const string UniqueEntityExistsIncludeType = "UniqueEntityExists.IncludeType";
      public const string UniqueEntityExistsLong = "UniqueEntityExists.Long";
      public const string UniqueEntityExistsShort = "UniqueEntityExists.Short";
      public const string UniqueEntityWithParentExists = "UniqueEntityWithParentExists";
      public const string UserDefinedFunctionButNoExpression = "UserDefinedFunctionButNoExpression";
      public const string UserDefinedFunctionHasError = "UserDefinedFunctionHasError";
      /// <summary>
      /// This key is UserNameExist without a final s, while the next is
      /// UserNameExistsInAnotherCustomer, so both spellings must be kept as they are.
      /// </summary>
      public const string UsernameExist = "UserNameExist";
      public const string UsernameExistsInAnotherCustomer = "UserNameExistsInAnotherCustomer";
      public const string UsernameNotFound = "UserNameNotFound";
      public const string ValueMustBeBetween = "ValueMustBeBetween";
      public const string VariableExpressionHasInvalidAlias = "VariableExpressionHasInvalidAlias";
      public const string VariableNotFound = "VariableNotFound";
      /// <summary>
      /// WorkspaceCodeExists is a flat key, separate from the Code. group above.
      /// </summary>
      public const string WorkspaceCodeExists = "WorkspaceCodeExists";
    }
    /// <summary>
    /// For looking up files in the languages directory (i.e., the compiled resource file).
    /// </summary>
    public static class Files
    {
      /// <summary>
      /// These values are names of resource files, not keys inside them, so changing one must match
      /// a file name rather than an entry.
      /// </summary>
      public const string Entities = "Entities";
      public const string EntityLists = "EntityLists";
      public const string ErrorMessages = "ErrorMessages";
      public const string Help = "Help";
      public const string Images = "Images";
      public const string Labels = "Labels";
      /// <summary>
      /// MasterPages holds the singular MasterPage.
      /// </summary>
      public const string MasterPages = "MasterPage";
      public const string Pages = "Pages";
      public const string ToolbarButtons = "ToolbarButtons";
    }
    /// <summary>
    /// For looking up global shared Ids (any language)
    /// </summary>
    public static class GlobalIds
    {
      // Data pager
      public const string DataPagerNext = "DataPager.Next";
      /// <summary>
      /// Both pager keys share a DataPager. prefix, with Next and Previous after the dot.
      /// </summary>
      public const string DataPagerPrevious = "DataPager.Previous";
    }
    /// <summary>
    /// For looking up labels.
    /// </summary>
    public static class Labels
    {
      /// <summary>
      /// The label keys are single words equal to their constant names, except the copy suffix
      /// below.
      /// </summary>
      public const string Anyone = "Anyone";
      public const string Code = "Code";
      /// <summary>
      /// The constant is spelled EnityCopySuffix while its key is EntityCopySuffix, so code must
      /// use the name as written and the resources must use the value.
      /// </summary>
      public const string EnityCopySuffix = "EntityCopySuffix";
      public const string IfNo = "IfNo";
      public const string IfYes = "IfYes";
      public const string Of = "Of";
      /// <summary>
      /// ResetPassword is a label key; the reset-password email template and its subject are
      /// separate keys in Entities.
      /// </summary>
      public const string ResetPassword = "ResetPassword";
    }
    /// <summary>
    /// For looking up lists.
    /// </summary>
    public static class ListIds
    {
      /// <summary>
      /// The list ids are flat keys equal to their constant names.
      /// </summary>
      public const string AdministrationRoute = "AdministrationRoute";
      public const string AdverseEventCausality = "AdverseEventCausality";
      public const string AdverseEventSeriousness = "AdverseEventSeriousness";
      public const string BlindingMethod = "BlindingMethod";
      public const string DataCompletionStatus = "DataCompletionStatus";
      public const string DataViewLayout = "DataViewLayout";
      /// <summary>
      /// DateFormat names a list here and is distinct from the InvalidDateFormat error id.
      /// </summary>
      public const string DateFormat = "DateFormat";
      public const string EnrollmentStatus = "EnrollmentStatus";
      public const string IntervalTimeUnit = "IntervalTimeUnit";
      public const string Language = "Language";
      public const string RandomizationMethod = "RandomizationMethod";
      public const string SubjectIntervalStatus = "SubjectIntervalStatus";
      public const string UnitOfMeasure = "UnitOfMeasure";
      public const string UserRole = "UserRole";
      public const string VariableGroupLayoutTemplate = "VariableGroupLayoutTemplate";
      public const string VariableLayoutTemplate = "VariableLayoutTemplate";
      public const string VariableType = "VariableType";
      public const string YesNo = "YesNo";
    }
    /// <summary>
    /// For looking up different kinds of resources (see below).
    /// </summary>
    public static class Suffixes
    {
      /// <summary>
      /// The dotted suffixes carry their own leading dot because CreateInvalidResourceMessage
      /// appends the suffix straight after the key with no separator, so key Code with Text gives
      /// Code.Text.
      /// </summary>
      public const string Confirmation = ".Confirmation";
      public const string Description = ".Description";
      public const string ErrorMessage = "";
      public const string Icon = ".Icon";
      public const string Text = ".Text";
      public const string ToolTip = ".ToolTip";
      public const string Url = ".Url";
    }
    /// <summary>
    /// For looking up toolbar buttons.
    /// </summary>
    public static class ToolbarButtons
    {
      // Partial View
      public const string ProjectDrop = "ProjectDrop";

      // Check Box options
      public const string ProjectDropAllProjects = "ProjectDrop.AllProjects";
    }
  }
}
