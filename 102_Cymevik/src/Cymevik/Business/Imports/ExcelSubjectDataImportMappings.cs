using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data.SqlTypes;

using CymeVik.Business.Intervals;
using CymeVik.Business.Projects;
using CymeVik.Business.Security;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Data.Xsd;

namespace CymeVik.Business.Imports
{
    /// <summary>
    /// Checks an Excel subject-data file against one project before import. Errors and warnings
    /// accumulate across calls, so one instance serves one validation pass.
    /// </summary>
    public class ExcelSubjectDataImportMappings
    {
        #region Fields

        ///<summary>
        /// Excel Maximum tab name length
        ///</summary>
        private const int MaxExcelTabLength = 31;

        private readonly ProjectValue _projectValue;
        private readonly IntervalDataSet _intervals;
        private readonly IDictionary<string, IList<string>> _excelMetaData;

        ///<summary>
        /// Variables objects keyedby DataExportName
        ///</summary>
        private IDictionary _variablesByDataExportName;

        ///<summary>
        ///  VariableGroup Ids Imported grouped by Variable Category Id
        ///</summary>
        private IDictionary _variableGroupsByCategoryId;
        private readonly IDictionary _variableGroupsByInterval = new ListDictionary();
        #endregion

        #region Constructors

        ///<summary>
        /// Constructor
        ///</summary>
        public ExcelSubjectDataImportMappings(int userId, int customerId, int projectId, string excelFileName)
        {
            // The project lookup is filtered through the user's login information, so
            // _projectValue is null when the user has no access to the project. Later steps must
            // tolerate that null.
            IntervalDataSet intervals = IntervalManager.SelectProjectData(projectId);
            ProjectValue projectValue = GetProjectValue(userId, projectId);
            _projectValue = projectValue;
            _intervals = intervals;
            // Keys are sheet names as the Excel metadata returns them, with the trailing '$' (e.g.
            // "Subject$"). Values are the header names on that sheet.
            _excelMetaData = ImportUtils.GetExcelMetaData(excelFileName);
            CreateSiteNameDictionaries(projectValue);
            // Runs after _excelMetaData is set, because it walks every column name of every sheet.
            CreateVariableByExportNameAndVariableGroupsByCategoryDictionaries(userId, customerId, projectId);
        }

        #endregion

        /// <summary>
        /// CTOR added for testing
        /// </summary>
        public ExcelSubjectDataImportMappings(
            IntervalDataSet intervalDataSet,
            ProjectValue projectValue,
            string excelFileName,
            IDictionary siteDictionary,
            IDictionary variablesByDataExportName,
            IDictionary variableGroupsByCategoryId,
            IDictionary variableGroupsByInterval)
        {
            _projectValue = projectValue;
            _intervals = intervalDataSet;
            _excelMetaData = ImportUtils.GetExcelMetaData(excelFileName);
            _sitesWithSubjectManagmentDictionary = siteDictionary;
            // The same dictionary serves as both the management map and the admin map, so in this
            // constructor admin access equals management access.
            _sitesWithSubjectAdminDictionary = siteDictionary;
            _variablesByDataExportName = variablesByDataExportName;
            _variableGroupsByCategoryId = variableGroupsByCategoryId;
            _variableGroupsByInterval = variableGroupsByInterval;
        }

        #region Variables

        /// <summary>
        /// The trailing '$' matches how sheet names are keyed in the metadata. Comparisons against
        /// it elsewhere ignore case, but the HaveSubjectSheet lookup relies on the dictionary's own
        /// key comparison.
        /// </summary>
        public const string SUBJECT_SHEET_NAME = "Subject$";

        public readonly ExcelSubjectImportSystemColumn REFERENCE_ID = ExcelSubjectImportSystemColumn.ReferenceId;

        public readonly ExcelSubjectImportSystemColumn FIRST_NAME = ExcelSubjectImportSystemColumn.FirstName;

