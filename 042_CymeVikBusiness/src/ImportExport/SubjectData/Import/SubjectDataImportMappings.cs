/*
 * Builds and checks the lookup tables for importing subject data from a DataSet in which each
 * DataTable is one sheet: a Subject sheet, a SubjectMedication sheet, and any other sheet, which
 * is treated as an encounter sheet and matched to a project interval by name. The first
 * constructor loads intervals, the user's project roles, project settings and portals through
 * managers and the service locator, then fills the sheet-to-interval, site-code and
 * column-to-variable dictionaries. The second constructor takes all of these ready-made. Validate
 * reports errors and warnings into an ImportActionPlan, checking sheet structure first and
 * stopping if that fails, then checking variable existence, types, categories and interval
 * membership. The import then reads its lookups by sheet name, site code and data export name, and
 * interval ids per variable group are fetched lazily and cached.
 */
using System;
using System.Collections.Generic;
using System.Data;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.Portals;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.Variables;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.Security;
using CymeVik.Common.Core.DataTypes;
using CymeVik.Common.Core.Enums;
using static CymeVik.Common.Core.Utils.StringUtils;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Extensions;
using CymeVik.Common.Core.Validation;
using CymeVik.Core.Caches;
using CymeVik.Core.Value;
using CymeVik.Data.Xsd;

namespace CymeVik.Business.ImportExport.SubjectData.Import
{
    // Mappings to be used during a subject data import
    public sealed class SubjectDataImportMappings
    {
        /// <summary>
        /// When true, the key subject columns (SiteCode, ProjectSpecificId and the login columns)
        /// become optional on the Subject sheet, so a sheet can omit them without a missing-column
        /// error.
        /// </summary>
        private readonly bool _allowSubjectsToExist;
        /// <summary>
        /// Decides whether the Password and Email columns can be required and whether a Password
        /// column is flagged with a warning; see ValidateLoginFieldsOccurOnceOrNoneIfOptional and
        /// the Subject-sheet branch of IsSpreadsheetStructureValid.
        /// </summary>
        private readonly bool _setEmailAsVerified;
        private readonly IntervalDataSet.IntervalDataTable _intervals;
        private readonly DataSet _data;
        /// <summary>
        /// Set only by the first constructor; the second constructor leaves it null, which makes
        /// SubjectsCanLogin depend on ProjectValue alone.
        /// </summary>
        private readonly List<Portal> _portals;
        private readonly ProjectRoles _projectRoles;
        /// <summary>
        /// Null whenever _projectRoles is null, because the first constructor only loads it when
        /// roles exist; IsSpreadsheetStructureValid returns before any use of it in that case.
        /// </summary>
        private readonly ProjectValue _projectValue;

        /// <summary>
        /// Maps each sheet name to the trimmed column names of that sheet, in column order. Keys
        /// ignore case, so a sheet named "subject" still counts as the Subject sheet.
        /// </summary>
        private readonly IDictionary<string, IList<string>> _dataExportNamesBySheet
            = new Dictionary<string, IList<string>>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Caches the interval ids each variable group may be entered at. Entries are added on
        /// demand by GetIntervalIdsForVariableGroup and are exposed to callers through
        /// IntervalListForVariableGroup.
        /// </summary>
        private readonly IDictionary<int, IList<int>> _intervalListForVariableGroup = new Dictionary<int, IList<int>>();

        /// <summary>
        /// Holds only encounter sheets whose name matched an interval. When several intervals match
        /// one sheet, the last matching interval wins here, and
        /// ValidateNameMatchesExactlyOneInterval reports that case separately.
        /// </summary>
        private readonly IDictionary<string, IntervalDataSet.IntervalRow> _sheetNameToIntervalDictionary
            = new Dictionary<string, IntervalDataSet.IntervalRow>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Maps each site code where the user holds the SubjectAdministration role to its site id.
        /// HasSubjectAdminAccessToSite only checks whether a key is present.
        /// </summary>
        private readonly IDictionary<string, int> _sitesWithSubjectAdminDictionary
            = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Maps each site code where the user holds the SubjectManagement role to its site id. If
        /// this is empty, Validate reports that the user has no subject management access.
        /// </summary>
        private readonly IDictionary<string, int> _sitesWithSubjectManagmentDictionary
            = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Groups the variable group ids of imported non-system variables by their category id, and
        /// is read through GetVariableGroupsImported.
        /// </summary>
        private readonly IDictionary<int, HashSet<int>> _variableGroupsByCategoryId = new Dictionary<int, HashSet<int>>();

        /// <summary>
        /// A value may be null: a column that names no variable, or names an inactive one, is still
        /// stored with a null value, so Validate can report it and the name is not looked up again.
        /// </summary>
        private readonly IDictionary<string, Variable> _variablesByDataExportName
            = new Dictionary<string, Variable>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Both sheet checks are case-insensitive because of the dictionary's comparer.
        /// </summary>
        public bool HaveSubjectMedicationSheet => _dataExportNamesBySheet.ContainsKey(SubjectMedicationSheetName);
        public bool HaveSubjectSheet => _dataExportNamesBySheet.ContainsKey(SubjectSheetName);
        public IDictionary<int, IList<int>> IntervalListForVariableGroup => _intervalListForVariableGroup;

