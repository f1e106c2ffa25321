/*
 * Holds the camel-case string keys that name sections and fields in import and export data, so
 * callers can refer to a key by its constant name instead of retyping the text. The class has no
 * state and no methods. Because the members are const, the C# compiler copies each value into
 * every place that uses it. Changing a value therefore changes the key that is written and the key
 * that is expected at the same moment, and every dependent assembly must be rebuilt. Data already
 * written with the old key will no longer match the new one.
 */
using System;
using System.Linq;

namespace CymeVik.Business.ImportExport.Common
{
    /// <summary>
    /// The constants fall in two runs, each roughly alphabetical by constant name: Address through
    /// VariableSettings, then Active through Weight. Declaration order has no effect on const
    /// values, so a new key can go anywhere, but it must use a value that no other constant already
    /// uses.
    /// </summary>
    public static class ImportExportConstants
    {
        public const string Address = "address";

        public const string AssignedSubjectVariables = "assignedSubjectVariables";

        public const string Authentication = "authentication";

        public const string Created = "created";

        public const string Css = "css";

        public const string Dependency = "dependency";

        public const string Description = "description";

        public const string EmailTemplate = "emailTemplate";

        /// <summary>
        /// Several keys come in pairs that differ only by a trailing s, such as emailTemplate and
        /// emailTemplates. Picking the wrong constant gives a different key, and a lookup by exact
        /// text will not match it.
        /// </summary>
        public const string EmailTemplates = "emailTemplates";

        public const string Expression = "expression";

        public const string Footer = "footer";

        public const string Header = "header";

        public const string Html = "html";

        public const string Interval = "interval";

        public const string Intervals = "intervals";

        public const string IntervalExpression = "intervalExpression";

        public const string JavaScript = "javaScript";

        public const string Layout = "layout";

        public const string MissingValue = "missingValue";

        public const string MissingValues = "missingValues";

        public const string NumericCalculation = "numericCalculation";

        public const string PickListElement = "pickListElement";

        public const string PickListElements = "pickListElements";

        public const string Page = "page";

        public const string Pages = "pages";

        public const string Portal = "portal";

        public const string PortalOptions = "portalOptions";

        public const string Portals = "portals";

        public const string Project = "project";

        public const string Randomization = "randomization";

        public const string Reconciliations = "reconciliations";

        public const string ReferenceId = "referenceId";

        public const string Report = "report";

        public const string Reports = "reports";

        public const string Rewards = "rewards";

        public const string Role = "role";

        public const string Roles = "roles";

        public const string ScreeningExpression = "screeningExpression";

        public const string Script = "script";

        public const string Site = "site";

        public const string Sites = "sites";

        /// <summary>
        /// Inside this class the simple name CymeVik resolves to this constant rather than to the
        /// root namespace. Any namespace-qualified reference added inside the class must therefore
        /// start with global::.
        /// </summary>
        public const string CymeVik = "cymeVik";

        public const string StratificationFactor = "stratificationFactor";

        public const string StratificationFactors = "stratificationFactors";

        public const string SubjectIdentifiers = "subjectIdentifiers";

        public const string SubjectPortal = "subjectPortal";

        public const string Template = "template";

        public const string Templates = "templates";

        public const string TreatmentGroup = "treatmentGroup";

        public const string TreatmentGroups = "treatmentGroups";

        public const string User = "user";

        public const string Users = "users";

        public const string Variable = "variable";

        public const string Variables = "variables";

        public const string VariableGroup = "variableGroup";

        public const string VariableGroups = "variableGroups";

        public const string VariableSetting = "variableSetting";

        public const string VariableSettings = "variableSettings";

        public const string Active = "active";

        public const string AddPageBreakBefore = "addPageBreakBefore";

        public const string AdeFailMessage = "adeFailMessage";

        public const string AdePassMessage = "adePassMessage";

        public const string AdverseEvents = "adverseEvents";

        public const string AliasFirstName = "aliasFirstName";

        public const string AliasLastName = "aliasLastName";

        public const string AllowAnonymousDataEntry = "allowAnonymousDataEntry";

        public const string AllowDoubleDataEntry = "allowDoubleDataEntry";

        public const string AllowOtherProjectsToCopy = "allowOtherProjectsToCopy";

        public const string AllowRewardRedemption = "allowRewardRedemption";

        public const string AllowRegistration = "allowRegistration";

        public const string AllowSubjectsToEnterData = "allowSubjectsToEnterData";

        public const string AnonymousDataEntry = "anonymousDataEntry";

        public const string AnonymousSiteCode = "anonymousSiteCode";

        public const string AnswerControlSuffix = "answerControlSuffix";

        public const string AnswerWidth = "answerWidth";

        public const string AvailableToSubjects = "availableToSubjects";

        public const string Background = "background";

        public const string Baseline = "baseline";

        public const string Begin = "begin";

        public const string BlindingMethod = "blindingMethod";

        public const string BlockSizeList = "blockSizeList";

        public const string BootstrapThemeUrl = "bootstrapThemeUrl";

        public const string Category = "category";

        public const string ChangeReason = "changeReason";

        public const string Closable = "closable";