        public readonly ExcelSubjectImportSystemColumn MIDDLE_INITIAL = ExcelSubjectImportSystemColumn.MiddleInitial;

        public readonly ExcelSubjectImportSystemColumn LAST_NAME = ExcelSubjectImportSystemColumn.LastName;

        public readonly ExcelSubjectImportSystemColumn SITE_NAME = ExcelSubjectImportSystemColumn.SiteName;

        public readonly ExcelSubjectImportSystemColumn USER_NAME = ExcelSubjectImportSystemColumn.UserName;

        public readonly ExcelSubjectImportSystemColumn PASSWORD = ExcelSubjectImportSystemColumn.Password;

        public readonly ExcelSubjectImportSystemColumn EMAIL = ExcelSubjectImportSystemColumn.Email;

        public readonly ExcelSubjectImportSystemColumn IS_USER_ACTIVE = ExcelSubjectImportSystemColumn.IsUserActive;

        public readonly ExcelSubjectImportSystemColumn RECEIVE_NOTIFICATIONS = ExcelSubjectImportSystemColumn.ReceiveNotifications;

        public readonly ExcelSubjectImportSystemColumn PROJECT_SPECIFIC_ID = ExcelSubjectImportSystemColumn.ProjectSpecificId;

        public readonly ExcelSubjectImportSystemColumn ENCOUNTER_DATE = ExcelSubjectImportSystemColumn.EncounterDate;

        /// <summary>
        /// Case-insensitive, so a spreadsheet site name matches the stored site name regardless of
        /// capitalisation.
        /// </summary>
        private readonly IDictionary _sitesWithSubjectManagmentDictionary =
            CollectionUtils.CreateCaseInsensitiveHashtable();

        private readonly IDictionary _sitesWithSubjectAdminDictionary =
            CollectionUtils.CreateCaseInsensitiveHashtable();

        private readonly IList _errors = new ArrayList();
        private readonly IList _warnings = new ArrayList();

        #endregion

        #region Properties

        /// <summary>
        /// Project
        /// </summary>
        public ProjectValue ProjectValue
        {
            get { return _projectValue; }
        }

        /// <summary>
        /// Interval Data
        /// </summary>
        public IntervalDataSet Intervals
        {
            get { return _intervals; }
        }

        public IDictionary VariableGroupsByInterval
        {
            get { return _variableGroupsByInterval; }
        }

        /// <summary>
        /// For each site in the project, an entry where key = SiteName, value = SiteId
        /// </summary>
        public IDictionary SitesWithSubjectManagmentDictionary
        {
            get { return _sitesWithSubjectManagmentDictionary; }
        }

        /// <summary>
        /// For each variable imported, an entry where key = VariableDataExportName, value = Variable object
        /// </summary>
        public IDictionary VariablesByDataExportName
        {
            get { return _variablesByDataExportName; }
        }

        ///<summary>
        ///Errors found during the parsing of the import file
        ///</summary>
        public IList Errors
        {
            get { return _errors; }
        }

        ///<summary>
        ///Warnings found during the parsing of the import file
        ///</summary>
        public IList Warnings
        {
            get { return _warnings; }
        }

        #endregion



        #region Useful Methods

        /// <summary>
        /// Return the ID of the interval that has a name that matches the tab 
        /// name. 31 character restriction is on the tab name is taken into account
        /// </summary>
        public int GetIntervalId(string sheetName)
        {
            string intervalName = ImportUtils.TrimExcelSheetName(sheetName);
            foreach (IntervalDataSet.IntervalRow intervalRow in _intervals.Interval)
            {
                if (DoIntervalNamesMatch(intervalName, intervalRow.IntervalName))
                    return intervalRow.IntervalId;
            }
            // int.MinValue means no interval matched. ValidateVariablesAreInInterval then reports
            // an error, because no interval list contains this id.
            return Int32.MinValue;
        }