        /// <summary>
        /// Subjects count as able to log in if the project allows it directly, or if the project
        /// has at least one portal.
        /// </summary>
        public bool SubjectsCanLogin => ProjectValue.AllowSubjectsToLogin || (Portals != null && Portals.Count > 0);
        public IntervalDataSet.IntervalDataTable Intervals => _intervals;
        public List<Portal> Portals => _portals;
        public ProjectRoles ProjectRoles => _projectRoles;
        public ProjectValue ProjectValue => _projectValue;

        public IDictionary<string, IntervalDataSet.IntervalRow> SheetNameToIntervalDictionary =>
            _sheetNameToIntervalDictionary;

        public IDictionary<string, int> SitesWithSubjectManagmentDictionary => _sitesWithSubjectManagmentDictionary;
        public IDictionary<string, Variable> VariablesByDataExportName => _variablesByDataExportName;

        public SubjectDataImportMappings(
            int userId, int customerId, int projectId, bool allowSubjectsToExist, bool setEmailAsVerified, DataSet data)
        {
            // The steps below run in order: _data must be assigned before
            // PopulateVariableBasedDictionaries reads it, and the project roles are needed both to
            // load the project value and to fill the site dictionaries.
            var intervalDataSet = IntervalManager.SelectProjectData(projectId);
            var projectRoles = GetProjectRoles(userId, projectId);
            _allowSubjectsToExist = allowSubjectsToExist;
            _setEmailAsVerified = setEmailAsVerified;
            _projectRoles = projectRoles;
            _projectValue = projectRoles == null ? null : ProjectValueCache.GetValue(projectId);
            _intervals = intervalDataSet;
            _data = data;
            _portals = ServiceLocator<IPortalServices>.Instance.GetList(projectId);

            PopulateIntervalBySheetNameDictionary(data, intervalDataSet);
            PopulateSiteNameDictionaries(projectRoles);
            PopulateVariableBasedDictionaries(userId, customerId, projectId);
        }

        /// <summary>
        /// Builds the mappings from dictionaries the caller has already prepared, with no manager
        /// or service calls. The same siteDictionary instance backs both the management and the
        /// admin lookups, so admin access here means the same thing as management access.
        /// </summary>
        public SubjectDataImportMappings(
            ProjectRoles projectRoles, ProjectValue projectValue, bool allowSubjectsToExist, bool setEmailAsVerified,
            IntervalDataSet.IntervalDataTable intervalDataSet, DataSet data,
            IDictionary<string, IList<string>> dataExportNamesBySheet, IDictionary<string, int> siteDictionary,
            IDictionary<string, Variable> variablesByDataExportName,
            IDictionary<int, HashSet<int>> variableGroupsByCategoryId,
            IDictionary<int, IList<int>> intervalListForVariableGroup,
            IDictionary<string, IntervalDataSet.IntervalRow> sheetNameToIntervalDictionary)
        {
            _projectRoles = projectRoles;
            _projectValue = projectValue;
            _allowSubjectsToExist = allowSubjectsToExist;
            _intervals = intervalDataSet;
            _data = data;
            _dataExportNamesBySheet = dataExportNamesBySheet;
            _sitesWithSubjectManagmentDictionary = siteDictionary;
            _sitesWithSubjectAdminDictionary = siteDictionary;
            _setEmailAsVerified = setEmailAsVerified;
            _variablesByDataExportName = variablesByDataExportName;
            _variableGroupsByCategoryId = variableGroupsByCategoryId;
            _intervalListForVariableGroup = intervalListForVariableGroup;
            _sheetNameToIntervalDictionary = sheetNameToIntervalDictionary;
        }

        /// <summary>
        /// Adds the variable's group id to the set for its category, creating the set the first
        /// time a category is seen. Because a HashSet is used, a group that has several imported
        /// variables is recorded only once.
        /// </summary>
        private static void AddToVariableGroupByCategory(
            IDictionary<int, HashSet<int>> variableGroupsByCategory,
            Variable variable)
        {
            var variableGroupId = variable.VariableGroupId;
            var categoryId = variable.CategoryId;
            if (!variableGroupsByCategory.TryGetValue(categoryId, out var variableGroupsSet))
            {
                variableGroupsSet = new HashSet<int>();
                variableGroupsByCategory[categoryId] = variableGroupsSet;
            }

            variableGroupsSet.Add(variableGroupId);
        }

        // Finds the SubjectImportSystemColumn corresponding to the given columnToTest, and returns
        // the number of times it occurs in the provided collection of strings.
        private static int CountSystemVariableInList(
            SubjectImportSystemColumn columnToTest,
            IEnumerable<string> list)
        {
            // Matching uses the column's own IsNameEqual, so the count includes every alias or
            // casing that column accepts, not just exact strings.
            var count = 0;
            foreach (var columnName in list)
            {
                if (columnToTest.IsNameEqual(columnName)) count++;
            }

            return count;
        }

        public const string SubjectSheetName = "Subject";
        public const string SubjectMedicationSheetName = "SubjectMedication";

        /// <summary>
        /// Static aliases for the recognised system columns, so the checks below can refer to them
        /// by short names.
        /// </summary>
        private static readonly SubjectImportSystemColumn AdministrationRoute =
            SubjectImportSystemColumn.AdministrationRoute;

        private static readonly SubjectImportSystemColumn BeginDate = SubjectImportSystemColumn.BeginDate;
        private static readonly SubjectImportSystemColumn EndDate = SubjectImportSystemColumn.EndDate;
        private static readonly SubjectImportSystemColumn Indication = SubjectImportSystemColumn.Indication;
        private static readonly SubjectImportSystemColumn MedicationDose = SubjectImportSystemColumn.MedicationDose;

