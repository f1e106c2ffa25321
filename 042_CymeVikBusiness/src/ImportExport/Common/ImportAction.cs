/*
 * Declares the export version numbers, the actions an import can take on an item, and the string
 * names read and written for each element and attribute during import and export. The enums give
 * integer codes. ImportExportConstants holds the only string forms, so every name a reader and
 * writer share is defined once here.
 */
namespace CymeVik.Business.ImportExport.Common
{
    /// <summary>
    /// Each value after V240 equals the digits in its name. V240 is 0 instead, and Unknown is 344,
    /// one above V343. When versions are compared numerically, V240 is therefore the lowest and
    /// Unknown the highest. A new version would need a value above 343 that does not collide with
    /// Unknown.
    /// </summary>
    public enum ExportVersion
    {
        V240 = 0,
        V300 = 300,
        V310 = 310,
        V330 = 330,
        V340 = 340,
        V341 = 341,
        V342 = 342,
        V343 = 343,
        Unknown = 344
    }

    /// <summary>
    /// None is 0, the default for an unset value. Add, AddOrUpdate, Update and AddOrUpdateOverride
    /// take 1 to 4 in declaration order, so inserting or reordering members changes their numbers.
    /// </summary>
    public enum ImportAction
    {
        None,
        Add,
        AddOrUpdate,
        Update,
        AddOrUpdateOverride
    }

    /// <summary>
    /// Only const strings live here. Each value is copied into the code that uses it at compile
    /// time, so changing a value means rebuilding the code that refers to it.
    /// </summary>
    public static class ImportExportConstants
    {
        #region Tag and attribute names

        /// <summary>
        /// The first run of names is grouped by first letter with blank lines, but is not strictly
        /// sorted. Search the whole class before adding a name, because a second constant with the
        /// same name will not compile, while a second one with the same value will.
        /// </summary>
        public const string Address = "address";
        public const string AssignedSubjectVariables = "assignedSubjectVariables";
        public const string Authentication = "authentication";
        public const string Created = "created";
        public const string Css = "css";

        public const string Dependency = "dependency";
        public const string Description = "description";

        public const string EmailTemplate = "emailTemplate";
        /// <summary>
        /// Singular and plural pairs, such as EmailTemplate and EmailTemplates, are separate
        /// constants with separate values.
        /// </summary>
        public const string EmailTemplates = "emailTemplates";
        public const string Expression = "expression";

        public const string Footer = "footer";

        public const string Header = "header";

        public const string Html = "html";

        /// <summary>
        /// Interval, Intervals and IntervalExpression differ only by suffix. The similar
        /// IntervalType sits further down in the second run.
        /// </summary>
        public const string Interval = "interval";
        public const string Intervals = "intervals";
        public const string IntervalExpression = "intervalExpression";
        public const string IsLoginPage = "isLoginPage";

        public const string JavaScript = "javaScript";

        public const string Layout = "layout";

        public const string MissingValue = "missingValue";
        public const string MissingValues = "missingValues";
        public const string NumericCalculation = "numericCalculation";

        /// <summary>
        /// PickListElement sits before Page even though it sorts after it, which is one example of
        /// the loose ordering.
        /// </summary>
        public const string PickListElement = "pickListElement";
        public const string PickListElements = "pickListElements";
        public const string Page = "page";
        public const string Pages = "pages";
        public const string Portal = "portal";
        public const string PortalOptions = "portalOptions";
        public const string Portals = "portals";
        public const string Project = "project";

        public const string Randomization = "randomization";
        /// <summary>
        /// ReferenceId is a name of its own, separate from Id in the second run.
        /// </summary>
        public const string ReferenceId = "referenceId";

        public const string Report = "report";

        public const string Reports = "reports";
        public const string Role = "role";
        public const string Roles = "roles";

        public const string ScreeningExpression = "screeningExpression";
        public const string Script = "script";
        public const string Site = "site";
        public const string Sites = "sites";
        /// <summary>
        /// The constant named CymeVik holds the camel-cased "cymeVik". It is listed among the S
        /// entries rather than under C.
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

