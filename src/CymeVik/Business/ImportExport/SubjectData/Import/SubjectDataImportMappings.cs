/*
 * Builds the lookup tables that a subject data import needs and checks a workbook's sheets and
 * columns against the project before the import runs. The main constructor loads the user's roles
 * for the project, the project settings, intervals and portals, and then fills the lookups in this
 * order: encounter sheets to intervals, site codes by role, then scripts, variables and the column
 * names of each sheet. Validate reads those lookups. It first checks the required system columns
 * and sheet-to-interval matching. Only if that passes does it check that every column resolves to
 * a variable of a supported type, the right category and, on encounter sheets, the right interval.
 * Errors and warnings go into the ImportActionPlan it is given rather than being thrown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using CymeVik.Business.DataEntry;
using CymeVik.Business.Intervals;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.Portals;
using CymeVik.Business.Projects;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.Variables;
using CymeVik.Business.VariableGroups;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Security;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Validation;
using CymeVik.Core.Caches;
using CymeVik.Core.Value;
using Interval = CymeVik.Business.Intervals.Interval;
using ProjectValue = CymeVik.Core.Value.ProjectValue;
using IntervalManager = CymeVik.Business.IntervalsNS.IntervalManager;

namespace CymeVik.Business.ImportExport.SubjectData.Import
{
    using DataSet = System.Data.DataSet;
    /// <summary>
    /// Holds per-import state built once from the workbook and the project. After construction the
    /// only lookups that change are the cached baseline sheet name and
    /// IntervalListForVariableGroup, which fills lazily as interval lists for variable groups are
    /// requested.
    /// </summary>
    public sealed class SubjectDataImportMappings
    {
        #region Static Variables

        /// <summary>
        /// Short aliases of the SubjectImportSystemColumn values, so that column checks such as
        /// FirstName.IsNameEqual(column) read compactly; GetSystemVariable, HasSubjectLoginField
        /// and the structure checks all compare raw column headers against these.
        /// </summary>
        private static readonly SubjectImportSystemColumn FirstName = SubjectImportSystemColumn.FirstName;
        private static readonly SubjectImportSystemColumn EnrollmentDate = SubjectImportSystemColumn.EnrollmentDate;
        private static readonly SubjectImportSystemColumn LastName = SubjectImportSystemColumn.LastName;
        private static readonly SubjectImportSystemColumn MiddleInitial = SubjectImportSystemColumn.MiddleInitial;
        private static readonly SubjectImportSystemColumn ProjectSpecificId = SubjectImportSystemColumn.ProjectSpecificId;
        private static readonly SubjectImportSystemColumn ReferenceId = SubjectImportSystemColumn.ReferenceId;
        private static readonly SubjectImportSystemColumn ScreeningDate = SubjectImportSystemColumn.ScreeningDate;
        private static readonly SubjectImportSystemColumn SiteCode = SubjectImportSystemColumn.SiteCode;

        // Subject Login Columns
        private static readonly SubjectImportSystemColumn Email = SubjectImportSystemColumn.Email;
        private static readonly SubjectImportSystemColumn IsUserActive = SubjectImportSystemColumn.IsUserActive;
        private static readonly SubjectImportSystemColumn Password = SubjectImportSystemColumn.Password;
        private static readonly SubjectImportSystemColumn ReceiveNotifications = SubjectImportSystemColumn.ReceiveEmailNotifications;
        private static readonly SubjectImportSystemColumn Username = SubjectImportSystemColumn.Username;
        private static readonly SubjectImportSystemColumn Verified = SubjectImportSystemColumn.Verified;

        // Encounter Columns
        private static readonly SubjectImportSystemColumn EncounterDate = SubjectImportSystemColumn.EncounterDate;
        private static readonly SubjectImportSystemColumn EncounterSequence = SubjectImportSystemColumn.EncounterSequence;
        private static readonly SubjectImportSystemColumn IntersectedEncounterName = SubjectImportSystemColumn.IntersectedEncounterName;
        private static readonly SubjectImportSystemColumn IntersectedEncounterSequence = SubjectImportSystemColumn.IntersectedEncounterSequence;

        // Medication Columns
        private static readonly SubjectImportSystemColumn AdministrationRoute = SubjectImportSystemColumn.AdministrationRoute;
        private static readonly SubjectImportSystemColumn BeginDate = SubjectImportSystemColumn.BeginDate;
        private static readonly SubjectImportSystemColumn EndDate = SubjectImportSystemColumn.EndDate;
        private static readonly SubjectImportSystemColumn Indication = SubjectImportSystemColumn.Indication;
        private static readonly SubjectImportSystemColumn MedicationDose = SubjectImportSystemColumn.MedicationDose;
        private static readonly SubjectImportSystemColumn SubjectMedicationNote = SubjectImportSystemColumn.SubjectMedicationNote;
        private static readonly SubjectImportSystemColumn TimesPerDay = SubjectImportSystemColumn.TimesPerDay;
        private static readonly SubjectImportSystemColumn TradeName = SubjectImportSystemColumn.TradeName;

        #endregion

        #region Constants

        /// <summary>
        /// Sheet names are compared case-insensitively everywhere: through
        /// StringUtils.IsEqualIgnoreCase and through the OrdinalIgnoreCase comparer on the
        /// sheet-keyed dictionaries. So a tab named "subject" is treated as the Subject sheet.
        /// </summary>
        public const string SubjectMedicationSheetName = "SubjectMedication";
        public const string SubjectSheetName = "Subject";
        public const string RandomizationSheetName = "Randomization";

        /// <summary>
        /// Used by DoIntervalNamesMatch to cut interval names to the length of an Excel tab name
        /// before comparing them.
        /// </summary>
        private const int MaxExcelTabLength = 31;

        #endregion

        #region Instance Variables

        /// <summary>
        /// When true, the Subject sheet may omit SiteCode, ProjectSpecificId and the login columns,
        /// because the rows can refer to subjects that already exist.
        /// </summary>
        private readonly bool _allowSubjectsToExist;
        private readonly DataSet _data;
        /// <summary>
        /// Sheet name to the trimmed column headers of that sheet, in column order; filled from
        /// every table of the DataSet, so its keys are the workbook's sheets.
        /// </summary>
        private readonly IDictionary<string, IList<string>> _dataExportNamesBySheet = new Dictionary<string, IList<string>>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        ///     The string is the name of the sheet/tab with the baseline data
        /// </summary>
        /// <remarks>Only call _baseline sheet when you are sure it is present</remarks>
        private string _baselineSheetName;

        /// <summary>
        /// Site code to site id for sites where the user has the SubjectAdministration role;
        /// SitesWithSubjectManagementDictionary holds the same for the SubjectManagement role.
        /// </summary>
        private readonly IDictionary<string, int> _sitesWithSubjectAdminDictionary = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
        private readonly IDictionary<VariableGroupCategory, HashSet<int>> _variableGroupsByCategory = new Dictionary<VariableGroupCategory, HashSet<int>>();
        /// <summary>
        /// Script id to the ids of the variables that the script makes dependent, kept separately
        /// for Dependency scripts and IntervalExpression scripts; IsDependentVariable reads them by
        /// variable group id and by interval id respectively.
        /// </summary>
        private readonly IDictionary<int, HashSet<int>> _dependencyDependentVariableIds = new Dictionary<int, HashSet<int>>();
        private readonly IDictionary<int, HashSet<int>> _intervalExpressionDependentVariableIds = new Dictionary<int, HashSet<int>>();

        #endregion

        #region Public Properties

        /// <summary>
        /// Login columns only matter when the project lets subjects access it or has at least one
        /// portal; a null Portals list makes the null-conditional comparison false rather than
        /// throwing.
        /// </summary>
        public bool SubjectsCanLogin { get { return ProjectValue.SubjectAccessible || Portals?.Count > 0; } }
        public IDictionary<int, IList<int>> IntervalListForVariableGroup { get; } = new Dictionary<int, IList<int>>();
        public IList<Interval> Intervals { get; }
        public List<Portal> Portals { get; }
        public IList<UserRoleAssignment> ProjectRoles { get; }
        public ProjectValue ProjectValue { get; }
        public IDictionary<string, Interval> SheetNameToIntervalDictionary { get; } = new Dictionary<string, Interval>(StringComparer.OrdinalIgnoreCase);
        public IDictionary<string, int> SitesWithSubjectManagementDictionary { get; } = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
        public IDictionary<string, DataEntryVariableDefinition> VariablesByDataExportName { get; } = new Dictionary<string, DataEntryVariableDefinition>(StringComparer.OrdinalIgnoreCase);
        public IDictionary<int, DataEntryVariableDefinition> VariablesById { get; } = new Dictionary<int, DataEntryVariableDefinition>();

        /// <summary>
        ///     The string is the name of the sheet/tab with the baseline data
        /// </summary>
        /// <remarks>
        ///     Uses "" to ensure the sheet only looked up only once, but does not return a real value if the baseline
        ///     sheet is not there
        /// </remarks>
        public string BaselineSheetName
        {
            get
            {
                // Because "" is cached on a miss, the dictionary is scanned at most once, so
                // sheets mapped after the first read are not seen. The scan follows the
                // dictionary's enumeration order, so with two baseline sheets the one enumerated
                // first wins.
                if (_baselineSheetName != null)
                {
                    return _baselineSheetName;
                }
                _baselineSheetName = "";

                foreach (var entry in SheetNameToIntervalDictionary)
                {
                    if (entry.Value.IsBaseline)
                    {
                        _baselineSheetName = entry.Key;    // We only need the first one, anything else is an error and validation will fail
                        break;
                    }
                }
                    
                return _baselineSheetName;
            }
        }

        public bool HaveSubjectMedicationSheet
        {
            get
            {
                // True when the workbook had a table with this name; the key comparison ignores
                // case.
                return _dataExportNamesBySheet.ContainsKey(SubjectMedicationSheetName);
            }
        }

        public bool HaveSubjectSheet
        {
            get
            {
                return _dataExportNamesBySheet.ContainsKey(SubjectSheetName);
            }
        }
#endregion

#region Entry Points

        public SubjectDataImportMappings(int userId, int customerId, int projectId, bool allowSubjectsToExist, DataSet data)
        {
            // Roles are filtered to this project and materialised with ToList, so projectRoles is
            // a list here, possibly empty, and never null.
            var projectRoles = GetProjectRoles(customerId, userId, projectId);
            _allowSubjectsToExist = allowSubjectsToExist;
            _data = data;

            ProjectRoles = projectRoles;
            // ProjectValue is left null only when there are no roles; IsSpreadsheetStructureValid
            // stops on null ProjectRoles before it reads any ProjectValue setting.
            ProjectValue = projectRoles == null ? null : ProjectValueCache.GetValue(projectId);
            Intervals = ServiceLocator<IIntervalServices>.Instance.GetList(projectId, true, null);
            Portals = ServiceLocator<IPortalServices>.Instance.GetList(projectId);

            // Order matters. Intervals must be assigned before sheets are matched to them, and the
            // last call also fills _dataExportNamesBySheet, which HaveSubjectSheet,
            // GetDataExportNames and Validate rely on.
            PopulateIntervalBasedDictionaries(data, Intervals);
            PopulateSiteCodeDictionaries(projectRoles);
            PopulateVariableBasedDictionaries(customerId, projectId);
        }

        // There are for unit testing.  We need this we we can mock the services
        public SubjectDataImportMappings(IList<UserRoleAssignment> projectRoles, ProjectValue projectValue, bool allowSubjectsToExist,
            IList<Interval> intervals, DataSet data, IDictionary<string, IList<string>> dataExportNamesBySheet,
            IDictionary<string, int> siteDictionary, IDictionary<string, DataEntryVariableDefinition> variablesByDataExportName,
            IDictionary<VariableGroupCategory, HashSet<int>> variableGroupsByCategory, 
            IDictionary<int, VariableGroupCategory> variableIdIdToCategoryMap,
            IDictionary<int, IList<int>> intervalListForVariableGroup,
            IDictionary<string, Interval> sheetNameToIntervalDictionary)
        {
            // Takes every lookup ready-made instead of calling services. Portals, VariablesById
            // and both dependent-variable dictionaries are not supplied, so Portals stays null,
            // VariablesById stays empty and IsDependentVariable returns false for every input.
            ProjectRoles = projectRoles;
            ProjectValue = projectValue;
            _allowSubjectsToExist = allowSubjectsToExist;
            Intervals = intervals;
            _data = data;

            _dataExportNamesBySheet = dataExportNamesBySheet;
            SitesWithSubjectManagementDictionary = siteDictionary;
            // The same dictionary backs both the management and the administration site lookups,
            // so in this path a site with one role counts as having both.
            _sitesWithSubjectAdminDictionary = siteDictionary;
            VariablesByDataExportName = variablesByDataExportName;
            _variableGroupsByCategory = variableGroupsByCategory;
            VariableIdToCategoryMap = variableIdIdToCategoryMap;
            IntervalListForVariableGroup = intervalListForVariableGroup;
            SheetNameToIntervalDictionary = sheetNameToIntervalDictionary;
        }

        public static DataEntryVariableDefinition GetUnsupportedSystemVariableForTesting(string columnName)
        {
            // Exposes the private column-to-system-variable resolution, including the synthesized
            // login and medication definitions, without building a full mappings instance.
            return GetSystemVariable(columnName);
        }

        public static bool IsEncounterSheet(string sheetName)
        {
            // Any sheet that is neither Subject nor SubjectMedication counts as an encounter
            // sheet, including one named Randomization, whose name is expected to match an
            // interval.
            return !StringUtils.IsEqualIgnoreCase(sheetName, SubjectSheetName) && !StringUtils.IsEqualIgnoreCase(sheetName, SubjectMedicationSheetName);
        }

        #endregion

#region Public Methods

        public IList<string> GetDataExportNames(string sheetName)
        {
            IList<string> dataExportNames;
            // An unknown sheet yields the shared CollectionUtils.EmptyStringList instead of null,
            // so callers can enumerate the result without checking it.
            return _dataExportNamesBySheet.TryGetValue(sheetName, out dataExportNames) ? dataExportNames : CollectionUtils.EmptyStringList;
        }

        public Interval GetInterval(string sheetName)
        {
            Interval i;
            // Returns null when the sheet was not matched to an interval, for example a Subject
            // sheet or a tab with no matching interval name.
            SheetNameToIntervalDictionary.TryGetValue(sheetName, out i);
            return i;
        }

        public int GetIntervalId(string sheetName)
        {
            Interval i;
            // int.MinValue is the not-found result; ValidateVariablesAreInInterval passes it to
            // Contains, so an unmatched sheet fails the interval check.
            return SheetNameToIntervalDictionary.TryGetValue(sheetName, out i) ? i.IntervalId : int.MinValue;
        }

        public IntervalUsageType GetIntervalUsageType(int intervalId)
        {
            // SingleOrDefault throws if two intervals share the id; an id with no interval gives
            // IntervalUsageType.NotSet.
            return Intervals.SingleOrDefault(i => i.IntervalId == intervalId)?.IntervalUsageType ?? IntervalUsageType.NotSet;
        }

        public int GetSiteId(string siteCode)
        {
            int siteId;
            // Only sites where the user has the SubjectManagement role resolve; any other site
            // code returns int.MinValue.
            return SitesWithSubjectManagementDictionary.TryGetValue(siteCode, out siteId) ? siteId : int.MinValue;
        }

        public DataEntryVariableDefinition GetVariable(string dataExportName)
        {
            DataEntryVariableDefinition variable;
            // Project variables win over system columns. An inactive project variable is stored
            // with a null value, so its code returns null here and never falls back to
            // GetSystemVariable; a header matching neither also returns null.
            return VariablesByDataExportName.TryGetValue(dataExportName, out variable) ? variable : GetSystemVariable(dataExportName);
        }

        public HashSet<int> GetVariableGroupsImported(VariableGroupCategory category)
        {
            HashSet<int> variableGroupIds;
            // For a known category the stored set is returned, so changing it changes this
            // instance's state; for an unknown category a new empty set is returned that is not
            // kept.
            return _variableGroupsByCategory.TryGetValue(category, out variableGroupIds) ? variableGroupIds : new HashSet<int>();
        }

        public bool HasSubjectAdminAccessToSite(string siteName)
        {
            return _sitesWithSubjectAdminDictionary.ContainsKey(siteName);
        }

        /// <summary>
        /// Variable id to the category of the group that holds it; EnsureVariableCategoriesCorrect
        /// indexes it directly for non-system variables, so every such variable reachable through
        /// GetVariable needs an entry.
        /// </summary>
        internal readonly IDictionary<int, VariableGroupCategory> VariableIdToCategoryMap = new Dictionary<int, VariableGroupCategory>();

        public IntervalType GetIntervalType(int intervalId)
        {
            // Same lookup rules as GetIntervalUsageType: NotSet for an unknown id, and an
            // exception if the id is not unique in Intervals.
            return Intervals.SingleOrDefault(i => i.IntervalId == intervalId)?.IntervalType ?? IntervalType.NotSet;
        }

        public bool IsDependentVariable(int? intervalId, int variableGroupId, int variableId)
        {
            HashSet<int> dependentVariableIds;
            // The interval-expression entry is checked first and only when an interval id is
            // given. For example, with intervalId 7 mapped to {12} and variableId 12 the result is
            // true without the group lookup; with a null interval only the dependency entry for
            // the variable group is consulted.
            if (intervalId != null && _intervalExpressionDependentVariableIds.TryGetValue(intervalId.Value, out dependentVariableIds) &&
                dependentVariableIds.Contains(variableId))
            {
                return true;
            }

            return _dependencyDependentVariableIds.TryGetValue(variableGroupId, out dependentVariableIds) &&
                    (dependentVariableIds.Contains(variableId));
        }

        public void Validate(ImportActionPlan actionPlan)
        {
            // A structural failure returns early, so column-to-variable checks never run against
            // sheets whose system columns or interval mapping are already wrong.
            if (!IsSpreadsheetStructureValid(actionPlan))
            {
                return;
            }

            // Missing SubjectManagement access is recorded as an error but does not stop the
            // column checks, so the user sees all problems in one pass.
            if (SitesWithSubjectManagementDictionary.Count == 0)
            {
                actionPlan.AddError(new ValidationMessage("SubjectImport.NoSubjectManagementAccess"));
            }

            // Shared across sheets, so a header that repeats on several sheets is resolved and
            // reported only once. The set uses the default case-sensitive comparer, so headers
            // that differ only in case are each checked.
            var columnNamesVerified = new HashSet<string>();

            foreach (var entry in _dataExportNamesBySheet)
            {
                var sheetName = entry.Key;
                var columnNames = entry.Value;

                VerifyColumnNamesCorrespondToVariable(actionPlan, columnNames, columnNamesVerified);
                EnsureVariableCategoriesCorrect(sheetName, columnNames, actionPlan);

                if (IsEncounterSheet(sheetName))
                {
                    ValidateVariablesAreInInterval(sheetName, columnNames, actionPlan);
                }
            }
        }

#endregion

#region Private Methods

        private static int CountSystemVariableInList(SubjectImportSystemColumn columnToTest, IEnumerable<string> list)
        {
            var count = 0;
            // Every matching header is counted, not just the first, so callers can tell missing
            // (0), correct (1) and duplicated (2 or more) apart.
            foreach (var column in list)
            {
                if (columnToTest.IsNameEqual(column))
                {
                    count++;
                }
            }

            return count;
        }

        private static DataEntryVariableDefinition CreateUnsupportedSystemVariable(SystemVariableEnum variableEnum, VariableType variableType, VariableGroupCategory category, int? length)
        {
            var var = new DataEntryVariableDefinition
            {
                VariableGroupId = -88888888,        // This is invalid,but should work for validation.  If it doesnt this will give us data in validation that we didnt expect.  Don't worry about it.  This value is never used.
                VariableId = variableEnum.IntValue,
                VariableIdentity = (CymeVik.Common.Core.DataTypes.Identity)variableEnum.IntValue,
                VariableName = variableEnum.Description,
                Code = variableEnum.DataExportName,
                VariableType = variableType,
                Category = category
            };

            // A length of 0 is not null, so the Date and Numeric columns still get a FieldSize of
            // 0; only a null length leaves FieldSize at its default.
            if (length != null)
            {
                var.FieldSize = length;
            }

            return var;
        }

        private static bool DoIntervalNamesMatch(string name1, string name2)
        {
            // Excel tabs can not be longer than 31 chars, so only the first 31 chars are compared.
            name1 = name1.Substring(0, Math.Min(MaxExcelTabLength, name1.Length));
            name2 = name2.Substring(0, Math.Min(MaxExcelTabLength, name2.Length));

            return StringUtils.IsEqualIgnoreCase(name1, name2);
        }

        private static void EnsureVariableTypeIsSupported(IVariable variable, ImportActionPlan actionPlan)
        {
            // Text, Memo, Numeric, Date, Checkbox and all categorical types are accepted. Any
            // other type adds an error that names the column code and the type, and validation of
            // the remaining columns goes on.
            if (variable.VariableType == VariableType.Text ||
                variable.VariableType == VariableType.Memo ||
                variable.VariableType == VariableType.Numeric ||
                variable.VariableType == VariableType.Date ||
                variable.VariableType == VariableType.Checkbox ||
                variable.VariableType.IsCategorical())
            {
                return;
            }

            actionPlan.AddError(new ValidationMessage("SubjectImport.UnsupportedVariableType", variable.Code, variable.VariableType.ToString()));
        }

        private static IList<UserRoleAssignment> GetProjectRoles(int customerId, int userId, int projectId)
        {
            // Fetches all of the user's roles for the customer and keeps only those for this
            // project, site-level and project-level alike.
            return ServiceLocator<IAuthorizationServices>.Instance.GetUserRoles(userId, customerId).Where(r => r.ProjectId == projectId).ToList();
        }

        private static DataEntryVariableDefinition GetSystemVariable(string columnName)
        {
            // Tests run in this order and the first matching column wins. Subject and encounter
            // columns resolve to real system variable definitions, and SiteCode resolves to the
            // SiteName system variable.
            if (ReferenceId.IsNameEqual(columnName))
            {
                return SystemVariableManager.GetDataEntryVariableDefinition(SystemVariableEnum.ReferenceId.IntValue);
            }

            if (FirstName.IsNameEqual(columnName))
            {
                return SystemVariableManager.GetDataEntryVariableDefinition(SystemVariableEnum.FirstName.IntValue);
            }

            if (MiddleInitial.IsNameEqual(columnName))
            {
                return SystemVariableManager.GetDataEntryVariableDefinition(SystemVariableEnum.MiddleInitial.IntValue);
            }

            if (LastName.IsNameEqual(columnName))
            {
                return SystemVariableManager.GetDataEntryVariableDefinition(SystemVariableEnum.LastName.IntValue);
            }

            if (SiteCode.IsNameEqual(columnName))
            {
                return SystemVariableManager.GetDataEntryVariableDefinition(SystemVariableEnum.SiteName.IntValue);
            }

            if (ProjectSpecificId.IsNameEqual(columnName))
            {
                return SystemVariableManager.GetDataEntryVariableDefinition(SystemVariableEnum.ProjectSpecificId.IntValue);
            }

            if (EncounterDate.IsNameEqual(columnName))
            {
                return SystemVariableManager.GetDataEntryVariableDefinition(SystemVariableEnum.EncounterDate.IntValue);
            }

            if (EncounterSequence.IsNameEqual(columnName))
            {
                return SystemVariableManager.GetDataEntryVariableDefinition(SystemVariableEnum.EncounterSequence.IntValue);
            }

            if (EnrollmentDate.IsNameEqual(columnName))
            {
                return SystemVariableManager.GetDataEntryVariableDefinition(SystemVariableEnum.EnrollmentDate.IntValue);
            }

            if (IntersectedEncounterName.IsNameEqual(columnName))
            {
                return SystemVariableManager.GetDataEntryVariableDefinition(SystemVariableEnum.IntersectedEncounterName.IntValue);
            }

            if (IntersectedEncounterSequence.IsNameEqual(columnName))
            {
                return SystemVariableManager.GetDataEntryVariableDefinition(SystemVariableEnum.IntersectedEncounterSequence.IntValue);
            }

            if (ScreeningDate.IsNameEqual(columnName))
            {
                return SystemVariableManager.GetDataEntryVariableDefinition(SystemVariableEnum.ScreeningDate.IntValue);
            }

            // Login columns are not system variables in the manager, so Subject-category Text
            // definitions are synthesized with fixed field sizes: 55 for Username, 255 for Email,
            // 80 for Password, and 3 for each flag column.
            if (Username.IsNameEqual(columnName))
            {
                return CreateUnsupportedSystemVariable(SystemVariableEnum.Username, VariableType.Text, VariableGroupCategory.Subject, 55);
            }

            if (Email.IsNameEqual(columnName))
            {
                return CreateUnsupportedSystemVariable(SystemVariableEnum.Email, VariableType.Text, VariableGroupCategory.Subject, 255);
            }

            if (Password.IsNameEqual(columnName))
            {
                return CreateUnsupportedSystemVariable(SystemVariableEnum.Password, VariableType.Text, VariableGroupCategory.Subject, 80);
            }

            if(IsUserActive.IsNameEqual(columnName))
            {
                return CreateUnsupportedSystemVariable(SystemVariableEnum.IsUserActive, VariableType.Text, VariableGroupCategory.Subject, 3);
            }

            if (ReceiveNotifications.IsNameEqual(columnName))
            {
                return CreateUnsupportedSystemVariable(SystemVariableEnum.ReceiveEmailNotifications, VariableType.Text, VariableGroupCategory.Subject, 3);
            }

            if (Verified.IsNameEqual(columnName))
            {
                return CreateUnsupportedSystemVariable(SystemVariableEnum.Verified, VariableType.Text, VariableGroupCategory.Subject, 3);
            }

            // Medication columns are synthesized too, all in the Subject category. Dates and
            // numbers get a size of 0, and text columns get sizes from 80 up to 500.
            if (TradeName.IsNameEqual(columnName))
            {
                return CreateUnsupportedSystemVariable(SystemVariableEnum.MedicationTradeName, VariableType.Text, VariableGroupCategory.Subject, 120);
            }

            if (BeginDate.IsNameEqual(columnName))
            {
                return CreateUnsupportedSystemVariable(SystemVariableEnum.MedicationBeginDate, VariableType.Date, VariableGroupCategory.Subject, 0);
            }

            if (EndDate.IsNameEqual(columnName))
            {
                return CreateUnsupportedSystemVariable(SystemVariableEnum.MedicationEndDate, VariableType.Date, VariableGroupCategory.Subject, 0);
            }

            if (MedicationDose.IsNameEqual(columnName))
            {
                return CreateUnsupportedSystemVariable(SystemVariableEnum.MedicationDose, VariableType.Numeric, VariableGroupCategory.Subject, 0);
            }

            if (TimesPerDay.IsNameEqual(columnName))
            {
                return CreateUnsupportedSystemVariable(SystemVariableEnum.MedicationTimesPerDay, VariableType.Numeric, VariableGroupCategory.Subject, 0);
            }

            if (AdministrationRoute.IsNameEqual(columnName))
            {
                return CreateUnsupportedSystemVariable(SystemVariableEnum.MedicationAdministrationRoute, VariableType.Text, VariableGroupCategory.Subject, 80);
            }

            if (Indication.IsNameEqual(columnName))
            {
                return CreateUnsupportedSystemVariable(SystemVariableEnum.MedicationIndication, VariableType.Text, VariableGroupCategory.Subject, 250);
            }

            if (SubjectMedicationNote.IsNameEqual(columnName))
            {
                return CreateUnsupportedSystemVariable(SystemVariableEnum.SubjectMedicationNote, VariableType.Text, VariableGroupCategory.Subject, 500);
            }

            // Null means the header matches no known system column; callers report it as having no
            // variable or skip it.
            return null;
        }

        private static bool HasSubjectLoginField(IEnumerable<string> columnNameList)
        {
            foreach (var columnName in columnNameList)
            {
                // One login header is enough to trigger login validation or the ignore-login
                // warning in IsSpreadsheetStructureValid.
                if (Username.IsNameEqual(columnName)
                    || Email.IsNameEqual(columnName)
                    || Password.IsNameEqual(columnName)
                    || IsUserActive.IsNameEqual(columnName)
                    || ReceiveNotifications.IsNameEqual(columnName)
                    || Verified.IsNameEqual(columnName))
                {
                    return true;
                }
            }

            return false;
        }

        private static void SetErrorIfSystemNameOccursAnIncorrectNumberOfTimes(SubjectImportSystemColumn column, bool isOptional,
            IEnumerable<string> columnNameList, string sheetName, ref bool isValidRef, ImportActionPlan actionPlan)
        {
            var isValid = true;
            var columnCount = CountSystemVariableInList(column, columnNameList);
            // A duplicate is an error even for an optional column, because a column may be absent
            // but never repeated. isValidRef is only ever set to false, never back to true, so a
            // chain of calls sharing one flag collects failures from all of them.
            if(columnCount == 0 && !isOptional)
            {
                isValid = false;
                actionPlan.AddError(new ValidationMessage("SubjectImport.RequiredColumnMissing", sheetName, column.FullName));
            }
            else if (columnCount > 1)
            {
                isValid = false;
                actionPlan.AddError(new ValidationMessage("SubjectImport.DuplicateColumn", sheetName, column.FullName));
            }

            if (!isValid)
            {
                isValidRef = false;
            }
        }

        private static bool ValidateLoginFieldsOccurOnceOrNoneIfOptional(IEnumerable<string> columnNameList, bool areSubjectColumnsOptional, string sheetName,
           ImportActionPlan actionPlan)
        {
            var isValid = true;
            // All checks run even after a failure, so every login column problem is reported
            // together.
            SetErrorIfSystemNameOccursAnIncorrectNumberOfTimes(Username, areSubjectColumnsOptional, columnNameList, sheetName, ref isValid, actionPlan);
            SetErrorIfSystemNameOccursAnIncorrectNumberOfTimes(IsUserActive, areSubjectColumnsOptional, columnNameList, sheetName, ref isValid, actionPlan);
            SetErrorIfSystemNameOccursAnIncorrectNumberOfTimes(ReceiveNotifications, areSubjectColumnsOptional, columnNameList, sheetName, ref isValid, actionPlan);
            SetErrorIfSystemNameOccursAnIncorrectNumberOfTimes(Verified, areSubjectColumnsOptional, columnNameList, sheetName, ref isValid, actionPlan);

            // Password and Email are required if Verified is specified
            var verifiedColumnCount = CountSystemVariableInList(Verified, columnNameList);
            SetErrorIfSystemNameOccursAnIncorrectNumberOfTimes(Password, areSubjectColumnsOptional || verifiedColumnCount == 0, columnNameList, sheetName, ref isValid, actionPlan);
            SetErrorIfSystemNameOccursAnIncorrectNumberOfTimes(Email, areSubjectColumnsOptional || verifiedColumnCount == 0, columnNameList, sheetName, ref isValid, actionPlan);
            return isValid;
        }

        private void EnsureVariableCategoriesCorrect(string sheetName, IEnumerable<string> columnNames, ImportActionPlan actionPlan)
        {
            var isEncounterSheet = IsEncounterSheet(sheetName);

            foreach (var columnName in columnNames)
            {
                // Columns are resolved again here rather than reusing
                // VerifyColumnNamesCorrespondToVariable's results, so unresolved headers, already
                // reported there, are skipped.
                var variable = GetVariable(columnName);

                if (variable == null || variable.VariableId == SystemVariableEnum.ReferenceId.IntValue)
                {
                    continue;   // There won't be a variable for reference id, we must ignore.  Later validation will make sure reference id is present.
                }

                // Encounter sheets skip every resolved column, so in effect only the Subject and
                // SubjectMedication sheets get category checks.
                if (isEncounterSheet)
                {
                    continue;   // Only care about the subject sheets
                }

                VariableGroupCategory category;
                if (variable.IsSystemVariable)
                {
                    // System variables take their category from SystemVariableEnum; project
                    // variables use VariableIdToCategoryMap, which throws if a variable id has no
                    // entry.
                    category = SystemVariableEnum.GetByInt(variable.VariableId).Category;
                }
                else
                {
                    category = VariableIdToCategoryMap[variable.VariableId];
                }

                // Both Subject and ProjectSubject categories may appear on the non-encounter
                // sheets; the error names the Subject sheet as the expected place for the column.
                if (category != VariableGroupCategory.Subject && category != VariableGroupCategory.ProjectSubject)
                {
                    actionPlan.AddError(new ValidationMessage("SubjectImport.VariableWrongCategory", columnName, SubjectSheetName, sheetName));
                }
            }
        }

        private void VerifyColumnNamesCorrespondToVariable(ImportActionPlan actionPlan, IList<string> columnNameList, HashSet<string> columnNamesVerified)
        {
            foreach (var columnName in columnNameList)
            {
                if (columnNamesVerified.Contains(columnName))
                {
                    continue;
                }

                // The name is marked before it is resolved, so a header that fails is reported
                // once, not once for each sheet that repeats it.
                columnNamesVerified.Add(columnName);

                var variable = GetVariable(columnName);
                if (variable == null)
                {
                    actionPlan.AddError(new ValidationMessage("SubjectImport.NoVariableForDataExportName", columnName));
                    continue;
                }

                EnsureVariableTypeIsSupported(variable, actionPlan);
            }
        }

        private IList<int> GetIntervalIdsForVariableGroup(int variableGroupId)
        {
            // The interval list for a group is fetched from IntervalManager once per group and
            // then reused from IntervalListForVariableGroup; entries pre-seeded by the test
            // constructor skip the fetch.
            if (!IntervalListForVariableGroup.ContainsKey(variableGroupId))
            {
                var intervalIds = IntervalManager.SelectIntervalsForVariableGroup(variableGroupId);
                IntervalListForVariableGroup.Add(variableGroupId, intervalIds);
            }

            return IntervalListForVariableGroup[variableGroupId];
        }

        private bool IsSpreadsheetStructureValid(ImportActionPlan actionPlan)
        {
            var isValid = true;

            // Null roles occur only through the test constructor and stop validation at once;
            // everything after this point may read ProjectValue.
            if (ProjectRoles == null)
            {
                actionPlan.AddError(new ValidationMessage("SubjectImport.NoAccessToProject"));
                return false;
            }

            // The screening-interval count covers the whole workbook, so a failure stops before
            // any per-sheet checks.
            if (!ValidateOnlyOneDeterminingScreeningInterval(actionPlan))
            {
                return false;
            }

            foreach (var entry in _dataExportNamesBySheet)
            {
                var sheetName = entry.Key;
                var columnNames = entry.Value;

                // Every sheet, whatever its kind, must have exactly one ReferenceId column, since
                // rows on all sheets are tied to a subject through it.
                SetErrorIfSystemNameOccursAnIncorrectNumberOfTimes(ReferenceId, false, columnNames, sheetName, ref isValid, actionPlan);

                if (StringUtils.IsEqualIgnoreCase(sheetName, SubjectSheetName))
                {
                    var isSubjectColumnsOptional = _allowSubjectsToExist;               // SiteCode and ProjectSpecificId are only required when you are creating a new subject

                    SetErrorIfSystemNameOccursAnIncorrectNumberOfTimes(SiteCode, isSubjectColumnsOptional, columnNames, sheetName, ref isValid, actionPlan);

                    // ProjectSpecificId follows the same optional rule as SiteCode when the
                    // project uses it; otherwise a ProjectSpecificId column only triggers a
                    // warning and is ignored.
                    if (ProjectValue.UseProjectSpecificId)
                    {
                        SetErrorIfSystemNameOccursAnIncorrectNumberOfTimes(ProjectSpecificId, isSubjectColumnsOptional, columnNames, sheetName, ref isValid, actionPlan);
                    }
                    else if (CountSystemVariableInList(ProjectSpecificId, columnNames) != 0)
                    {
                        actionPlan.AddWarning(new ValidationMessage("SubjectImport.IgnoreProjectSpecificIdColumn"));
                    }

                    // When subjects cannot log in, login columns only draw a warning and are not
                    // checked; when they can, they are validated and failures make the structure
                    // invalid.
                    if (HasSubjectLoginField(columnNames))
                    {
                        if (!SubjectsCanLogin)
                        {
                            actionPlan.AddWarning(new ValidationMessage("SubjectImport.IgnoreLoginInformation"));
                        }

                        if(SubjectsCanLogin)
                        {
                            if (!ValidateLoginFieldsOccurOnceOrNoneIfOptional(columnNames, isSubjectColumnsOptional, sheetName, actionPlan))
                            {
                                isValid = false;
                            }
                        }
                    }

                    // ScreeningDate is an error, not a warning, when the project does not screen
                    // subjects.
                    if (!ProjectValue.AreSubjectsScreened && CountSystemVariableInList(ScreeningDate, columnNames) > 0)
                    {
                        actionPlan.AddError(new ValidationMessage("SubjectImport.ScreeningDateNotAllowed"));
                        isValid = false;
                    }
                }
                else if (StringUtils.IsEqualIgnoreCase(sheetName, SubjectMedicationSheetName))
                {
                    // The warning does not skip the checks that follow, so an invalid medication
                    // sheet fails structure validation even when medication info is hidden.
                    if (!ProjectValue.IsMedicationInfoShown)
                    {
                        actionPlan.AddWarning(new ValidationMessage("SubjectImport.IgnoreSubjectMedications"));
                    }

                    // TradeName, BeginDate, MedicationDose and TimesPerDay must each appear
                    // exactly once; EndDate, AdministrationRoute, Indication and
                    // SubjectMedicationNote may be absent but not repeated.
                    SetErrorIfSystemNameOccursAnIncorrectNumberOfTimes(TradeName, false, columnNames, sheetName, ref isValid, actionPlan);
                    SetErrorIfSystemNameOccursAnIncorrectNumberOfTimes(BeginDate, false, columnNames, sheetName, ref isValid, actionPlan);
                    SetErrorIfSystemNameOccursAnIncorrectNumberOfTimes(EndDate, true, columnNames, sheetName, ref isValid, actionPlan);
                    SetErrorIfSystemNameOccursAnIncorrectNumberOfTimes(MedicationDose, false, columnNames, sheetName, ref isValid, actionPlan);
                    SetErrorIfSystemNameOccursAnIncorrectNumberOfTimes(TimesPerDay, false, columnNames, sheetName, ref isValid, actionPlan);
                    SetErrorIfSystemNameOccursAnIncorrectNumberOfTimes(AdministrationRoute, true, columnNames, sheetName, ref isValid, actionPlan);
                    SetErrorIfSystemNameOccursAnIncorrectNumberOfTimes(Indication, true, columnNames, sheetName, ref isValid, actionPlan);
                    SetErrorIfSystemNameOccursAnIncorrectNumberOfTimes(SubjectMedicationNote, true, columnNames, sheetName, ref isValid, actionPlan);
                }
                else
                {
                    SetErrorIfSystemNameOccursAnIncorrectNumberOfTimes(EncounterDate, true, columnNames, sheetName, ref isValid, actionPlan);       // It is required we have an EncounterDate if the variable "Encounter Date" is in the interval, but the validation to check that doesn't exist yet.
                    SetErrorIfSystemNameOccursAnIncorrectNumberOfTimes(EncounterSequence, true, columnNames, sheetName, ref isValid, actionPlan);   // It is required we have an EncounterSequence if the variable "Encounter Sequence" is in the interval, but the validation to check that doesn't exist yet.

                    // Matching is checked against all project intervals here, not against
                    // SheetNameToIntervalDictionary, so a tab that matches two intervals is
                    // reported even though the dictionary holds only one of them.
                    if (!ValidateNameMatchesExactlyOneInterval(sheetName, actionPlan))
                    {
                        isValid = false;
                    }
                }
            }

            return isValid;
        }

        private void PopulateIntervalBasedDictionaries(DataSet data, IList<Interval> intervals)
        {
            // Tables become sheets through their TableName; only encounter sheets are mapped to
            // intervals.
            foreach (DataTable table in data.Tables)
            {
                var sheetName = table.TableName;

                if (!IsEncounterSheet(sheetName))
                {
                    // Every other tab that is not Subject will be the name of the interval, populate our dictionary
                    continue;
                }

                foreach (var interval in intervals)
                {
                    // Every matching interval is assigned in turn, so when several match, the last
                    // one in Intervals is kept. ValidateNameMatchesExactlyOneInterval reports that
                    // case separately.
                    if (DoIntervalNamesMatch(sheetName, interval.IntervalName))
                    {
                        SheetNameToIntervalDictionary[sheetName] = interval;
                    }
                }
            }
        }

        private void PopulateSiteCodeDictionaries(IEnumerable<UserRoleAssignment> projectRoles)
        {
            if (projectRoles == null)
            {
                return;
            }

            foreach (var userRole in projectRoles)
            {
                // Need to add to the project site roles dictionary to track it
                if (userRole.SiteId == null)
                {
                    continue;
                }

                // Dictionary.Add throws on a repeated site code, so each site code may appear at
                // most once per role in the user's assignments.
                if (Equals(userRole.Role, UserRole.SubjectManagement))
                {
                    SitesWithSubjectManagementDictionary.Add(userRole.SiteCode, userRole.SiteId.Value);
                }
                else if (Equals(userRole.Role, UserRole.SubjectAdministration))
                {
                    _sitesWithSubjectAdminDictionary.Add(userRole.SiteCode, userRole.SiteId.Value);
                }
            }
        }

        private void PopulateVariableBasedDictionaries(int customerId, int projectId)
        {
            // These cross checking scripts need to be exportable
            var scripts = ServiceLocator<IDataEntryServices>.Instance.GetAllExecutableExpressionsForProject(customerId, projectId, true, null);
            
            // Only Dependency and IntervalExpression scripts are kept; ids from several scripts
            // with the same Id are merged into one set.
            foreach(var script in scripts)
            {
                IDictionary<int, HashSet<int>> dictionary;
                switch(script.Type)
                {
                    case ScriptType.Dependency:
                        dictionary = _dependencyDependentVariableIds;
                        break;
                    case ScriptType.IntervalExpression:
                        dictionary = _intervalExpressionDependentVariableIds;
                        break;
                    default:
                        continue;
                }
                AddKeyAndItemListToDictionary(dictionary, script.Id, script.DependentVariableIds);
            }

            var variableGroups = ServiceLocator<IVariableGroupServices>.Instance.GetVariableGroupsForProject(false, customerId, projectId, true, true, false);

            foreach (var variableGroup in variableGroups)
            {
                var category = variableGroup.Category;

                // Every category seen gets a set, even one whose groups are all system groups, so
                // GetVariableGroupsImported returns an empty stored set for such a category.
                if (!_variableGroupsByCategory.ContainsKey(category))
                {
                    _variableGroupsByCategory.Add(category, new HashSet<int>());
                }

                if (!SystemVariableEnum.IsSystemVariable(variableGroup.VariableGroupId))
                {
                    _variableGroupsByCategory[category].Add(variableGroup.VariableGroupId);
                }

                foreach (var variable in variableGroup.Variables)
                {
                    // Inactive variables are still added with a null value, so their codes are
                    // known but resolve to null in GetVariable. VariablesById and
                    // VariableIdToCategoryMap keep the variable either way. Add throws if a code
                    // or id appears twice across groups.
                    var variableOrNull = variable.IsActive ? variable : null;      // Only update the dictionary if we have an active variable.
                    VariablesByDataExportName.Add(variable.Code, variableOrNull);
                    VariablesById.Add(variable.VariableId, variable);
                    VariableIdToCategoryMap.Add(variable.VariableId, category);
                }
            }

            foreach (DataTable table in _data.Tables)
            {
                IList<string> columnNames = new List<string>();

                foreach (DataColumn column in table.Columns)
                {
                    // Headers are trimmed, so " Email " and "Email" resolve alike; the stored
                    // names are the trimmed ones used by all later checks.
                    var columnName = column.ColumnName.Trim();       // Remove whitespace here
                    columnNames.Add(columnName);
                }

                // Keys use the case-insensitive comparer, so two tables whose names differ only by
                // case make Add throw.
                _dataExportNamesBySheet.Add(table.TableName, columnNames);
            }
        }

        private static void AddKeyAndItemListToDictionary(IDictionary<int, HashSet<int>> dictionary, int key, IList<int> items)
        {
            HashSet<int> hashSet;
            // Creates the set on first use and then merges. For example, key 5 with items [1, 2]
            // and then [2, 3] ends as {1, 2, 3}.
            if (!dictionary.TryGetValue(key, out hashSet))
            {
                hashSet = new HashSet<int>();
                dictionary[key] = hashSet;
            }
            foreach (var item in items)
            {
                hashSet.Add(item);
            }
        }

        private bool ValidateNameMatchesExactlyOneInterval(string sheetName, ImportActionPlan actionPlan)
        {
            var nameToMatch = sheetName;
            var intervalCount = 0;

            // Names are compared with the same 31-character rule used when the dictionary was
            // filled, so the count here matches what the mapping saw.
            foreach (var interval in Intervals)
            {
                if (DoIntervalNamesMatch(nameToMatch, interval.IntervalName))
                {
                    intervalCount++;
                }
            }

            if (intervalCount == 0)
            {
                actionPlan.AddError(new ValidationMessage("SubjectImport.IntervalNotFound", nameToMatch));
                return false;
            }

            if (intervalCount > 1)
            {
                // The count is formatted with the invariant culture so the message number does not
                // depend on the server locale.
                actionPlan.AddError(new ValidationMessage("SubjectImport.MultipleIntervalMatch", intervalCount.ToString(CultureInfo.InvariantCulture), nameToMatch));
                return false;
            }

            return true;
        }

        /// <summary>
        ///     We must only have 1 screening interval, or 0 screening intervals.  We can not have 2 or more.
        /// </summary>
        private bool ValidateOnlyOneDeterminingScreeningInterval(ImportActionPlan actionPlan)
        {
            var screeningIntervals = 0;

            // Counts mapped sheets rather than distinct intervals, so two tabs mapped to the same
            // screening-status interval count as two and fail.
            foreach (var interval in SheetNameToIntervalDictionary.Values)
            {
                if (interval.DeterminesScreeningStatus)
                {
                    screeningIntervals++;
                }
            }

            if (screeningIntervals > 1)
            {
                actionPlan.AddError(new ValidationMessage("SubjectImport.DeterminingScreeningIntervals"));
                return false;
            }

            return true;
        }

        private void ValidateVariablesAreInInterval(string sheetName, IList<string> columnNames, ImportActionPlan actionPlan)
        { 
            foreach (var columnName in columnNames)
            {
                var variable = GetVariable(columnName);
                // System variables are not tied to interval schedules, and unresolved headers were
                // already reported, so both are skipped.
                if (variable == null || variable.IsSystemVariable)
                {
                    continue;
                }
                var variableGroupId = variable.VariableGroupId;

                var intervalIds = GetIntervalIdsForVariableGroup(variableGroupId);
                // The sheet's interval id must be among the intervals scheduled for the variable's
                // group; an unmatched sheet yields int.MinValue and so reports every project
                // variable on it.
                var currentIntervalId = GetIntervalId(sheetName);

                if (!intervalIds.Contains(currentIntervalId))
                {
                    actionPlan.AddError(new ValidationMessage("SubjectImport.VariableNotAtInterval", columnName, sheetName));
                }
            }
        }

#endregion
    }
}