        public bool IsFixedInterval(int intervalId)
        {
            foreach (IntervalDataSet.IntervalRow intervalRow in _intervals.Interval)
            {
                if (intervalId == intervalRow.IntervalId)
                    return intervalRow.IsIntervalFixed;
            }
            // An id with no matching interval is treated as fixed.
            return true;
        }

        public IntervalUsageType GetIntervalUsageType(int intervalId)
        {
            foreach (IntervalDataSet.IntervalRow intervalRow in _intervals.Interval)
            {
                if (intervalId == intervalRow.IntervalId)
                    return (IntervalUsageType) intervalRow.IntervalUsageTypeId;
            }
            return IntervalUsageType.UNKNOWN;
        }

        /// <summary>
        /// Return the list of variables found on the sheet with the given name
        /// </summary>
        public IList GetColumns(string sheetName)
        {
            // Returns null for a sheet name the file does not contain.
            return (IList)_excelMetaData[sheetName];
        }

        public ICollection<string> GetSheets()
        {
            return _excelMetaData.Keys;
        }

        ///<summary>
        /// Answer true if the excel file has a Subject Sheet, otherwise false
        ///</summary>
        public bool HaveSubjectSheet
        {
            get
            {
                if (_excelMetaData.ContainsKey(SUBJECT_SHEET_NAME))
                    return true;
                return false;
            }
        }

        /// <summary>
        /// Return the SiteId that matches the given site name; int.MinValue if there's no site
        /// with a matching site name. Since the user must have suject access at the site, only returns 
        /// a SiteId if the user has SUBJECT access at that site
        /// </summary>
        public int GetSiteId(string siteName)
        {
            int siteId = int.MinValue;
            // Only sites where the user holds the SUBJECT_MANAGEMENT role are present, so a site
            // the user cannot manage also yields int.MinValue.
            if (_sitesWithSubjectManagmentDictionary.Contains(siteName))
                siteId = (int)_sitesWithSubjectManagmentDictionary[siteName];
            return siteId;
        }

        public bool HasSubjectAdminAccessToSite(string siteName)
        {
            return _sitesWithSubjectAdminDictionary.Contains(siteName);
        }

        ///<summary>
        /// Return the variable referenced in the ExcelColumn (ExcelColumn.DataExportName)
        /// from the variable data export name. May return null if there's not variable for the given dataExportName
        ///</summary>
        public Variable GetVariable(string dataExportName)
        {
            return (Variable) _variablesByDataExportName[dataExportName];
        }

        public IList GetVariableGroupsImported(VariableGroupCategory category)
        {
            int categoryId = (int) category;
            // Null when no imported variable belongs to this category. Callers must check for null
            // before iterating.
            return (IList) _variableGroupsByCategoryId[categoryId];
        }

        #endregion

        #region Validation

        /// <summary>
        /// Validate the Site Id, variables and intervals in the excel spreadsheet to ensure that:
        /// site name matches site id,
        /// all variables are of supported types,
        /// all project or subject level variables are on the subject level, and
        /// all interval level variables are on an interval level tab.
        /// For the admin to import there must be at least one site. For each tab there must be a site column
        /// with site name that the importer has SUBJECT access to. All fields with DataExportName = Site must
        /// have the same site name.
        /// </summary>
        /// <returns>The list of errors found; empty if the given excel sheet is valid</returns>
        public IList Validate()
        {
            // Structural failures stop validation early. The later checks assume one Reference Id
            // column per sheet and sheets that map to exactly one interval.
            if (!IsSpreadsheetStructureValid())
                return _errors;

            // End of the critical section. If one fails, we must return all errors, otherwise there's no point
            if (_sitesWithSubjectManagmentDictionary.Count == 0)
                _errors.Add("User does not have subject management access to any sites in the project");

            // A null value means the column name resolved to neither a system variable nor a
            // project variable, so each unknown header produces exactly one error here.
            foreach (DictionaryEntry entry in _variablesByDataExportName)
            {
                if (entry.Value == null)
                {
                    _errors.Add("Could not find variable for DataExportName: " + entry.Key);
                }
                else
                {
                    Variable variable = (Variable)entry.Value;
                    EnsureVariableTypeIsSupported(variable);
                }
            }

            foreach (KeyValuePair<string, IList<string>> entry in _excelMetaData)
            {
                string sheetName = entry.Key;
                IList<string> columnNames = entry.Value;
                // Runs for the Subject sheet too; interval membership is checked only on interval
                // sheets.
                EnsureVariableCategoriesCorrect(sheetName, columnNames);

                if (!StringUtils.IsEqualIgnoreCase(sheetName, SUBJECT_SHEET_NAME))
                    ValidateVariablesAreInInterval(sheetName);
            }

            return _errors;
        }