        public const string Code = "code";

        public const string CssClass = "cssClass";

        /// <summary>
        /// The value drops the CustomEntity prefix: the key is openDate, and CustomEntityCloseDate
        /// below likewise gives closeDate.
        /// </summary>
        public const string CustomEntityOpenDate = "openDate";

        public const string CustomEntityCloseDate = "closeDate";

        /// <summary>
        /// These four size-specific keys, from smallCssClass to extraLargeCssClass, sit beside the
        /// plain cssClass key above, and each one is a separate key.
        /// </summary>
        public const string SmallCssClass = "smallCssClass";

        public const string MediumCssClass = "mediumCssClass";

        public const string LargeCssClass = "largeCssClass";

        public const string ExtraLargeCssClass = "extraLargeCssClass";

        public const string DataEntryOverride = "dataEntryOverride";
        
        public const string DataEntryPrompt = "dataEntryPrompt";
        
        public const string DeathDate = "deathDate";

        public const string Default = "default";

        /// <summary>
        /// DefaultAnswerWidth, DefaultLeftColumnWidth, DefaultRightColumnWidth and
        /// DefaultPromptWidth each have a counterpart without the default prefix: answerWidth,
        /// leftColumnWidth, rightColumnWidth and promptWidth. The two forms are distinct keys, so
        /// using the wrong constant reads or writes the other setting.
        /// </summary>
        public const string DefaultAnswerWidth = "defaultAnswerWidth";

        public const string DefaultLeftColumnWidth = "defaultLeftColumnWidth";

        public const string DefaultRightColumnWidth = "defaultRightColumnWidth";

        public const string DefaultPromptWidth = "defaultPromptWidth";

        public const string DeterminesScreeningStatus = "determinesScreeningStatus";

        /// <summary>
        /// Three related keys are worded differently: doubleDataEntry here, allowDoubleDataEntry
        /// above, and doubleDataEnterAllSubjects below, which uses Enter rather than Entry.
        /// </summary>
        public const string DoubleDataEntry = "doubleDataEntry";

        public const string DoubleDataEnterAllSubjects = "doubleDataEnterAllSubjects";

        public const string DiscontinuationDate = "discontinuationDate";

        public const string DisplayInList = "displayInList";

        public const string DisplayName = "displayName";

        public const string DisplayOnTimeline = "displayOnTimeline";

        public const string DisplayOrder = "displayOrder";

        /// <summary>
        /// This key and the next differ only by the final s, so the constant chosen decides which
        /// of the two keys is read or written.
        /// </summary>
        public const string DisplayRequiredFieldIndicator = "displayRequiredFieldIndicator";

        public const string DisplayRequiredFieldIndicators = "displayRequiredFieldIndicators";

        public const string DisplayVariableNumbers = "displayVariableNumbers";

        public const string Editable = "editable";

        public const string ElectronicSignatures = "electronicSignatures";

        public const string EmailTemplateId = "emailTemplateId";

        public const string EnableSubjectPortal = "enableSubjectPortal";

        /// <summary>
        /// The six Encounter-prefixed constants from here to EncounterSubjectViewRule drop that
        /// prefix in their values. For example, EncounterSubjectCreateDays maps to
        /// subjectCreateDays, and EncounterSubjectEditRule maps to subjectEditRule.
        /// </summary>
        public const string EncounterSubjectCreateDays = "subjectCreateDays";

        public const string EncounterSubjectCreateRule = "subjectCreateRule";

        public const string EncounterSubjectEditHours = "subjectEditHours";

        public const string EncounterSubjectEditRule = "subjectEditRule";

        public const string EncounterSubjectViewHours = "subjectViewHours";

        public const string EncounterSubjectViewRule = "subjectViewRule";

        public const string End = "end";

        public const string EnteredBySubject = "enteredBySubject";

        public const string Exportable = "exportable";

        public const string ForAnonymousDataEntry = "forAnonymousDataEntry";

        public const string Foreground = "foreground";

        public const string Fqdn = "fqdn";

        public const string From = "from";

        public const string Heading = "heading";

        public const string Help = "help";

        public const string Height = "height";

        public const string Hint = "hint";

        public const string HistoryTrackingType = "historyTrackingType";

        /// <summary>
        /// The bare key id is separate from projectId, primaryKey, referenceId and emailTemplateId,
        /// so each of those must be named through its own constant.
        /// </summary>
        public const string Id = "id";

        /// <summary>
        /// Inside this class the name ImportAction means this string constant, hiding the
        /// ImportAction enum declared in the same namespace. Code added here that needs the enum
        /// must qualify it, for example with its namespace.
        /// </summary>
        public const string ImportAction = "importAction";

        /// <summary>
        /// The constant is named Included, but its value is include, without the d.
        /// </summary>
        public const string Included = "include";

        public const string IncludeInFollowupSchedule = "includeInFollowupSchedule";

        public const string IncludeInMatrix = "includeInMatrix";

        public const string IncludeMissingValuesForExpression = "includeMissingValuesForExpression";

        public const string InputMask = "inputMask";

        public const string Instructions = "instructions";

        public const string IntervalUsageType = "intervalUsageType";