        private static readonly SubjectImportSystemColumn SubjectMedicationNote =
            SubjectImportSystemColumn.SubjectMedicationNote;

        private static readonly SubjectImportSystemColumn TimesPerDay = SubjectImportSystemColumn.TimesPerDay;
        private static readonly SubjectImportSystemColumn TradeName = SubjectImportSystemColumn.TradeName;
        private static readonly SubjectImportSystemColumn EncounterDate = SubjectImportSystemColumn.EncounterDate;

        private static readonly SubjectImportSystemColumn EncounterSequence =
            SubjectImportSystemColumn.EncounterSequence;

        private static readonly SubjectImportSystemColumn Email = SubjectImportSystemColumn.Email;
        private static readonly SubjectImportSystemColumn EnrollmentDate = SubjectImportSystemColumn.EnrollmentDate;
        private static readonly SubjectImportSystemColumn FirstName = SubjectImportSystemColumn.FirstName;
        private static readonly SubjectImportSystemColumn IsUserActive = SubjectImportSystemColumn.IsUserActive;
        private static readonly SubjectImportSystemColumn LastName = SubjectImportSystemColumn.LastName;
        private static readonly SubjectImportSystemColumn MiddleInitial = SubjectImportSystemColumn.MiddleInitial;
        private static readonly SubjectImportSystemColumn Password = SubjectImportSystemColumn.Password;
        private static readonly SubjectImportSystemColumn ProjectSpecificId = SubjectImportSystemColumn.ProjectSpecificId;
        private static readonly SubjectImportSystemColumn ReceiveNotifications = SubjectImportSystemColumn.ReceiveNotifications;
        private static readonly SubjectImportSystemColumn ReferenceId = SubjectImportSystemColumn.ReferenceId;
        private static readonly SubjectImportSystemColumn ScreeningDate = SubjectImportSystemColumn.ScreeningDate;
        private static readonly SubjectImportSystemColumn SiteCode = SubjectImportSystemColumn.SiteCode;
        private static readonly SubjectImportSystemColumn Username = SubjectImportSystemColumn.Username;
        private const int MaxExcelTabLength = 31;

        /// <summary>
        /// Returns null for a column name that is not one of the system columns handled by
        /// GetSystemVariable.
        /// </summary>
        public static Variable GetUnsupportedSystemVariableForTesting(string columnName)
        {
            return GetSystemVariable(columnName);
        }

        /// <summary>
        /// Every sheet other than Subject and SubjectMedication (compared ignoring case) is treated
        /// as an encounter sheet. For example, a sheet named "subjectmedication" is not an
        /// encounter sheet, but "Medications" is.
        /// </summary>
        public static bool IsEncounterSheet(string sheetName)
        {
            return !IsEqualIgnoreCase(sheetName, SubjectSheetName) &&
                   !IsEqualIgnoreCase(sheetName, SubjectMedicationSheetName);
        }

        /// <summary>
        /// An unknown sheet returns the shared empty list rather than null, so callers can loop
        /// over the result without checking it.
        /// </summary>
        public IList<string> GetDataExportNames(string sheetName)
        {
            return _dataExportNamesBySheet.TryGetValue(sheetName, out var names)
                ? names
                : CollectionUtils.EmptyStringList;
        }

        public IntervalDataSet.IntervalRow GetInterval(string sheetName)
        {
            // Returns null when the sheet is not an encounter sheet or did not match any interval.
            _sheetNameToIntervalDictionary.TryGetValue(sheetName, out var interval);
            return interval;
        }

        public int GetIntervalId(string sheetName)
        {
            // int.MinValue marks a sheet with no matched interval. That value is never among a
            // group's interval ids, so ValidateVariablesAreInInterval reports every non-system
            // column on such a sheet.
            return _sheetNameToIntervalDictionary.TryGetValue(sheetName, out var interval) ? interval.IntervalId : int.MinValue;
        }

        public IntervalUsageType GetIntervalUsageType(int intervalId)
        {
            // An interval id that is not in the table yields 0 cast to IntervalUsageType.
            var interval = _intervals.FindByIntervalId(intervalId);
            return (IntervalUsageType)(interval?.IntervalUsageTypeId ?? 0);
        }

        public int GetSiteId(string siteCode)
        {
            return _sitesWithSubjectManagmentDictionary.TryGetValue(siteCode, out var siteId) ? siteId : int.MinValue;
        }

        public Variable GetVariable(string dataExportName)
        {
            return _variablesByDataExportName.TryGetValue(dataExportName, out var variable) ? variable : null;
        }

        public HashSet<int> GetVariableGroupsImported(VariableGroupCategory category)
        {
            var categoryId = (int)category;
            return _variableGroupsByCategoryId.TryGetValue(categoryId, out var variableGroupsSet)
                ? variableGroupsSet
                : new HashSet<int>();
        }

        public bool HasSubjectAdminAccessToSite(string siteName)
        {
            return _sitesWithSubjectAdminDictionary.ContainsKey(siteName);
        }