        /// <summary>
        /// The second run starts here and repeats the loose alphabetical grouping, without blank
        /// lines. Some names, such as Interval and IntervalType, are split between the two runs.
        /// </summary>
        public const string Active = "active";
        public const string AddPageBreakBefore = "addPageBreakBefore";
        public const string AdverseEvents = "adverseEvents";
        public const string AllowAnonymousDataEntry = "allowAnonymousDataEntry";
        public const string AllowDoubleDataEntry = "allowDoubleDataEntry";
        public const string AllowDisableNotifications = "allowDisableNotifications";
        public const string AllowOtherProjectsToCopy = "allowOtherProjectsToCopy";
        public const string AllowRegistration = "allowRegistration";
        public const string AllowSubjectsToEnterData = "allowSubjectsToEnterData";
        public const string AllowUnverifiedUsers = "allowUnverifiedUsers";
        public const string AnswerControlSuffix = "answerControlSuffix";
        public const string AnswerWidth = "answerWidth";
        public const string AvailableToSubjects = "availableToSubjects";
        public const string Baseline = "baseline";
        public const string Begin = "begin";
        public const string BlindingMethod = "blindingMethod";
        public const string BlockSizeList = "blockSizeList";
        public const string Category = "category";
        public const string ChangeReason = "changeReason";
        public const string Code = "code";
        public const string CssClass = "cssClass";
        public const string DataEntryOverride = "dataEntryOverride";
        public const string DataEntryPrompt = "dataEntryPrompt";
        public const string DeathDate = "deathDate";
        public const string Default = "default";
        public const string DefaultAnswerWidth = "defaultAnswerWidth";
        /// <summary>
        /// The Default-prefixed widths are separate from AnswerWidth, PromptWidth, LeftColumnWidth
        /// and RightColumnWidth. Each pair has two distinct names.
        /// </summary>
        public const string DefaultLeftColumnWidth = "defaultLeftColumnWidth";
        public const string DefaultRightColumnWidth = "defaultRightColumnWidth";
        public const string DefaultPromptWidth = "defaultPromptWidth";
        public const string DeterminesScreeningStatus = "determinesScreeningStatus";
        public const string DoubleDataEntry = "doubleDataEntry";
        /// <summary>
        /// The name reads DoubleDataEnterAllSubjects, and its value is spelled the same way. It
        /// differs from DoubleDataEntry above it.
        /// </summary>
        public const string DoubleDataEnterAllSubjects = "doubleDataEnterAllSubjects";
        public const string EmailTemplateId = "emailTemplateId";
        public const string EnteredBySubject = "enteredBySubject";
        public const string End = "end";
        public const string DiscontinuationDate = "discontinuationDate";
        public const string DisplayName = "displayName";
        public const string DisplayOrder = "displayOrder";
        /// <summary>
        /// DisplayRequiredFieldIndicator and DisplayRequiredFieldIndicators are two different
        /// names, so the singular and the plural cannot be swapped.
        /// </summary>
        public const string DisplayRequiredFieldIndicator = "displayRequiredFieldIndicator";
        public const string DisplayRequiredFieldIndicators = "displayRequiredFieldIndicators";
        public const string DisplayVariableNumbers = "displayVariableNumbers";
        public const string ElectronicSignatures = "electronicSignatures";
        public const string EnableCustom = "enableCustom";
        public const string EnableLegacy = "enableLegacy";
        /// <summary>
        /// For the six Encounter-prefixed constants, the value drops the "encounter" word.
        /// EncounterSubjectCreateDays, for example, is "subjectCreateDays". Look values up by the
        /// constant, not by the name.
        /// </summary>
        public const string EncounterSubjectCreateDays = "subjectCreateDays";
        public const string EncounterSubjectCreateRule = "subjectCreateRule";
        public const string EncounterSubjectEditHours = "subjectEditHours";
        public const string EncounterSubjectEditRule = "subjectEditRule";
        public const string EncounterSubjectViewHours = "subjectViewHours";
        public const string EncounterSubjectViewRule = "subjectViewRule";
        public const string Editable = "editable";
        public const string Exportable = "exportable";
        public const string Fixed = "fixed";
        public const string ForAnonymousDataEntry = "forAnonymousDataEntry";
        public const string Fqdn = "fqdn";
        public const string From = "from";
        public const string Height = "height";
        public const string Id = "id";
        /// <summary>
        /// This string constant shares its name with the ImportAction enum in this namespace.
        /// Inside this class the bare name means the constant, so the enum has to be qualified
        /// there.
        /// </summary>
        public const string ImportAction = "importAction";
        /// <summary>
        /// The constant is named Included, but its value is "include", not "included".
        /// </summary>
        public const string Included = "include";
        public const string IncludeInFollowupSchedule = "includeInFollowupSchedule";
        public const string IncludeMissingValuesForExpression = "includeMissingValuesForExpression";
        public const string IntervalType = "intervalType";
        public const string IndentLevel = "indentLevel";
        public const string IsNameDisplayed = "isNameDisplayed";
        public const string IsSiteSpecific = "isSiteSpecific";
        public const string LayoutTemplate = "layoutTemplate";
        /// <summary>
        /// The header and footer names come in plain and Override forms. That gives four separate
        /// names next to LayoutTemplate itself.
        /// </summary>
        public const string LayoutTemplateHeader = "layoutTemplateHeader";
        public const string LayoutTemplateFooter = "layoutTemplateFooter";
        public const string LayoutTemplateOverrideHeader = "layoutTemplateOverrideHeader";
        public const string LayoutTemplateOverrideFooter = "layoutTemplateOverrideFooter";
        public const string LeftColumnWidth = "leftColumnWidth";
        public const string Length = "length";
        /// <summary>
        /// The four margin names are separate and differ only by side.
        /// </summary>
        public const string MarginBottom = "marginBottom";
        public const string MarginLeft = "marginLeft";
        public const string MarginRight = "marginRight";
        public const string MarginTop = "marginTop";
        public const string Max = "max";
        public const string MaxEnrollment = "maxEnrollment";
        public const string Medications = "medications";
        public const string Method = "method";
        public const string Min = "min";
        public const string Name = "name";
        public const string NotNumbered = "notNumbered";
        public const string NumberOfLines = "numberOfLines";
        public const string PageOrientation = "pageOrientation";
        public const string PageSize = "pageSize";
        public const string PageType = "pageType";
        public const string Parent = "parent";
        public const string Path = "path";
        public const string PreferredUrlType = "preferredUrlType";
        public const string ProjectId = "projectId";
        public const string ProjectName = "projectName";
        public const string PromptWidth = "promptWidth";
        public const string RandomizationIdTemplate = "randomizationIdTemplate";
        /// <summary>
        /// RangeAfter, RangeBefore and RangeTimeUnit belong together by name. Target and
        /// TargetTimeUnit below follow the same pattern.
        /// </summary>
        public const string RangeAfter = "rangeAfter";
        public const string RangeBefore = "rangeBefore";
        public const string RangeTimeUnit = "rangeTimeUnit";
        public const string Required = "required";
        public const string RequireElectronicSignature = "requireElectronicSignature";
        public const string RightColumnWidth = "rightColumnWidth";
        public const string SendEncounterDueNotifications = "sendEncounterDueNotifications";
        public const string SequenceBySite = "sequenceBySite";
        public const string Screening = "screening";
        public const string Seed = "seed";
        public const string Shown = "shown";
        public const string ShowScreeningAndEnrollmentDate = "showScreeningAndEnrollmentDate";
        public const string SiteCode = "siteCode";
        public const string SubjectSearchParameter = "subjectSearchParameter";
        /// <summary>
        /// The name Version is the plain string "version" and is not tied to the ExportVersion enum
        /// values.
        /// </summary>
        public const string Version = "version";
        public const string Subject = "subject";
        public const string SubjectDataEntryInstructionTemplate = "subjectDataEntryInstructionTemplate";
        public const string Title = "title";
        public const string To = "to";
        public const string Target = "target";
        public const string TargetTimeUnit = "targetTimeUnit";
        public const string TemplatePrefixList = "templatePrefixList";
        public const string TreatmentCode = "treatmentCode";
        public const string TreatmentName = "treatmentName";
        public const string Type = "type";
        /// <summary>
        /// Username maps to "userName" with a capital N, unlike the constant's own casing.
        /// </summary>
        public const string Username = "userName";
        public const string UserType = "userType";
        public const string Value = "value";
        public const string VariableCode = "variableCode";
        public const string Versioning = "versioning";
        public const string Weight = "weight";

        #endregion
    }
}