        public const string IndentLevel = "indentLevel";

        /// <summary>
        /// IsNameDisplayed and IsSiteSpecific keep the is prefix in their values.
        /// </summary>
        public const string IsNameDisplayed = "isNameDisplayed";

        public const string IsSiteSpecific = "isSiteSpecific";

        public const string LayoutTemplate = "layoutTemplate";

        public const string LayoutTemplateHeader = "layoutTemplateHeader";

        public const string LayoutTemplateFooter = "layoutTemplateFooter";

        public const string LayoutTemplateOverrideHeader = "layoutTemplateOverrideHeader";

        public const string LayoutTemplateOverrideFooter = "layoutTemplateOverrideFooter";

        public const string LeftColumnWidth = "leftColumnWidth";

        public const string Length = "length";

        public const string MarginBottom = "marginBottom";

        public const string MarginLeft = "marginLeft";

        public const string MarginRight = "marginRight";

        public const string MarginTop = "marginTop";

        public const string MatrixFormat = "matrixFormat";

        public const string Max = "max";

        public const string MaxEnrollment = "maxEnrollment";

        public const string Medications = "medications";

        public const string Method = "method";

        public const string Min = "min";

        public const string Multiline = "multiline";

        public const string Name = "name";

        public const string NotNumbered = "notNumbered";

        public const string NumberOfLines = "numberOfLines";

        public const string PageBreakAfter = "pageBreakAfter";

        /// <summary>
        /// This key is separate from addPageBreakBefore above, and both keys exist side by side.
        /// </summary>
        public const string PageBreakBefore = "pageBreakBefore";

        public const string PageOrientation = "pageOrientation";

        public const string PageSize = "pageSize";

        public const string PageType = "pageType";

        public const string Parent = "parent";

        public const string Path = "path";

        public const string PlaceholderText = "placeholderText";

        public const string PreferredUrlType = "preferredUrlType";

        public const string PrimaryKey = "primaryKey";

        public const string ProjectId = "projectId";

        public const string ProjectName = "projectName";

        public const string ProjectVariablesHeadingForSubjects = "projectVariablesHeadingForSubjects";

        public const string PromptWidth = "promptWidth";

        public const string RandomizationIdTemplate = "randomizationIdTemplate";

        /// <summary>
        /// rangeAfter, rangeBefore, rangeTimeUnit, target and targetTimeUnit share their names with
        /// properties of IInterval. Those properties are RangeAfter, RangeBefore, RangeTimeUnit,
        /// Target and TargetTimeUnit.
        /// </summary>
        public const string RangeAfter = "rangeAfter";

        public const string RangeBefore = "rangeBefore";

        public const string RangeTimeUnit = "rangeTimeUnit";

        public const string Registration = "registration";

        public const string Required = "required";

        public const string RequireElectronicSignature = "requireElectronicSignature";

        public const string RewardPoints = "rewardPoints";

        public const string RewardPointsPerDollar = "rewardPointsPerDollar";

        public const string RightColumnWidth = "rightColumnWidth";

        public const string SendEncounterDueNotifications = "sendEncounterDueNotifications";

        public const string SequenceBySite = "sequenceBySite";

        public const string Screening = "screening";

        public const string Seed = "seed";

        public const string Shown = "shown";

        public const string ShowScreeningAndEnrollmentDate = "showScreeningAndEnrollmentDate";

        public const string SiteCode = "siteCode";

        public const string SubjectAccessible = "subjectAccessible";

        public const string SubjectPortalPath = "subjectPortalPath";

        public const string SubjectSearchParameter = "subjectSearchParameter";

        /// <summary>
        /// Inside this class Version names this constant, which hides System.Version brought in by
        /// the using directive.
        /// </summary>
        public const string Version = "version";

        public const string Subject = "subject";

        public const string SubjectDataEntryInstructionTemplate = "subjectDataEntryInstructionTemplate";

        public const string Title = "title";

        public const string To = "to";

        public const string TangoAlertEmailAddress = "tangoAlertEmailAddress";

        public const string TangoBalanceAlertThreshold = "tangoBalanceAlertThreshold";

        public const string TangoTestAccountId = "tangoTestAccountId";

        public const string TangoTestGroupId = "tangoTestGroupId";

        public const string Target = "target";

        public const string TargetTimeUnit = "targetTimeUnit";

        public const string TemplatePrefixList = "templatePrefixList";

        public const string TrackHistory = "trackHistory";

        public const string TreatmentCode = "treatmentCode";

        public const string TreatmentName = "treatmentName";

        /// <summary>
        /// Likewise, Type here hides System.Type within the class, so any code added to this class
        /// that needs the framework type must write System.Type.
        /// </summary>
        public const string Type = "type";

        public const string CustomEntities = "customEntities";

        /// <summary>
        /// The value capitalizes the N (userName) while the constant name does not. A
        /// case-sensitive comparison would treat username as a different key.
        /// </summary>
        public const string Username = "userName";

        public const string UserType = "userType";

        public const string Value = "value";

        public const string VariableCode = "variableCode";

        public const string Versioning = "versioning";

        public const string Weight = "weight";


    }
}