        public bool IsFixedInterval(int intervalId)
        {
            // An interval id that is not in the table is treated as fixed.
            var interval = _intervals.FindByIntervalId(intervalId);
            return interval == null || interval.IsIntervalFixed;
        }
        // Verifies:
        // 1. No sheet has more than one occurrence of a required column's system name.
        // 2. All required system columns are present.
        // 3. The Subject sheet has the required login-related columns when it has any login field
        //    and subjects can log in.
        // 4. Every remaining sheet has exactly one corresponding interval, i.e.:
        //    a. A sheet name was not matched with 0 intervals  OR
        //    b. Multiple intervals by name with the same sheet name.
        //    c. The variables in the sheet belong to the interval specified by the sheet name.
        // 5. Every column name in a sheet is actually a variable in the project, or a 
        //    supported system variable name
        // 6. Ensure all imported columns are in the correct category.

        public void Validate(ImportActionPlan actionPlan)
        {
            // Structure errors end validation here, so the variable checks below can assume a
            // valid project, correct system columns and matched intervals.
            if (!IsSpreadsheetStructureValid(actionPlan)) return;
            if (_sitesWithSubjectManagmentDictionary.Count == 0)
            {
                actionPlan.AddError(new ValidationMessage("SubjectImport.NoSubjectManagementAccess"));
            }

            // A null value means the column name matched neither a system column nor an active
            // project variable.
            foreach (var pair in _variablesByDataExportName)
            {
                if (pair.Value == null)
                {
                    actionPlan.AddError(new ValidationMessage("SubjectImport.NoVariableForDataExportName", pair.Key));
                }
                else
                {
                    EnsureVariableTypeIsSupported(pair.Value, actionPlan);
                }
            }

            // Every sheet gets the category check, but only encounter sheets are checked against
            // their interval.
            foreach (var sheetNameToColumnNames in _dataExportNamesBySheet)
            {
                var sheetName = sheetNameToColumnNames.Key;
                var columnNames = sheetNameToColumnNames.Value;
                EnsureVariableCategoriesCorrect(sheetName, columnNames, actionPlan);
                if (!IsEncounterSheet(sheetName)) continue;
                ValidateVariablesAreInInterval(sheetName, columnNames, actionPlan);
            }
        }

        private bool IsSpreadsheetStructureValid(ImportActionPlan actionPlan)
        {
            // Starts true and is only ever cleared, so every sheet is checked and all structure
            // errors are collected before the result is returned.
            var isValid = true;
            // This check must come first: _projectValue is null when the roles are null, and the
            // project settings are read further down.
            if (_projectRoles == null)
            {
                actionPlan.AddError(new ValidationMessage("SubjectImport.NoAccessToProject"));
                return false;
            }
            
            // Only intervals that some sheet matched are counted, so an interval that no sheet
            // refers to cannot cause this error.
            if (!ValidateOnlyOneDeterminingScreeningInterval(actionPlan))
            {
                return false;
            }
            
            foreach (var sheetNameToColumnNames in _dataExportNamesBySheet)
            {
                var sheetName = sheetNameToColumnNames.Key;
                var columnNames = sheetNameToColumnNames.Value;
                // ReferenceId is required exactly once on every sheet, whatever kind of sheet it
                // is.
                SetErrorIfSystemNameOccursAnIncorrectNumberOfTimes(ReferenceId, false, columnNames, sheetName, ref isValid,
                    actionPlan);

                if (IsEqualIgnoreCase(sheetName, SubjectSheetName))
                {
                    // When existing subjects may be updated, the columns for creating a subject
                    // become optional, but a duplicated column is still an error.
                    var isOptional = _allowSubjectsToExist;
                    SetErrorIfSystemNameOccursAnIncorrectNumberOfTimes(SiteCode, isOptional, columnNames, sheetName, ref isValid,
                        actionPlan);
                    var project = _projectValue;
                    if (project.UseProjectSpecificId)
                    {
                        SetErrorIfSystemNameOccursAnIncorrectNumberOfTimes(ProjectSpecificId, isOptional, columnNames, sheetName, ref isValid, actionPlan);
                    }
                    else
                    {
                        // If the project does not use project-specific ids, a ProjectSpecificId
                        // column is accepted but produces a warning instead of an error.
                        if (CountSystemVariableInList(ProjectSpecificId, columnNames) != 0)
                        {
                            actionPlan.AddWarning(new ValidationMessage("SubjectImport.IgnoreProjectSpecificIdColumn"));
                        }
                    }

                    // The login checks only run when the sheet has at least one login column. A
                    // Subject sheet with no login columns passes even if subjects can log in.
                    if (HasSubjectLoginField(columnNames))
                    {
                        if (!SubjectsCanLogin)
                        {
                            actionPlan.AddWarning(new ValidationMessage("SubjectImport.IgnoreLoginInformation"));
                        }

                        if (SubjectsCanLogin &&
                            !ValidateLoginFieldsOccurOnceOrNoneIfOptional(columnNames, isOptional, _setEmailAsVerified,
                                sheetName,
                                actionPlan))
                        {
                            isValid = false;
                        }

                        // The Password column only produces a warning when emails are not set as
                        // verified; in that case ValidateLoginFieldsOccurOnceOrNoneIfOptional has
                        // already treated Password as optional.
                        if (SubjectsCanLogin && !_setEmailAsVerified && CountSystemVariableInList(Password, columnNames) > 0)
                        {
                            actionPlan.AddWarning(new ValidationMessage("SubjectImport.IgnorePasswordColumn"));
                        }
                    }

                    if (!_projectValue.AreSubjectsScreened && CountSystemVariableInList(ScreeningDate, columnNames) > 0)
                    {
                        actionPlan.AddError(new ValidationMessage("SubjectImport.ScreeningDateNotAllowed"));
                        isValid = false;
                    }
                }

                else if (IsEqualIgnoreCase(sheetName, SubjectMedicationSheetName))
                {
                    // Medication rows are still checked for structure even when the project hides
                    // medication information; in that case only a warning is added.
                    if (!_projectValue.IsMedicationInfoShown)
                    {
                        actionPlan.AddWarning(new ValidationMessage("SubjectImport.IgnoreSubjectMedications"));
                    }

                    // TradeName, BeginDate, MedicationDose and TimesPerDay are required exactly
                    // once; EndDate, AdministrationRoute, Indication and SubjectMedicationNote may
                    // be missing but must not appear twice.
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
                    // On encounter sheets, both EncounterDate and EncounterSequence are optional,
                    // but each may appear at most once.
                    SetErrorIfSystemNameOccursAnIncorrectNumberOfTimes(EncounterDate, true, columnNames, sheetName, ref isValid,
                        actionPlan);
                    SetErrorIfSystemNameOccursAnIncorrectNumberOfTimes(EncounterSequence, true, columnNames, sheetName, ref isValid,
                        actionPlan);

                    if (!ValidateNameMatchesExactlyOneInterval(sheetName, actionPlan))
                    {
                        isValid = false;
                    }
                }
            }

            return isValid;
        }

