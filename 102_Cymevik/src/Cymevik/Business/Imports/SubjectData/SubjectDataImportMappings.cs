/*
 * Builds and checks the lookup tables for importing subject data from a spreadsheet whose sheets
 * arrive as the tables of a DataSet. The main constructor loads the project's intervals, the
 * user's roles in the project and the project settings, then records each sheet's column names,
 * resolves each name to a built-in or project variable, and maps each encounter sheet to an
 * interval by name. Validate checks the spreadsheet structure first and stops if it fails; only
 * then does it check site access, variable resolution, variable types, categories and interval
 * membership, writing errors and warnings into the ImportActionPlan. The getters expose these
 * tables to the rest of the import and return int.MinValue, null or an empty collection for names
 * they do not hold. Interval lists per variable group are fetched on first use and cached in the
 * same instance.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.Security;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Security;
using CymeVik.Common.Core.Utils;
using CymeVik.Core.Caches;
using CymeVik.Core.Value;
using CymeVik.Data.Xsd;
using CymeVik.Common.Core.Validation;
using IntervalRow = CymeVik.Data.Xsd.IntervalDataSet.IntervalRow;
using IntervalDataTable = CymeVik.Data.Xsd.IntervalDataSet.IntervalDataTable;
using ProjectValue = CymeVik.Core.Value.ProjectValue;
using UserRole = CymeVik.Common.Core.Enums.UserRole;

namespace CymeVik.Business.Imports.SubjectData
{
    using DataSet = System.Data.DataSet;
    /// <summary>
    /// Apart from the interval-per-group cache, which GetIntervalIdsForVariableGroup fills on
    /// demand, every table is filled in a constructor and only read afterwards.
    /// </summary>
    public sealed class SubjectDataImportMappings
    {
        public const string SubjectSheetName = "Subject";
        public const string SubjectMedicationSheetName = "SubjectMedication";
        /// <summary>
        /// Excel limits a sheet name to 31 characters, so an interval name longer than that can
        /// only be matched by comparing truncated names.
        /// </summary>
        private const int MaxExcelTabLength = 31;

        /// <summary>
        /// Holds one list per sheet, with the trimmed column names in column order. Repeated names
        /// are kept in the list, which is how duplicate columns are counted later. Keys compare
        /// case-insensitively, so a sheet called "subject" counts as the Subject sheet.
        /// </summary>
        private readonly IDictionary<string, IList<string>> _dataExportNamesBySheet = new Dictionary<string, IList<string>>(StringComparer.CurrentCultureIgnoreCase);
        /// <summary>
        /// Only encounter sheets get an entry. If several intervals match one sheet name, the last
        /// one seen is kept, and the multiple match is reported separately by
        /// ValidateNameMatchesExactlyOneInterval.
        /// </summary>
        private readonly IDictionary<string, IntervalRow> _sheetNameToIntervalDictionary = new Dictionary<string, IntervalRow>(StringComparer.CurrentCultureIgnoreCase);
        /// <summary>
        /// Filled lazily, one database lookup per variable group, by
        /// GetIntervalIdsForVariableGroup.
        /// </summary>
        private readonly IDictionary<int, IList<int>> _intervalListForVariableGroup = new Dictionary<int, IList<int>>();
        /// <summary>
        /// Maps site code to site id for each site where the user holds the SubjectManagement role.
        /// An empty table makes Validate report that the user has no subject management access.
        /// </summary>
        private readonly IDictionary<string, int> _sitesWithSubjectManagmentDictionary = new Dictionary<string, int>(StringComparer.CurrentCultureIgnoreCase);
        private readonly IDictionary<string, int> _sitesWithSubjectAdminDictionary = new Dictionary<string, int>(StringComparer.CurrentCultureIgnoreCase);
        /// <summary>
        /// Each distinct column name across all sheets appears once. A name that matched no
        /// variable is stored with a null value so that Validate can report it and the lookup is
        /// not repeated.
        /// </summary>
        private readonly IDictionary<string, Variable> _variablesByDataExportName = new Dictionary<string, Variable>(StringComparer.CurrentCultureIgnoreCase);
        /// <summary>
        /// Maps a category id to the set of variable group ids seen among the imported non-built-in
        /// variables of that category.
        /// </summary>
        private readonly IDictionary<int, HashSet<int>> _variableGroupsByCategoryId = new Dictionary<int, HashSet<int>>();

        private readonly DataSet _data;
        private readonly bool _allowSubjectsToExist;
        private readonly IntervalDataTable _intervals;
        private readonly ProjectRoles _projectRoles;
        private readonly ProjectValue _projectValue;

        /// <summary>
        /// Short aliases for the recognised system columns, so that the checks and lookups below
        /// read compactly.
        /// </summary>
        private static readonly SubjectImportSystemColumn ReferenceId = SubjectImportSystemColumn.ReferenceId;
        private static readonly SubjectImportSystemColumn FirstName = SubjectImportSystemColumn.FirstName;
        private static readonly SubjectImportSystemColumn MiddleInitial = SubjectImportSystemColumn.MiddleInitial;
        private static readonly SubjectImportSystemColumn LastName = SubjectImportSystemColumn.LastName;
        private static readonly SubjectImportSystemColumn SiteCode = SubjectImportSystemColumn.SiteCode;
        private static readonly SubjectImportSystemColumn UserName = SubjectImportSystemColumn.UserName;
        private static readonly SubjectImportSystemColumn Password = SubjectImportSystemColumn.Password;
        private static readonly SubjectImportSystemColumn Email = SubjectImportSystemColumn.Email;
        private static readonly SubjectImportSystemColumn IsUserActive = SubjectImportSystemColumn.IsUserActive;
        private static readonly SubjectImportSystemColumn ReceiveNotifications = SubjectImportSystemColumn.ReceiveNotifications;
        private static readonly SubjectImportSystemColumn ProjectSpecificId = SubjectImportSystemColumn.ProjectSpecificId;
        private static readonly SubjectImportSystemColumn EncounterDate = SubjectImportSystemColumn.EncounterDate;

        private static readonly SubjectImportSystemColumn TradeName = SubjectImportSystemColumn.TradeName;
        private static readonly SubjectImportSystemColumn BeginDate = SubjectImportSystemColumn.BeginDate;
        private static readonly SubjectImportSystemColumn EndDate = SubjectImportSystemColumn.EndDate;
        private static readonly SubjectImportSystemColumn MedicationDose = SubjectImportSystemColumn.MedicationDose;
        private static readonly SubjectImportSystemColumn TimesPerDay = SubjectImportSystemColumn.TimesPerDay;
        private static readonly SubjectImportSystemColumn AdministrationRoute = SubjectImportSystemColumn.AdministrationRoute;
        private static readonly SubjectImportSystemColumn SubjectMedicationNote = SubjectImportSystemColumn.SubjectMedicationNote;

        /// <summary>
        /// Order matters here: _data must be assigned before PopulateVariableBasedDictionaries
        /// runs, because that method reads the field rather than the parameter.
        /// </summary>
        public SubjectDataImportMappings(int userId, int customerId, int projectId, bool allowSubjectsToExist, DataSet data)
        {
            IntervalDataTable intervalDataSet = IntervalManager.SelectProjectData(projectId);
            ProjectRoles projectRoles = GetProjectValue(userId, customerId, projectId);
            _allowSubjectsToExist = allowSubjectsToExist;
            _projectRoles = projectRoles;
            // The project settings are loaded only when the user has roles in the project. When
            // they are not loaded, IsSpreadsheetStructureValid stops on the null roles before it
            // reads any setting.
            _projectValue = projectRoles == null ? null : ProjectValueCache.GetValue(projectId);
            _intervals = intervalDataSet;
            _data = data;
            PopulateIntervalBySheetNameDictionary(data, intervalDataSet);
            PopulateSiteNameDictionaries(projectRoles);
            PopulateVariableBasedDictionaries(userId, customerId, projectId);
        }

        /// <summary>
        /// Takes every table ready-made instead of querying services.
        /// GetIntervalIdsForVariableGroup may still add entries to the intervalListForVariableGroup
        /// passed in, so the caller's dictionary can change.
        /// </summary>
        public SubjectDataImportMappings(
            ProjectRoles projectRoles,
            ProjectValue projectValue,
            bool allowSubjectsToExist,
            IntervalDataTable intervalDataSet,
            DataSet data,
            IDictionary<string, IList<string>> dataExportNamesBySheet,
            IDictionary<string, int> siteDictionary,
            IDictionary<string, Variable> variablesByDataExportName,
            IDictionary<int, HashSet<int>> variableGroupsByCategoryId,
            IDictionary<int, IList<int>> intervalListForVariableGroup,
            IDictionary<string, IntervalRow> sheetNameToIntervalDictionary)
        {
            _projectRoles = projectRoles;
            _projectValue = projectValue;
            _allowSubjectsToExist = allowSubjectsToExist;
            _intervals = intervalDataSet;
            _data = data;
            _dataExportNamesBySheet = dataExportNamesBySheet;
            // Both site tables refer to the same dictionary, so for an instance built this way
            // HasSubjectAdminAccessToSite gives the same answer as a GetSiteId lookup succeeding.
            _sitesWithSubjectManagmentDictionary = siteDictionary;
            _sitesWithSubjectAdminDictionary = siteDictionary;
            _variablesByDataExportName = variablesByDataExportName;
            _variableGroupsByCategoryId = variableGroupsByCategoryId;
            _intervalListForVariableGroup = intervalListForVariableGroup;
            _sheetNameToIntervalDictionary = sheetNameToIntervalDictionary;
        }

        /// <summary>
        /// True when a sheet named "Subject" was present in any letter case;
        /// HaveSubjectMedicationSheet works the same way for the medication sheet.
        /// </summary>
        public bool HaveSubjectSheet { get { return _dataExportNamesBySheet.ContainsKey(SubjectSheetName); } }
        public bool HaveSubjectMedicationSheet { get { return _dataExportNamesBySheet.ContainsKey(SubjectMedicationSheetName); } }
        public ProjectRoles ProjectRoles { get { return _projectRoles; } }
        public ProjectValue ProjectValue { get { return _projectValue; } }
        public IntervalDataTable Intervals { get { return _intervals; } }
        public IDictionary<int, IList<int>> IntervalListForVariableGroup { get { return _intervalListForVariableGroup; } }
        public IDictionary<string, int> SitesWithSubjectManagmentDictionary { get { return _sitesWithSubjectManagmentDictionary; } }
        public IDictionary<string, IntervalRow> SheetNameToIntervalDictionary { get { return _sheetNameToIntervalDictionary; } }
        public IDictionary<string, Variable> VariablesByDataExportName { get { return _variablesByDataExportName; } }

        /// <summary>
        /// Returns the same variable that column resolution would produce for a built-in column
        /// name, or null when the name is not one of them.
        /// </summary>
        public static Variable GetUnsupportedSystemVariableForTesting(string columnName)
        {
            return GetSystemVariable(columnName);
        }

        public IntervalRow GetInterval(string sheetName)
        {
            IntervalRow row;
            // On a miss TryGetValue leaves row null, so the method returns null for a sheet that
            // is not an encounter sheet or that matched no interval.
            _sheetNameToIntervalDictionary.TryGetValue(sheetName, out row);
            return row;
        }

        public int GetIntervalId(string sheetName)
        {
            IntervalRow row;
            // int.MinValue is the result for an unmapped sheet. It never equals a real interval id
            // here, so ValidateVariablesAreInInterval reports every variable on such a sheet.
            return _sheetNameToIntervalDictionary.TryGetValue(sheetName, out row) ? row.IntervalId : int.MinValue;
        }        
        
        public bool IsFixedInterval(int intervalId)
        {
            // Searches the whole project interval table, not just the intervals mapped to sheets.
            IntervalRow row = _intervals.FindByIntervalId(intervalId);
            // By default we want to treat the interval as fixed.
            return row == null || row.IsIntervalFixed;
        }

        public IntervalUsageType GetIntervalUsageType(int intervalId)
        {
            IntervalRow row = _intervals.FindByIntervalId(intervalId);
            // When the interval exists, its stored usage type id is cast straight to the enum; an
            // unknown interval id gives NA.
            return row == null ? IntervalUsageType.NA : (IntervalUsageType) row.IntervalUsageTypeId;
        }

        public IList<string> GetDataExportNames(string sheetName)
        {
            IList<string> values;
            // An unknown sheet gives an empty list instead of null, so callers can loop over the
            // result without a null check.
            return _dataExportNamesBySheet.TryGetValue(sheetName, out values) ? values : CollectionUtils.EmptyStringList;
        }

        public int GetSiteId(string siteCode)
        {
            int siteId;
            // Looks the code up among SubjectManagement sites only, so a site where the user holds
            // just the administration role also gives int.MinValue.
            return !_sitesWithSubjectManagmentDictionary.TryGetValue(siteCode, out siteId) ? int.MinValue : siteId;
        }

        public bool HasSubjectAdminAccessToSite(string siteName)
        {
            // The lookup is made against role site codes, the same keys GetSiteId uses.
            return _sitesWithSubjectAdminDictionary.ContainsKey(siteName);
        }

        public Variable GetVariable(string dataExportName)
        {
            Variable v;
            return _variablesByDataExportName.TryGetValue(dataExportName, out v) ? v : null;
        }        

        public HashSet<int> GetVariableGroupsImported(VariableGroupCategory category)
        {
            int key = (int)category;
            HashSet<int> set;
            // On a miss a new empty set is returned each time and is not stored, so adding to it
            // changes nothing in this object.
            return _variableGroupsByCategoryId.TryGetValue(key, out set) ? set : new HashSet<int>();
        }

        public static bool IsEncounterSheet(string sheetName)
        {
            // Every sheet other than Subject and SubjectMedication counts as an encounter sheet,
            // whatever its name; the name check happens later against the intervals.
            return !StringUtils.IsEqualIgnoreCase(sheetName, SubjectSheetName) &&
                !StringUtils.IsEqualIgnoreCase(sheetName, SubjectMedicationSheetName);
        }

        public void Validate(ImportActionPlan actionPlan)
        {
            // Column-level checks are skipped when the structure is invalid. This keeps the plan
            // from filling with follow-on errors and avoids reading project settings when there is
            // no access.
            if (!IsSpreadsheetStructureValid(actionPlan))
            {
                return;
            }

            if (_sitesWithSubjectManagmentDictionary.Count == 0)
            {
                actionPlan.AddError(new ValidationMessage("SubjectImport.NoSubjectManagementAccess", null));
            }

            // Runs once per distinct column name across all sheets, so a column name missing from
            // two sheets gives a single error.
            foreach (KeyValuePair<String, Variable> pair in _variablesByDataExportName)
            {
                if (pair.Value == null)
                {
                    actionPlan.AddError(new ValidationMessage("SubjectImport.NoVariableForDataExportName", pair.Key));
                    continue;
                }

                EnsureVariableTypeIsSupported(pair.Value, actionPlan);
            }

            // Category checks run on every sheet. The interval membership check runs only on
            // encounter sheets, because only those are mapped to an interval.
            foreach (var pair in _dataExportNamesBySheet)
            {
                string sheetName = pair.Key;
                IList<string> list = pair.Value;

                EnsureVariableCategoriesCorrect(sheetName, list, actionPlan);

                if (IsEncounterSheet(sheetName))
                {
                    ValidateVariablesAreInInterval(sheetName, list, actionPlan);
                }
            }
        }

        private bool IsSpreadsheetStructureValid(ImportActionPlan actionPlan)
        {
            // Starts true and is only ever cleared by the helper calls below, so one failing check
            // on any sheet makes the whole result false while every sheet is still checked and
            // every error still recorded.
            bool valid = true;

            // Must come before any use of _projectValue, which the constructor leaves null when
            // the user has no roles in the project.
            if (_projectRoles == null)
            {
                actionPlan.AddError(new ValidationMessage("SubjectImport.NoAccessToProject", null));
                return false;
            }

            // A failure here returns at once, before any sheet's columns are checked.
            if (!ValidateOnlyOneDeterminingScreeningInterval(actionPlan))
            {
                return false;
            }

            foreach (var pair in _dataExportNamesBySheet)
            {
                string sheetName = pair.Key;
                IList<string> columnList = pair.Value;

                // The spreadsheet must always have a reference ID column
                SetErrorIfSystemNameOccursAnIncorrectNumberOfTimes(ReferenceId, false, columnList, sheetName, ref valid, actionPlan);

                if (StringUtils.IsEqualIgnoreCase(sheetName, SubjectSheetName))
                {
                    // When subjects may already exist, the site, project-specific id and login
                    // columns become optional, so they may be missing but are still rejected when
                    // repeated.
                    bool allowBlanks = _allowSubjectsToExist;
                    SetErrorIfSystemNameOccursAnIncorrectNumberOfTimes(SiteCode, allowBlanks, columnList, sheetName, ref valid, actionPlan);
                    
                    // You can only register a subject based on project specific Id if the project settings says so.
                    if (_projectValue.UseProjectSpecificId)
                    {
                        // You have to have the project specific column so we can match the subject
                        SetErrorIfSystemNameOccursAnIncorrectNumberOfTimes(ProjectSpecificId, allowBlanks, columnList, sheetName, ref valid, actionPlan);
                    }
                    else if (CountSystemVariableInList(ProjectSpecificId, columnList) > 0)
                    {
                        // If they give us the column it's not an error, but we want them to know that we'll ignore it.
                        actionPlan.AddWarning(new ValidationMessage("SubjectImport.IgnoreProjectSpecificIdColumn", null));
                    }

                    // The login columns are checked only when at least one of them is present. For
                    // example, a Subject sheet with only a UserName column and allowBlanks false
                    // gets missing-column errors for Password, IsUserActive and
                    // ReceiveNotifications, but none for Email.
                    if (HasSubjectLoginField(columnList))
                    {
                        if (!_projectValue.AllowSubjectsToLogin)
                        {
                            actionPlan.AddWarning(new ValidationMessage("SubjectImport.IgnoreLoginInformation", null));
                        }

                        // The warning about ignored login details does not stop this check: the
                        // columns must still be well formed even when subject login is turned off.
                        if (!ValidateLoginFieldsOccurOnceOrNoneIfOptional(columnList, allowBlanks, sheetName, actionPlan))
                        {
                            valid = false;
                        }
                    }
                }
                else if (StringUtils.IsEqualIgnoreCase(sheetName, SubjectMedicationSheetName))
                {
                    // Hidden medication information only produces a warning; the sheet's columns
                    // are still checked below and can still fail.
                    if (!_projectValue.IsMedicationInfoShown)
                    {
                        actionPlan.AddWarning(new ValidationMessage("SubjectImport.IgnoreSubjectMedications", null));
                    }

                    SetErrorIfSystemNameOccursAnIncorrectNumberOfTimes(TradeName, false, columnList, sheetName, ref valid, actionPlan);
                    SetErrorIfSystemNameOccursAnIncorrectNumberOfTimes(BeginDate, false, columnList, sheetName, ref valid, actionPlan);
                    // EndDate, AdministrationRoute and SubjectMedicationNote are optional; a
                    // repeat of any of them is still an error.
                    SetErrorIfSystemNameOccursAnIncorrectNumberOfTimes(EndDate, true, columnList, sheetName, ref valid, actionPlan);
                    SetErrorIfSystemNameOccursAnIncorrectNumberOfTimes(MedicationDose, false, columnList, sheetName, ref valid, actionPlan);
                    SetErrorIfSystemNameOccursAnIncorrectNumberOfTimes(TimesPerDay, false, columnList, sheetName, ref valid, actionPlan);
                    SetErrorIfSystemNameOccursAnIncorrectNumberOfTimes(AdministrationRoute, true, columnList, sheetName, ref valid, actionPlan);
                    SetErrorIfSystemNameOccursAnIncorrectNumberOfTimes(SubjectMedicationNote, true, columnList, sheetName, ref valid, actionPlan);
                }
                else
                {
                    // Every encounter sheet needs exactly one encounter date column and a name
                    // that matches exactly one project interval.
                    SetErrorIfSystemNameOccursAnIncorrectNumberOfTimes(EncounterDate, false, columnList, sheetName, ref valid, actionPlan);

                    if (!ValidateNameMatchesExactlyOneInterval(sheetName, actionPlan))
                    {
                        valid = false;
                    }
                }
            }

            return valid;
        }

        private static void SetErrorIfSystemNameOccursAnIncorrectNumberOfTimes(
            SubjectImportSystemColumn column, 
            bool isOptional, 
            IEnumerable<string> columnNameList, 
            string sheetName, 
            ref bool isValidRef,
            ImportActionPlan actionPlan)
        {
            // Two outcomes set isValid false. A count of 0 fails only when the column is required.
            // A count above 1 always fails, even for an optional column. For example, two
            // ReferenceId columns give DuplicateColumn, and no EndDate column on the medication
            // sheet gives no error.
            bool isValid = true;

            int columnCount = CountSystemVariableInList(column, columnNameList);

            if ((columnCount == 0) && !isOptional)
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
                // Only ever sets the caller's flag to false and never back to true, so several
                // calls can share one flag.
                isValidRef = false;
            }
        }

        private static bool HasSubjectLoginField(IEnumerable<string> columnNameList)
        {
            // Stops at the first login column found; any single one of the five is enough.
            foreach (string columnName in columnNameList)
            {
                if (UserName.IsNameEqual(columnName) ||
                    Email.IsNameEqual(columnName) ||
                    Password.IsNameEqual(columnName) ||
                    IsUserActive.IsNameEqual(columnName) ||
                    ReceiveNotifications.IsNameEqual(columnName))
                {
                    return true;
                }
            }

            return false;
        }

        private static bool ValidateLoginFieldsOccurOnceOrNoneIfOptional(
            IEnumerable<string> columnNameList,
            bool areSubjectColumnsOptional,
            string sheetName,
            ImportActionPlan actionPlan)
        {
            bool isValid = true;
            // The optional flag passed in applies to these four columns only.
            SetErrorIfSystemNameOccursAnIncorrectNumberOfTimes(UserName, areSubjectColumnsOptional, columnNameList, sheetName, ref isValid, actionPlan);
            SetErrorIfSystemNameOccursAnIncorrectNumberOfTimes(Password, areSubjectColumnsOptional, columnNameList, sheetName, ref isValid, actionPlan);
            SetErrorIfSystemNameOccursAnIncorrectNumberOfTimes(IsUserActive, areSubjectColumnsOptional, columnNameList, sheetName, ref isValid, actionPlan);
            SetErrorIfSystemNameOccursAnIncorrectNumberOfTimes(ReceiveNotifications, areSubjectColumnsOptional, columnNameList, sheetName, ref isValid, actionPlan);

            // Email is always optional here, so it is never reported as missing, only as repeated.
            SetErrorIfSystemNameOccursAnIncorrectNumberOfTimes(Email, true, columnNameList, sheetName, ref isValid, actionPlan);

            return isValid;
        }

        private void ValidateVariablesAreInInterval(string sheetName, IList<string> columnNames, ImportActionPlan actionPlan)
        {
            foreach (string columnName in columnNames)
            {
                Variable v;
                // Names that matched no variable are left out here because Validate already
                // reports them. Built-in columns are left out because they have no project
                // interval.
                _variablesByDataExportName.TryGetValue(columnName, out v);

                if (v == null || v.IsSystemVariable)
                {
                    continue;
                }

                int variableGroupId = v.VariableGroupId;
                IList<int> intervalIds = GetIntervalIdsForVariableGroup(variableGroupId);
                // The expected intervals come from the variable's group, and the actual interval
                // comes from the sheet name. For example, a variable whose group is used at
                // intervals {4, 7}, placed on a sheet mapped to interval 9, gives
                // VariableNotAtInterval.
                int actualIntervalId = GetIntervalId(sheetName);
                if (!intervalIds.Contains(actualIntervalId))
                {
                    actionPlan.AddError(new ValidationMessage("SubjectImport.VariableNotAtInterval", columnName, sheetName));
                }
            }
        }

        private IList<int> GetIntervalIdsForVariableGroup(int variableGroupId)
        {
            // Only the first request for a group reaches IntervalManager; later requests for the
            // same group are served from the dictionary.
            if (!_intervalListForVariableGroup.ContainsKey(variableGroupId))
            {
                IList<int> intervalIds = IntervalManager.SelectIntervalsForVariableGroup(variableGroupId);
                _intervalListForVariableGroup.Add(variableGroupId, intervalIds);
            }

            return _intervalListForVariableGroup[variableGroupId];
        }

        private static void EnsureVariableTypeIsSupported(IVariable variable, ImportActionPlan actionPlan)
        {
            var type = variable.VariableType;
            // Accepts text, memo, numeric, date, checkbox and any categorical type. The variables
            // built by CreateUnsupportedSystemVariable use only TEXT, DATE or NUMERIC, so they
            // pass this check.
            if (type == VariableType.TEXT || type == VariableType.MEMO || type == VariableType.NUMERIC || type == VariableType.DATE ||
                type == VariableType.CHECKBOX || type.IsCategorical())
            {
                return;
            }

            actionPlan.AddError(new ValidationMessage("SubjectImport.UnsupportedVariableType", variable.DataExportName, type.ToString()));
        }

        private void EnsureVariableCategoriesCorrect(string sheetName, IEnumerable<string> columnNames, ImportActionPlan actionPlan)
        {
            // The medication sheet is not an encounter sheet, so here it gets the Subject sheet's
            // rule. Medication columns resolve to SubjectInformation variables, so they pass.
            bool isSubjectSheet = !IsEncounterSheet(sheetName);
            foreach (string columnName in columnNames)
            {
                Variable v;
                _variablesByDataExportName.TryGetValue(columnName, out v);

                // ReferenceId is skipped because it is required on every sheet, whatever that
                // sheet's category rule is.
                if (v == null || v.VariableId == SystemVariableEnum.ReferenceId.IntValue)
                {
                    continue;
                }

                if (isSubjectSheet)
                {
                    // We need to be more nuanced when supporting demographic information, but keep it general for now.
                    if (v.CategoryId != (int)VariableCategory.SubjectInformation && v.CategoryId != (int)VariableCategory.EnrollmentQuestions)
                    {
                        // Only subject information and enrollment question variables may sit on
                        // the Subject or medication sheet.
                        actionPlan.AddError(new ValidationMessage("SubjectImport.VariableWrongCategory", columnName, SubjectSheetName, sheetName));
                    }
                }
                else if (v.CategoryId != (int)VariableCategory.Interval)
                {
                    // Encounter sheets accept only variables from the interval category.
                    actionPlan.AddError(new ValidationMessage("SubjectImport.VariableWrongCategory", columnName, "Interval", sheetName));
                }
            }
        }

        private bool ValidateNameMatchesExactlyOneInterval(string sheetName, ImportActionPlan actionPlan)
        {
            string key = sheetName;

            int matches = 0;

            // Counts matches against every project interval, not just the first one. This catches
            // two intervals whose names agree in their first 31 characters but differ after that.
            foreach (IntervalRow intervalRow in _intervals)
            {
                if (DoIntervalNamesMatch(key, intervalRow.IntervalName))
                {
                    matches++;
                }
            }

            if (matches == 0)
            {
                actionPlan.AddError(new ValidationMessage("SubjectImport.IntervalNotFound", key));
                return false;
            }

            if (matches > 1)
            {
                actionPlan.AddError(new ValidationMessage("SubjectImport.MultipleIntervalMatch", matches.ToString(), key));
                return false;
            }

            return true;
        }

        private bool ValidateOnlyOneDeterminingScreeningInterval(ImportActionPlan actionPlan)
        {
            int screeningCount = 0;
            // Only intervals that some sheet matched are counted, so a project may have several
            // screening-determining intervals as long as no more than one of them appears in the
            // spreadsheet.
            foreach (IntervalRow row in _sheetNameToIntervalDictionary.Values)
            {
                if (row.DeterminesScreeningStatus)
                {
                    screeningCount++;
                }
            }

            if (screeningCount > 1)
            {
                actionPlan.AddError(new ValidationMessage("SubjectImport.DeterminingScreeningIntervals"));
                return false;
            }

            return true;
        }

        private static bool DoIntervalNamesMatch(string name1, string name2)
        {
            // Both names are cut to at most 31 characters before a case-insensitive compare. For
            // example, the interval "Week 12 Follow-up Visit Assessment" (34 characters) matches
            // the sheet tab "Week 12 Follow-up Visit Assessm".
            name1 = name1.Substring(0, Math.Min(MaxExcelTabLength, name1.Length));
            name2 = name2.Substring(0, Math.Min(MaxExcelTabLength, name2.Length));
            return StringUtils.IsEqualIgnoreCase(name1, name2);
        }

        private static int CountSystemVariableInList(SubjectImportSystemColumn columnToTest, IEnumerable<string> list)
        {
            int count = 0;
            // Counts every occurrence rather than stopping at the first, because a count above one
            // is what signals a duplicate column.
            foreach (string name in list)
            {
                if (columnToTest.IsNameEqual(name))
                {
                    count++;
                }
            }

            return count;
        }

        private static ProjectRoles GetProjectValue(int userId, int customerId, int projectId)
        {
            // Takes every role the user holds for the customer and keeps those for this project. A
            // null result, meaning no roles, is what marks the user as having no access to the
            // project.
            var roles = ServiceLocator<IAuthorizationServices>.Instance.GetUserRoles(userId, customerId).Where(r => r.ProjectId == projectId).ToList();

            if (roles.Count > 0)
            {
                ProjectRoles projectRoles = new ProjectRoles(projectId, roles);
                return projectRoles;
            }

            return null;
        }

        private void PopulateIntervalBySheetNameDictionary(DataSet data, IntervalDataTable intervalTable)
        {
            foreach (DataTable table in data.Tables)
            {
                string sheetName = table.TableName;

                // The Subject and medication sheets never map to an interval.
                if (!IsEncounterSheet(sheetName))
                {
                    continue;
                }

                foreach (IntervalRow row in intervalTable)
                {
                    if (DoIntervalNamesMatch(sheetName, row.IntervalName))
                    {
                        // Writing with the indexer instead of Add means a second matching interval
                        // replaces the first without throwing.
                        _sheetNameToIntervalDictionary[sheetName] = row;
                    }
                }
            }
        }

        private void PopulateSiteNameDictionaries(ProjectRoles projectRoles)
        {
            if (projectRoles != null)
            {
                // One role assignment can add its site to either table, depending on its role;
                // with null roles both tables stay empty.
                foreach (UserRoleAssignment roleView in projectRoles)
                {
                    UserRole role = roleView.Role;

                    if (role == UserRole.SubjectManagement)
                    {
                        // Add throws on a repeated key, so each site code is expected at most once
                        // per role among the project's assignments.
                        _sitesWithSubjectManagmentDictionary.Add(roleView.SiteCode, roleView.SiteId.Value);
                    }

                    if (role == UserRole.SubjectAdministration)
                    {
                        _sitesWithSubjectAdminDictionary.Add(roleView.SiteCode, roleView.SiteId.Value);
                    }
                }
            }
        }

        private void PopulateVariableBasedDictionaries(int userId, int customerId, int projectId)
        {
            foreach (DataTable table in _data.Tables)
            {
                var list = new List<string>();

                foreach (DataColumn column in table.Columns)
                {
                    // Trimming means a header with stray spaces still matches its variable, and
                    // the trimmed name is what every later lookup and check uses.
                    string dataExportName = column.ColumnName.Trim();

                    list.Add(dataExportName);

                    // Each distinct name is resolved only once, even when it appears on several
                    // sheets.
                    if (!_variablesByDataExportName.ContainsKey(dataExportName))
                    {
                        // Built-in column names are tried first, so a project variable whose
                        // export name equals a built-in column name is never looked up.
                        Variable variable = GetSystemVariable(dataExportName) ??
                            VariableManager.SelectCurrentVariableByDataExportName(
                            userId, customerId, projectId, dataExportName, true, true, true);

                        // Unresolved names are stored as null on purpose, so that Validate can
                        // report NoVariableForDataExportName.
                        _variablesByDataExportName.Add(dataExportName, variable);

                        // Unresolved and built-in variables are kept out of the category groups,
                        // so only project variables count toward the groups recorded as imported.
                        if (variable == null || variable.IsSystemVariable)
                        {
                            continue;
                        }

                        AddToVariableGroupByCategory(_variableGroupsByCategoryId, variable);
                    }
                }

                // The per-sheet list is stored even when every name in it is unresolved, so the
                // structure checks still see all columns.
                _dataExportNamesBySheet.Add(table.TableName, list);
            }
        }        

        private static void AddToVariableGroupByCategory(IDictionary<int, HashSet<int>> variableGroupsByCategory, Variable variable)
        {
            int variableGroupId = variable.VariableGroupId;
            int category = variable.CategoryId;

            HashSet<int> set;
            // Creates the set for a category the first time that category appears; later variables
            // of the same category add to the same set.
            if (!variableGroupsByCategory.TryGetValue(category, out set))
            {
                set = new HashSet<int>();
                variableGroupsByCategory[category] = set;
            }

            set.Add(variableGroupId);
        }

        private static Variable GetSystemVariable(string columnName)
        {
            // The first seven names map to variables from SystemVariableManager. The names from
            // UserName onward are built in memory with a fixed type and field size.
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

            // Field sizes are given per column, for example 55 for UserName and 255 for Email;
            // date and numeric columns pass a size of 0.
            if (UserName.IsNameEqual(columnName))
            {
                return CreateUnsupportedSystemVariable(SystemVariableEnum.UserName, VariableType.TEXT, 55);
            }

            if (Email.IsNameEqual(columnName))
            {
                return CreateUnsupportedSystemVariable(SystemVariableEnum.Email, VariableType.TEXT, 255);
            }

            if (Password.IsNameEqual(columnName))
            {
                return CreateUnsupportedSystemVariable(SystemVariableEnum.Password, VariableType.TEXT, 80);
            }

            if (IsUserActive.IsNameEqual(columnName))
            {
                return CreateUnsupportedSystemVariable(SystemVariableEnum.IsUserActive, VariableType.TEXT, 3);
            }

            if (ReceiveNotifications.IsNameEqual(columnName))
            {
                return CreateUnsupportedSystemVariable(SystemVariableEnum.ReceiveNotifications, VariableType.TEXT, 3);
            }

            if (TradeName.IsNameEqual(columnName))
            {
                return CreateUnsupportedSystemVariable(SystemVariableEnum.MedicationTradeName, VariableType.TEXT, 120);
            }

            if (BeginDate.IsNameEqual(columnName))
            {
                return CreateUnsupportedSystemVariable(SystemVariableEnum.MedicationBeginDate, VariableType.DATE, 0);
            }

            if (EndDate.IsNameEqual(columnName))
            {
                return CreateUnsupportedSystemVariable(SystemVariableEnum.MedicationEndDate, VariableType.DATE, 0);
            }

            if (MedicationDose.IsNameEqual(columnName))
            {
                return CreateUnsupportedSystemVariable(SystemVariableEnum.MedicationDose, VariableType.NUMERIC, 0);
            }

            if (TimesPerDay.IsNameEqual(columnName))
            {
                return CreateUnsupportedSystemVariable(SystemVariableEnum.MedicationTimesPerDay, VariableType.NUMERIC, 0);
            }

            if (AdministrationRoute.IsNameEqual(columnName))
            {
                return CreateUnsupportedSystemVariable(SystemVariableEnum.MedicationAdministrationRoute, VariableType.TEXT, 80);
            }

            if (SubjectMedicationNote.IsNameEqual(columnName))
            {
                return CreateUnsupportedSystemVariable(SystemVariableEnum.SubjectMedicationNote, VariableType.TEXT, 500);
            }

            return null;
        }

        private static Variable CreateUnsupportedSystemVariable(SystemVariableEnum variableEnum, VariableType variableType, int length)
        {
            // Builds a standalone variable with an identity of -1 and empty pick list and
            // missing-value tables, so it belongs to no stored variable group.
            Variable v = Variable.CreateNew(-1, null, new VariableDataSet(),
                EmptyVariableDataSets.PickListTable, EmptyVariableDataSets.MissingValuesTable);

            // A fixed negative group id, which no group id returned from IntervalManager is
            // expected to equal.
            v.VariableGroupId = -88888888;
            // The id and identity both take the enum's value, so code that compares a VariableId
            // against SystemVariableEnum values recognises this variable.
            v.VariableId = variableEnum.IntValue;
            v.VariableIdentity = variableEnum.IntValue;
            v.VariableName = variableEnum.Description;
            v.DataExportName = variableEnum.DataExportName;
            v.VariableType = variableType;
            v.FieldSize = length;
            // Every such variable is given the SubjectInformation category. That lets these
            // columns pass the category check on the Subject and medication sheets but fail it on
            // an encounter sheet.
            v.CategoryId = (int)VariableCategory.SubjectInformation;

            return v;
        }
    }
}