        private bool IsSpreadsheetStructureValid()
        {
            bool isValid = true;

            if (_projectValue == null)
            {
                isValid = false;
                _errors.Add("User does not have access to the specified Project");
            }

            foreach (KeyValuePair<string, IList<string>> entry in _excelMetaData)
            {
                string sheetName = entry.Key;
                IList<string> columnNames = entry.Value;
                // Every sheet, including interval sheets, needs exactly one Reference Id column,
                // because rows are tied to subjects through it.
                if (!SetErrorIfSystemNamesUsedMoreThanOnceOnSheet(REFERENCE_ID, false, columnNames, sheetName, false))
                {
                    isValid = false;
                }

                if (StringUtils.IsEqualIgnoreCase(sheetName, SUBJECT_SHEET_NAME))
                {
                    if (!SetErrorIfSystemNamesUsedMoreThanOnceOnSheet(SITE_NAME, false, columnNames, sheetName, false))
                    {
                        isValid = false;
                    }

                    // A missing or duplicated Project Specific Id column only produces a warning
                    // and leaves the structure valid, so validation goes on.
                    if (_projectValue != null
                        && _projectValue.UseProjectSpecificId
                        && !SetErrorIfSystemNamesUsedMoreThanOnceOnSheet(PROJECT_SPECIFIC_ID, false, columnNames, sheetName, true))
                    {
                        isValid = false;
                    }

                    // Login columns are validated as a set only when at least one of them is
                    // present. A sheet with none of them skips the login checks entirely.
                    if (_projectValue != null && HasSubjectLoginField(columnNames))
                    {
                        if (!_projectValue.AllowSubjectsToLogin)
                        {
                            _warnings.Add("The project is not configured to allow subject's to login, therefore the "
                                          + "login information being imported will be ignored");
                        }

                        if (!ValidateLoginFieldsOccurOnceOrNoneIfOptional(columnNames, sheetName))
                        {
                            isValid = false;
                        }
                    }
                }
                else
                {
                    if (!SetErrorIfSystemNamesUsedMoreThanOnceOnSheet(ENCOUNTER_DATE, false, columnNames, sheetName, false))
                    {
                        isValid = false;
                    }

                    // Sheet names must map to exactly one interval; zero or several matches both
                    // fail.
                    if (!ValidateNameMatchesExactlyOneInterval(sheetName))
                    {
                        isValid = false;
                    }
                }
            }

            return isValid;
        }

        private bool SetErrorIfSystemNamesUsedMoreThanOnceOnSheet(ExcelSubjectImportSystemColumn column, bool isOptional, IEnumerable<string> columnNameList, string sheetName, bool onlyWarning)
        {
            bool isValid = true;
            int systemNameCount = CountSystemVariableInList(column, columnNameList);

            // Only a recorded error returns false: an optional column that is simply absent, or a
            // message that is only a warning, leaves the sheet valid.
            if (systemNameCount != 1)
            {
                string errorMessage = null;
                if (systemNameCount == 0)
                {
                    if (!isOptional)
                    {
                        errorMessage = "Sheet " + ImportUtils.TrimExcelSheetName(sheetName) + " must have a " + column.FullName + " column, but does not.";
                    }
                }
                else
                {
                    errorMessage = "Sheet " + ImportUtils.TrimExcelSheetName(sheetName) + " has more than one " + column.FullName + " column.";
                }

                if (errorMessage != null)
                {
                    if (onlyWarning)
                    {
                        _warnings.Add(errorMessage);
                    }
                    else
                    {
                        _errors.Add(errorMessage);
                        isValid = false;
                    }
                }
            }

            return isValid;
        }