        /// <summary>
        /// Builds an in-memory Variable for a system column that is not loaded through
        /// SystemVariableManager. Its ids and names come from the enum entry, it gets no variable
        /// group, and it has a fixed negative group id.
        /// </summary>
        private static Variable CreateUnsupportedSystemVariable(
            SystemVariableEnum variableEnum, VariableType variableType, VariableGroupCategory category,
            int? length)
        {
            var variable = Variable.CreateNew(-1, (VariableGroup)null, new VariableDataSet(), EmptyVariableDataSets.PickListTable,
                EmptyVariableDataSets.MissingValuesTable);
            variable.VariableGroupId = -88888888;
            variable.VariableId = variableEnum.IntValue;
            variable.VariableIdentity = variableEnum.IntValue;
            variable.VariableName = variableEnum.Description;
            variable.DataExportName = variableEnum.DataExportName;
            variable.VariableType = variableType;
            // A null length leaves FieldSize at whatever Variable.CreateNew set; a length of 0 is
            // not null, so it is assigned.
            if (length != null)
            {
                variable.FieldSize = length;
            }

            // The category given here is what EnsureVariableCategoriesCorrect checks later. For
            // example, Preliminary lets the login and medication columns pass on the Subject and
            // SubjectMedication sheets.
            variable.CategoryId = (int)category;
            return variable;
        }

        // Interval names may need to be truncated at MaxExcelTabLength characters because
        // interval names may be longer than 31 characters, but excel sheets names cannot.

        private static bool DoIntervalNamesMatch(string name1, string name2)
        {
            // Each name is cut to at most 31 characters and the two are then compared ignoring
            // case. For example, an interval name of 40 characters whose first 31 equal a
            // 31-character sheet name is a match, and so is any other interval sharing those 31
            // characters.
            name1 = name1.Substring(0, Math.Min(MaxExcelTabLength, name1.Length));
            name2 = name2.Substring(0, Math.Min(MaxExcelTabLength, name2.Length));
            return IsEqualIgnoreCase(name1, name2);
        }

        private static void EnsureVariableTypeIsSupported(IVariable variable, ImportActionPlan actionPlan)
        {
            // Text, Memo, Numeric, Date, Checkbox and every categorical type are accepted; any
            // other type adds one error naming the column and its type.
            if (variable.VariableType == VariableType.Text ||
                variable.VariableType == VariableType.Memo ||
                variable.VariableType == VariableType.Numeric ||
                variable.VariableType == VariableType.Date ||
                variable.VariableType == VariableType.Checkbox ||
                variable.VariableType.IsCategorical()) return;
            actionPlan.AddError(new ValidationMessage("SubjectImport.UnsupportedVariableType",
                variable.DataExportName, variable.VariableType.ToString()));
        }

        private static ProjectRoles GetProjectRoles(int userId, int projectId)
        {
            // Roles come from the user's login result, indexed by project id. If the login result
            // has no project roles at all, null is returned, and IsSpreadsheetStructureValid then
            // reports that the user has no access to the project.
            var loginResult = ServiceLocator<IAuthenticationServices>.Instance.GetLoginResult(userId, true);
            if (loginResult.ProjectRoles == null) return null;
            var projectRoles = loginResult.ProjectRoles[projectId];
            return projectRoles;
        }

        private static Variable GetSystemVariable(string columnName)
        {
            // Checks the recognised system columns in a fixed order and returns the first match.
            // Columns backed by a stored system variable are fetched from SystemVariableManager,
            // the rest are built by CreateUnsupportedSystemVariable, and null tells the caller to
            // look the name up as a project variable.
            if (ReferenceId.IsNameEqual(columnName))
            {
                return SystemVariableManager.GetVariable(SystemVariableEnum.ReferenceId.IntValue);
            }

            if (FirstName.IsNameEqual(columnName))
            {
                return SystemVariableManager.GetVariable(SystemVariableEnum.FirstName.IntValue);
            }

            if (MiddleInitial.IsNameEqual(columnName))
            {
                return SystemVariableManager.GetVariable(SystemVariableEnum.MiddleInitial.IntValue);
            }

            if (LastName.IsNameEqual(columnName))
            {
                return SystemVariableManager.GetVariable(SystemVariableEnum.LastName.IntValue);
            }

            // The SiteCode column maps to the SiteName system variable.
            if (SiteCode.IsNameEqual(columnName))
            {
                return SystemVariableManager.GetVariable(SystemVariableEnum.SiteName.IntValue);
            }

            if (ProjectSpecificId.IsNameEqual(columnName))
            {
                return SystemVariableManager.GetVariable(SystemVariableEnum.ProjectSpecificId.IntValue);
            }

            if (EncounterDate.IsNameEqual(columnName))
            {
                return SystemVariableManager.GetVariable(SystemVariableEnum.EncounterDate.IntValue);
            }

            if (EncounterSequence.IsNameEqual(columnName))
            {
                // EncounterSequence is the only built variable given the Encounter category, so it
                // passes the category check on encounter sheets.
                return CreateUnsupportedSystemVariable(SystemVariableEnum.EncounterSequence,
                    VariableType.Numeric, VariableGroupCategory.Encounter, 0);
            }

            if (EnrollmentDate.IsNameEqual(columnName))
            {
                return SystemVariableManager.GetVariable(SystemVariableEnum.EnrollmentDate.IntValue);
            }

            if (ScreeningDate.IsNameEqual(columnName))
            {
                return SystemVariableManager.GetVariable(SystemVariableEnum.ScreeningDate.IntValue);
            }

            if (Username.IsNameEqual(columnName))
            {
                return CreateUnsupportedSystemVariable(SystemVariableEnum.Username, VariableType.Text,
                    VariableGroupCategory.Preliminary, 55);
            }

            if (Email.IsNameEqual(columnName))
            {
                return CreateUnsupportedSystemVariable(SystemVariableEnum.Email, VariableType.Text,
                    VariableGroupCategory.Preliminary, 255);
            }

            if (Password.IsNameEqual(columnName))
            {
                return CreateUnsupportedSystemVariable(SystemVariableEnum.Password, VariableType.Text,
                    VariableGroupCategory.Preliminary, 80);
            }

            if (IsUserActive.IsNameEqual(columnName))
            {
                return CreateUnsupportedSystemVariable(SystemVariableEnum.IsUserActive, VariableType.Text,
                    VariableGroupCategory.Preliminary, 3);
            }

            if (ReceiveNotifications.IsNameEqual(columnName))
            {
                return CreateUnsupportedSystemVariable(SystemVariableEnum.ReceiveNotifications, VariableType.Text,
                    VariableGroupCategory.Preliminary, 3);
            }

            if (TradeName.IsNameEqual(columnName))
            {
                return CreateUnsupportedSystemVariable(SystemVariableEnum.MedicationTradeName, VariableType.Text,
                    VariableGroupCategory.Preliminary, 120);
            }

            if (BeginDate.IsNameEqual(columnName))
            {
                return CreateUnsupportedSystemVariable(SystemVariableEnum.MedicationBeginDate, VariableType.Date,
                    VariableGroupCategory.Preliminary, 0);
            }

            if (EndDate.IsNameEqual(columnName))
            {
                return CreateUnsupportedSystemVariable(SystemVariableEnum.MedicationEndDate, VariableType.Date,
                    VariableGroupCategory.Preliminary, 0);
            }

            if (MedicationDose.IsNameEqual(columnName))
            {
                return CreateUnsupportedSystemVariable(SystemVariableEnum.MedicationDose, VariableType.Numeric,
                    VariableGroupCategory.Preliminary, 0);
            }

            if (TimesPerDay.IsNameEqual(columnName))
            {
                return CreateUnsupportedSystemVariable(SystemVariableEnum.MedicationTimesPerDay, VariableType.Numeric,
                    VariableGroupCategory.Preliminary, 0);
            }

            if (AdministrationRoute.IsNameEqual(columnName))
            {
                return CreateUnsupportedSystemVariable(SystemVariableEnum.MedicationAdministrationRoute,
                    VariableType.Text,
                    VariableGroupCategory.Preliminary, 80);
            }

            if (Indication.IsNameEqual(columnName))
            {
                return CreateUnsupportedSystemVariable(SystemVariableEnum.MedicationIndication, VariableType.Text,
                    VariableGroupCategory.Preliminary, 250);
            }

            if (SubjectMedicationNote.IsNameEqual(columnName))
            {
                return CreateUnsupportedSystemVariable(SystemVariableEnum.SubjectMedicationNote, VariableType.Text,
                    VariableGroupCategory.Preliminary, 500);
            }

            return null;
        }

        // A login field is one of: Username, Email, Password, IsUserActive, or ReceiveNotifications.
        private static bool HasSubjectLoginField(IEnumerable<string> columnNameList)
        {
            // Returns true as soon as any column matches Username, Email, Password, IsUserActive
            // or ReceiveNotifications, and false for an empty list.
            foreach (var columnName in columnNameList)
            {
                if (!Username.IsNameEqual(columnName) &&
                    !Email.IsNameEqual(columnName) &&
                    !Password.IsNameEqual(columnName) &&
                    !IsUserActive.IsNameEqual(columnName) &&
                    !ReceiveNotifications.IsNameEqual(columnName))
                    continue;

                return true;
            }

            return false;
        }