        private bool HasSubjectLoginField(IEnumerable<string> columnNameList)
        {
            foreach (string nameToCheck in columnNameList)
            {
                if (USER_NAME.IsNameEqual(nameToCheck)
                    ||  EMAIL.IsNameEqual(nameToCheck)
                    || PASSWORD.IsNameEqual(nameToCheck)
                    || IS_USER_ACTIVE.IsNameEqual(nameToCheck)
                    || RECEIVE_NOTIFICATIONS.IsNameEqual(nameToCheck))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// If the column for the first sheet appear once or don't exist, then all columns for that part of login must appear 
        /// only once, across all sheets. 
        /// </summary>
        /// <returns>true if valid; false otherwise</returns>
        /// <param name="columnNameList"></param>
        /// <param name="sheetName"></param>
        private bool ValidateLoginFieldsOccurOnceOrNoneIfOptional(IEnumerable<string> columnNameList, string sheetName)
        {
            bool isValid = true;

            if (!SetErrorIfSystemNamesUsedMoreThanOnceOnSheet(USER_NAME, false, columnNameList, sheetName, false))
            {
                isValid = false;
            }

            if (!SetErrorIfSystemNamesUsedMoreThanOnceOnSheet(EMAIL, false, columnNameList, sheetName, false))
            {
                isValid = false;
            }

            if (!SetErrorIfSystemNamesUsedMoreThanOnceOnSheet(PASSWORD, false, columnNameList, sheetName, false))
            {
                isValid = false;
            }

            // optional
            if (!SetErrorIfSystemNamesUsedMoreThanOnceOnSheet(IS_USER_ACTIVE, true, columnNameList, sheetName, false))
            {
                isValid = false;
            }

            // optional
            if (!SetErrorIfSystemNamesUsedMoreThanOnceOnSheet(RECEIVE_NOTIFICATIONS, true, columnNameList, sheetName, false))
            {
                isValid = false;
            }
           
            return isValid;
        }

        private void ValidateVariablesAreInInterval(string sheetName)
        {
            IList columnNames = (IList)_excelMetaData[sheetName];
            foreach (String columnName in columnNames)
            {
                Variable var = (Variable)_variablesByDataExportName[columnName];
                if (var != null)
                {
                    // System variables such as Reference Id or Encounter Date may appear on any
                    // interval sheet.
                    if (!var.IsSystemVariable) // no restrictions on System variables; they're all collected no matter interval
                    {
                        int variableGroupId = var.VariableGroupId;
                        IList intervalIdsForVariableGroup = GetIntervalIdsForVariableGroup(variableGroupId);
                        // The interval id is recomputed for every column; the sheet has already
                        // been checked to match exactly one interval.
                        int intervalId = GetIntervalId(sheetName);
                        if (!intervalIdsForVariableGroup.Contains(intervalId))
                        {
                            _errors.Add("Variable: " + columnName + " is not collected in interval " + ImportUtils.TrimExcelSheetName(sheetName));
                        }
                    }
                }
            }
        }

        ///<summary>
        /// Retrieve the variable group ids collected in an interval. Uses "cache" to reduce db calls
        ///</summary>
        private IList GetIntervalIdsForVariableGroup(int variableGroupId)
        {
            IList intervalIds = (IList)_variableGroupsByInterval[variableGroupId];
            if (intervalIds == null)
            {
                intervalIds = IntervalManager.SelectIntervalsForVariableGroup(variableGroupId);
                // Caches per variable group for the life of this instance, so each group hits the
                // database at most once. Stale data is possible if intervals change
                // mid-validation.
                _variableGroupsByInterval.Add(variableGroupId, intervalIds);
            }
            return intervalIds;
        }

        private void EnsureVariableTypeIsSupported(IVariable variable)
        {
            // Any type outside this list is recorded as an error, even though the local name says
            // warning.
            if (variable.VariableType == VariableType.TEXT ||
                variable.VariableType == VariableType.MEMO ||
                variable.VariableType == VariableType.NUMERIC ||
                variable.VariableType == VariableType.DATE || 
                variable.VariableType == VariableType.CHECKBOX ||
                variable.VariableType.IsCategorical())
                return;

            string warning = string.Format("Variable: {0} has an unsupported type: {1}", variable.DataExportName, variable.VariableType);
            _errors.Add(warning);
        }

        private void EnsureVariableCategoriesCorrect(string sheetName, IEnumerable<string> columnNames)
        {
            bool isSubjectSheet = StringUtils.IsEqualIgnoreCase(sheetName, SUBJECT_SHEET_NAME);

            foreach (string columnName in columnNames)
            {
                Variable var = (Variable)_variablesByDataExportName[columnName];
                // Reference Id is exempt because every sheet must carry it, whatever its category.
                if (var != null && var.VariableId != SystemVariableEnum.ReferenceId.IntValue) 
                {
                    if (isSubjectSheet)
                    {
                        // Category ids 1 and 2 are allowed on the Subject sheet and 3 on interval
                        // sheets, per the messages. Login variables are created with category 1,
                        // so they are only accepted on the Subject sheet.
                        if (var.CategoryId.Value != 1 &&
                            var.CategoryId.Value != 2)
                            _errors.Add("Variable " + columnName + " is not a Subject or Project Subject Variable, thus cannot be on the Subject sheet");
                    }
                    else
                    {
                        if (var.CategoryId.Value != 3)
                        {
                            string warning = string.Format("Variable {0} is not an interval variable, thus it cannot be on sheet {1}", columnName, ImportUtils.TrimExcelSheetName(sheetName));
                            _errors.Add(warning);
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Answer whether or not the interval name is the same as the sheet name (minus the '$').
        /// Only the first 31 characters are considered
        /// </summary>
        private bool ValidateNameMatchesExactlyOneInterval(string sheetName )
        {
            string intervalName = ImportUtils.TrimExcelSheetName(sheetName);
            int intervalCount = 0;
            foreach (IntervalDataSet.IntervalRow intervalRow in _intervals.Interval)
            {
                if (DoIntervalNamesMatch(intervalName, intervalRow.IntervalName))
                    ++intervalCount;
            }
            if (intervalCount == 0)
            {
                _errors.Add("Cannot find an interval that matches sheet named' " + intervalName + "'");
                return false;
            }
            else if (intervalCount > 1)
            {
                string error = string.Format("Found {0} intervals that match sheet name {1}. Note: because of sheet name size restriction, only the first 31 chars used in matching", intervalCount, intervalName);
                _errors.Add(error);
                return false;
            }
            // exactly one
            return true;
        }

        private static bool DoIntervalNamesMatch(string name1, string name2)
        {
            // Both names are cut to the 31-character Excel tab limit before comparing. This lets a
            // truncated tab match a longer interval name, but two intervals sharing their first 31
            // characters become ambiguous.
            name1 = name1.Substring(0, Math.Min(MaxExcelTabLength, name1.Length));
            name2 = name2.Substring(0, Math.Min(MaxExcelTabLength, name2.Length));
            if (StringUtils.IsEqualIgnoreCase(name1, name2))
                return true;
            return false;
        }

        /// <summary>
        /// Count the number of time the given name (ignore case) appears in columnNames
        /// </summary>
        private static int CountSystemVariableInList(ExcelSubjectImportSystemColumn columnToTest, IEnumerable<string> list)
        {
            int count = 0;
            foreach (string columnName in list)
            {
                if (columnToTest.IsNameEqual(columnName))
                    ++count;
            }
            return count;
        }

        #endregion

        private static ProjectValue GetProjectValue(int userId, int projectId)
        {
            LoginResult samResult = SecurityManager.GetLoginInformation(userId);
            // Null is returned when the login has no projects or the project id is absent.
            // Validate turns that into an access error.
            if (samResult.Projects != null)
            {
                ProjectValue project = (ProjectValue)samResult.Projects[projectId];
                return project;
            }
            return null;
        }

        private void CreateSiteNameDictionaries(ProjectValue projectValue)
        {
            if (projectValue != null)
            {
                UserRoleProjectSiteDataSet siteDataSet = projectValue.UserRoleProjectSiteDataSet;
                foreach (UserRoleProjectSiteDataSet.UserRoleProjectSiteRow siteRow in siteDataSet.UserRoleProjectSite)
                {
                    UserRoleEnum roleEnum = UserRoleEnum.GetRoleFromId(siteRow.RoleId);
                    if (roleEnum == UserRoleEnum.SUBJECT_MANAGEMENT)
                        _sitesWithSubjectManagmentDictionary.Add(siteRow.SiteName, siteRow.SiteId);
                    if (roleEnum == UserRoleEnum.SUBJECT_ADMINISTRATOR)
                        _sitesWithSubjectAdminDictionary.Add(siteRow.SiteName, siteRow.SiteId);
                }
            }
        }

        /// <summary>
        /// Must be called after the data sheets are initialized
        /// </summary>
        private void CreateVariableByExportNameAndVariableGroupsByCategoryDictionaries(int userId, int customerId, int projectId)
        {
            _variablesByDataExportName = CollectionUtils.CreateCaseInsensitiveHashtable();
            _variableGroupsByCategoryId = new ListDictionary();
            foreach (ICollection columnNames in _excelMetaData.Values)
            {
                foreach (string columnName in columnNames)
                {
                    // A column name repeated across sheets is resolved only once, since the key
                    // check ignores case.
                    if (!_variablesByDataExportName.Contains(columnName))
                    {
                        // system or PRO variable? if it DNE in colName list, it's not used
                        Variable variable = GetSystemVariableAndSetUsageProperties(columnName);
                        if (variable == null) // assume project variable
                        {
                            variable = VariableManager.SelectCurrentVariableByDataExportName(
                                userId, customerId, projectId, columnName, true, true, true);
                        }
                        // Stored even when null so Validate can report the unresolved name.
                        _variablesByDataExportName.Add(columnName, variable);
                        if (variable != null && !variable.IsSystemVariable)
                        {
                            AddToVariableGroupByCategory(_variableGroupsByCategoryId, variable);
                        }
                    }
                }
            }
        }

        private static void AddToVariableGroupByCategory(IDictionary variableGroupsByCategory, Variable variable)
        {
            int variableGroupId = variable.VariableGroupId;
            int categoryId = variable.CategoryId.Value;
            IList variableGroups = (IList)variableGroupsByCategory[categoryId];
            if (variableGroups == null)
            {
                variableGroups = new ArrayList();
                // Variable group ids are collected per category without duplicates, e.g. two
                // variables of group 7 in category 3 give {3: [7]}.
                variableGroupsByCategory[categoryId] = variableGroups;
            }

            if (!variableGroups.Contains(variableGroupId))
            {
                variableGroups.Add(variableGroupId);
            }
        }

        ///<summary>
        /// Answer true if the name matches the column's full name or data export name
        /// (i.e. both SiteName and +SiteName are resolved), marking the column as existing
        ///</summary>
        private static bool TestSystemVariableNameAndSetUsageProperties(ExcelSubjectImportSystemColumn column, string nameToCheck)
        {
            if (StringUtils.IsEqualIgnoreCase(column.FullName, nameToCheck))
            {
                // DoesExist is set on a shared readonly column object and is never reset here, so
                // it records any match seen by this instance.
                column.DoesExist = true;
                return true;
            }
            if (StringUtils.IsEqualIgnoreCase(column.DataExportName, nameToCheck))
            {
                column.DoesExist = true;
                return true;
            }
            return false; // Object unchanged, no match to our known, supported column types
        }

        private Variable GetSystemVariableAndSetUsageProperties(string columnName)
        {
            if (TestSystemVariableNameAndSetUsageProperties(REFERENCE_ID, columnName))
            {
                return SystemVariableManager.GetVariable(SystemVariableEnum.ReferenceId.IntValue);
            }
            if (TestSystemVariableNameAndSetUsageProperties(FIRST_NAME, columnName))
            {
                return SystemVariableManager.GetVariable(SystemVariableEnum.FirstName.IntValue);
            }
            if (TestSystemVariableNameAndSetUsageProperties(MIDDLE_INITIAL, columnName))
            {
                return SystemVariableManager.GetVariable(SystemVariableEnum.MiddleInitial.IntValue);
            }
            if (TestSystemVariableNameAndSetUsageProperties(LAST_NAME, columnName))
            {
                return SystemVariableManager.GetVariable(SystemVariableEnum.LastName.IntValue);
            }
            if (TestSystemVariableNameAndSetUsageProperties(SITE_NAME, columnName))
            {
                return SystemVariableManager.GetVariable(SystemVariableEnum.Site.IntValue);
            }
            if (TestSystemVariableNameAndSetUsageProperties(PROJECT_SPECIFIC_ID, columnName))
            {
                return SystemVariableManager.GetVariable(SystemVariableEnum.ProjectSpecificId.IntValue);
            }
            if (TestSystemVariableNameAndSetUsageProperties(ENCOUNTER_DATE, columnName))
            {
                return SystemVariableManager.GetVariable(SystemVariableEnum.EncounterDate.IntValue);
            }
            if (TestSystemVariableNameAndSetUsageProperties(USER_NAME, columnName))
            {
                // The lengths are field-size limits applied to the created TEXT variables.
                return CreateLoginVariable(SystemVariableEnum.UserName, 55);
            }
            if (TestSystemVariableNameAndSetUsageProperties(EMAIL, columnName))
            {
                return CreateLoginVariable(SystemVariableEnum.Email, 255);
            }
            if (TestSystemVariableNameAndSetUsageProperties(PASSWORD, columnName))
            {
                return CreateLoginVariable(SystemVariableEnum.Password, 80);
            }
            if (TestSystemVariableNameAndSetUsageProperties(IS_USER_ACTIVE, columnName))
            {
                return CreateLoginVariable(SystemVariableEnum.IsUserActive, 3);
            }
            if (TestSystemVariableNameAndSetUsageProperties(RECEIVE_NOTIFICATIONS, columnName))
            {
                return CreateLoginVariable(SystemVariableEnum.ReceiveNotifications, 3);
            }

            return null;
        }

        /// <summary>
        /// SystemVariables are initialized on system startup. The "Login Variables" are 'User' objects, not 'data'
        /// objects, hence they are not yet represented in Variable. Create them on demand
        /// </summary>
        private static Variable CreateLoginVariable(SystemVariableEnum variableEnum, int length)
        {
            Variable variable = Variable.CreateNew(
                -1,
                null,
                new VariableDataSet(),
                EmptyVariableDataSets.PickListDataSet,
                EmptyVariableDataSets.MissingValuesDataSet);
            // A sentinel group id that no real variable group should use. These variables are
            // never added to the group-by-category map.
            variable.VariableGroupId = -88888888;
            variable.VariableId = variableEnum.IntValue;
            variable.VariableIdentity = variableEnum.IntValue;
            variable.VariableName = variableEnum.Description;
            variable.VariableType = VariableType.TEXT;
            variable.FieldSize = length;
            // Category 1 keeps login columns valid on the Subject sheet under
            // EnsureVariableCategoriesCorrect.
            variable.CategoryId = 1;
            return variable;
        }
    }
}