        // Adds an error if:
        // 1. A non-optional column is not in columnNameList
        // 2. A column occurs more than once.
        private static void SetErrorIfSystemNameOccursAnIncorrectNumberOfTimes(
            SubjectImportSystemColumn column,
            bool isOptional,
            IEnumerable<string> columnNameList,
            string sheetName,
            ref bool isValidRef,
            ImportActionPlan actionPlan)
        {
            // Exactly one occurrence always passes. Zero passes only when the column is optional.
            // Two or more is a duplicate error even for an optional column.
            var okay = true;
            var numOccurrences = CountSystemVariableInList(column, columnNameList);

            if (numOccurrences == 0 && !isOptional)
            {
                okay = false;
                actionPlan.AddError(new ValidationMessage("SubjectImport.RequiredColumnMissing", sheetName,
                    column.FullName));
            }
            else if (numOccurrences > 1)
            {
                okay = false;
                actionPlan.AddError(new ValidationMessage("SubjectImport.DuplicateColumn", sheetName, column.FullName));
            }

            // Only ever clears the caller's flag, never sets it back to true, so several calls can
            // share one flag and any failure stays recorded.
            if (!okay)
            {
                isValidRef = false;
            }
        }

        // Login fields, if the project supports logins (subjects can login or receive email notifications), we require,
        // in the Subject sheet, these columns (exact casing not enforced at validation):
        // Username, IsUserActive, ReceiveNotifications, and Email and Password when emails are set as verified
        private static bool ValidateLoginFieldsOccurOnceOrNoneIfOptional(
            IEnumerable<string> columnNameList,
            bool areSubjectColumnsOptional,
            bool setEmailAsVerified, 
            string sheetName,
            ImportActionPlan actionPlan)
        {
            // Username, IsUserActive and ReceiveNotifications are required unless subject columns
            // are optional. Password and Email are also optional whenever emails are not set as
            // verified. For example, with subject columns not optional and emails verified, all
            // five columns are required.
            var validate = true;
            SetErrorIfSystemNameOccursAnIncorrectNumberOfTimes(Username, areSubjectColumnsOptional, columnNameList,
                sheetName, ref validate, actionPlan);
            SetErrorIfSystemNameOccursAnIncorrectNumberOfTimes(IsUserActive, areSubjectColumnsOptional, columnNameList,
                sheetName, ref validate, actionPlan);
            SetErrorIfSystemNameOccursAnIncorrectNumberOfTimes(ReceiveNotifications, areSubjectColumnsOptional,
                columnNameList,
                sheetName, ref validate, actionPlan);
            SetErrorIfSystemNameOccursAnIncorrectNumberOfTimes(Password, areSubjectColumnsOptional || !setEmailAsVerified,
                columnNameList,
                sheetName, ref validate, actionPlan);
            SetErrorIfSystemNameOccursAnIncorrectNumberOfTimes(Email, areSubjectColumnsOptional || !setEmailAsVerified, columnNameList,
                sheetName, ref validate, actionPlan);
            return validate;
        }

        private void EnsureVariableCategoriesCorrect(string sheetName, IEnumerable<string> columnNames,
            ImportActionPlan actionPlan)
        {
            // The Subject and SubjectMedication sheets both take the subject branch, so medication
            // columns must also be in the Preliminary or PostSubmission category; the error
            // message names the Subject sheet as the expected place.
            var isSubjectSheet = !IsEncounterSheet(sheetName);
            foreach (var columnName in columnNames)
            {
                _variablesByDataExportName.TryGetValue(columnName, out var variable);
                // Unknown columns are skipped because Validate already reported them. ReferenceId
                // is required on every sheet, so it is exempt from the per-sheet category rule.
                if (variable == null || variable.VariableId == SystemVariableEnum.ReferenceId.IntValue) continue;

                if (isSubjectSheet)
                {
                    if (variable.CategoryId != (int)VariableGroupCategory.Preliminary &&
                        variable.CategoryId != (int)VariableGroupCategory.PostSubmission)
                    {
                        actionPlan.AddError(new ValidationMessage("SubjectImport.VariableWrongCategory",
                            columnName, SubjectSheetName, sheetName));
                    }
                }
                else
                {
                    // On encounter sheets, only Encounter-category variables are accepted.
                    if (variable.CategoryId != (int)VariableGroupCategory.Encounter)
                    {
                        actionPlan.AddError(new ValidationMessage("SubjectImport.VariableWrongCategory",
                            columnName, "Interval", sheetName));
                    }
                }
            }
        }

        private IList<int> GetIntervalIdsForVariableGroup(int variableGroupId)
        {
            // Loads a group's interval ids from IntervalManager the first time the group is asked
            // for, then serves them from the cache on later calls.
            if (!_intervalListForVariableGroup.ContainsKey(variableGroupId))
            {
                var intervalIdList = IntervalManager.SelectIntervalsForVariableGroup(variableGroupId);
                _intervalListForVariableGroup.Add(variableGroupId, intervalIdList);
            }

            return _intervalListForVariableGroup[variableGroupId];
        }

        private void PopulateIntervalBySheetNameDictionary(
            DataSet data, IntervalDataSet.IntervalDataTable intervalTable)
        {
            // Only encounter sheets are matched. A sheet with no matching interval gets no entry,
            // and GetInterval and GetIntervalId then return null and int.MinValue for it.
            foreach (DataTable table in data.Tables)
            {
                var tableName = table.TableName;
                if (!IsEncounterSheet(tableName)) continue;
                foreach (var interval in intervalTable)
                {
                    if (!DoIntervalNamesMatch(tableName, interval.IntervalName)) continue;

                    _sheetNameToIntervalDictionary[tableName] = interval;
                }
            }
        }

        private void PopulateSiteNameDictionaries(ProjectRoles projectRoles)
        {
            if (projectRoles != null)
            {
                var ds = projectRoles.UserRoleProjectSiteDataSet;
                // One row can add to at most one dictionary, according to its system role.
                // Dictionary.Add throws if the same site code comes up twice for the same role.
                foreach (var row in ds.UserRoleProjectSite)
                {
                    var systemRole = SystemRole.GetSystemRole((UserRole)row.RoleId);
                    if (systemRole == SystemRole.SubjectManagement)
                    {
                        _sitesWithSubjectManagmentDictionary.Add(row.SiteCode, row.SiteId);
                    }

                    if (systemRole == SystemRole.SubjectAdministration)
                    {
                        _sitesWithSubjectAdminDictionary.Add(row.SiteCode, row.SiteId);
                    }
                }
            }
        }

        // The same column name might be used at multiple sheets, so check the
        // _variablesByDataExportName dictionary first before adding again.
        private void PopulateVariableBasedDictionaries(int userId, int customerId, int projectId)
        {
            foreach (DataTable table in _data.Tables)
            {
                var columnList = new List<string>();
                foreach (DataColumn dataColumn in table.Columns)
                {
                    // Names are trimmed before use, so a header such as " FirstName " is looked up
                    // and stored as "FirstName".
                    var columnName = dataColumn.ColumnName.Trim();
                    columnList.Add(columnName);
                    if (_variablesByDataExportName.ContainsKey(columnName)) continue;

                    // A system column name takes precedence; only names that are not system
                    // columns are looked up as current project variables.
                    var variable = GetSystemVariable(columnName) ?? VariableManager.SelectCurrentVariableByDataExportName(userId, customerId,
                        projectId,
                        columnName, true, true, true);
                    // An inactive variable is treated the same as an unknown column, so Validate
                    // reports it as having no variable.
                    if (variable != null && !variable.IsActive)
                    {
                        variable = null;
                    }

                    _variablesByDataExportName.Add(columnName, variable);
                    // System variables and unknown columns are kept out of the category grouping,
                    // so GetVariableGroupsImported reports only project variable groups.
                    if (variable != null && !variable.IsSystemVariable)
                    {
                        AddToVariableGroupByCategory(_variableGroupsByCategoryId, variable);
                    }
                }

                // The sheet's column list includes every column, even those already mapped while
                // reading an earlier sheet, so per-sheet counts of duplicate columns stay correct.
                _dataExportNamesBySheet.Add(table.TableName, columnList);
            }
        }

        private bool ValidateNameMatchesExactlyOneInterval(string sheetName, ImportActionPlan actionPlan)
        {
            var name = sheetName;
            var count = 0;
            // Counts every interval whose name, cut to 31 characters, equals the sheet name. Zero
            // matches and more than one match are each reported with their own error.
            foreach (var interval in _intervals)
            {
                if (!DoIntervalNamesMatch(name, interval.IntervalName)) continue;

                count++;
            }

            if (count == 0)
            {
                actionPlan.AddError(new ValidationMessage("SubjectImport.IntervalNotFound", name));
                return false;
            }

            if (count > 1)
            {
                actionPlan.AddError(new ValidationMessage("SubjectImport.MultipleIntervalMatch",
                    count.ToString(System.Globalization.CultureInfo.InvariantCulture),
                    name));
                return false;
            }

            return true;
        }

        private bool ValidateOnlyOneDeterminingScreeningInterval(ImportActionPlan actionPlan)
        {
            var count = 0;
            // Fails when more than one matched sheet entry refers to an interval that determines
            // screening status.
            foreach (var interval in _sheetNameToIntervalDictionary.Values)
            {
                if (interval.DeterminesScreeningStatus)
                {
                    count++;
                }
            }

            if (count > 1)
            {
                actionPlan.AddError(new ValidationMessage("SubjectImport.DeterminingScreeningIntervals"));
                return false;
            }

            return true;
        }

        private void ValidateVariablesAreInInterval(string sheetName, IList<string> columnNames,ImportActionPlan actionPlan)
        {
            foreach (var dataExportName in columnNames)
            {
                _variablesByDataExportName.TryGetValue(dataExportName, out var variable);
                // Unknown columns and system variables are skipped; only project variables have a
                // variable group whose intervals can be checked.
                if (variable == null || variable.IsSystemVariable) continue;
                var variableGroupId = variable.VariableGroupId;
                var allowedIntervalsForGroup = GetIntervalIdsForVariableGroup(variableGroupId);
                var intervalId = GetIntervalId(sheetName);
                // The sheet's interval must be among the intervals allowed for the variable's
                // group. A sheet with no matched interval gives int.MinValue, so each of its
                // project variables is reported here.
                if (!allowedIntervalsForGroup.Contains(intervalId))
                {
                    actionPlan.AddError(new ValidationMessage("SubjectImport.VariableNotAtInterval", dataExportName,
                        sheetName));
                }
            }
        }
    }
}
