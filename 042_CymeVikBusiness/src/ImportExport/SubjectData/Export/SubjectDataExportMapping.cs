/*
 * Builds an ordered list of Excel sheet layouts for exporting one project's subject data, and
 * opens no file itself. The constructor reads the cached project settings and the project's
 * current variables, then appends definitions in a fixed order: the Subject sheet, the optional
 * SubjectMedication sheet, and one sheet per interval. Each sheet starts with system columns from
 * the static lists and then adds the project variables that pass the category, type and group
 * filters. Project settings decide which optional columns and sheets appear.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.ImportExport.SubjectData.Import;
using CymeVik.Business.Portals;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.Variables;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Entities;
using CymeVik.Core.Caches;
using CymeVik.Core.Value;
using CymeVik.Data.Xsd;


namespace CymeVik.Business.ImportExport.SubjectData.Export
{
    public class SubjectDataExportMapping
    {
        /// <summary>
        /// Callers read definitions in the order the constructor added them: Subject first, then
        /// SubjectMedication if shown, then the intervals in the order the interval table returns
        /// them.
        /// </summary>
        public IList<ExcelSheetDefinition> SheetDefinitions { get { return _sheetDefinitions; } }
        private readonly IList<ExcelSheetDefinition> _sheetDefinitions = new List<ExcelSheetDefinition>();

        public SubjectDataExportMapping(int projectId)
        {
            // Must be assigned before the Add* calls, because every one of them reads project
            // settings from it.
            _projectValue = ProjectValueCache.GetValue(projectId);

            List<IVariableExt> variables = ServiceLocator<IVariableServices>.Instance.GetAllCurrentVariablesForProject(projectId);

            AddSubjectSheetDefinition(variables);
            AddSubjectMedicationSheetDefinition();

            var intervalTable = IntervalManager.SelectProjectData(projectId);
            AddEncounterSheets(intervalTable, variables);
        }

        internal ProjectValue ProjectValue { get { return _projectValue; } }

        #region initialization
        /// <summary>
        /// The order of items in these lists becomes the left-to-right column order of the exported
        /// sheets.
        /// </summary>
        private static readonly List<SubjectImportSystemColumn> SubjectSheetSystemColumns;
        private static readonly List<SubjectImportSystemColumn> SubjectSheetLoginColumns;
        private static readonly List<SubjectImportSystemColumn> EncounterSheetSystemColumns;

        static SubjectDataExportMapping()
        {
            SubjectSheetSystemColumns = new List<SubjectImportSystemColumn>();
            SubjectSheetLoginColumns = new List<SubjectImportSystemColumn>();
            EncounterSheetSystemColumns = new List<SubjectImportSystemColumn>();

            SubjectSheetSystemColumns.Add(SubjectImportSystemColumn.ReferenceId);
            SubjectSheetSystemColumns.Add(SubjectImportSystemColumn.FirstName);
            SubjectSheetSystemColumns.Add(SubjectImportSystemColumn.MiddleInitial);
            SubjectSheetSystemColumns.Add(SubjectImportSystemColumn.LastName);
            SubjectSheetSystemColumns.Add(SubjectImportSystemColumn.SiteCode);
            SubjectSheetSystemColumns.Add(SubjectImportSystemColumn.ProjectSpecificId);
            SubjectSheetSystemColumns.Add(SubjectImportSystemColumn.ScreeningDate);
            SubjectSheetSystemColumns.Add(SubjectImportSystemColumn.EnrollmentDate);
            SubjectSheetLoginColumns.Add(SubjectImportSystemColumn.Username);
            SubjectSheetLoginColumns.Add(SubjectImportSystemColumn.Email);
            SubjectSheetLoginColumns.Add(SubjectImportSystemColumn.IsUserActive);
            SubjectSheetLoginColumns.Add(SubjectImportSystemColumn.ReceiveNotifications);

            EncounterSheetSystemColumns.Add(SubjectImportSystemColumn.ReferenceId);
            EncounterSheetSystemColumns.Add(SubjectImportSystemColumn.EncounterDate);
            EncounterSheetSystemColumns.Add(SubjectImportSystemColumn.EncounterSequence);
        }

        private readonly ProjectValue _projectValue;
        /// <summary>
        /// Null until IncludeLoginInformation first needs it, and then it caches whether the
        /// project has any portals, so the portal service is called at most once per instance.
        /// </summary>
        private bool? _havePortals;
        #endregion

        /// <summary>
        /// Builds one encounter sheet per interval row. It fails the whole export when two interval
        /// names reduce to the same sheet name, ignoring case, because Excel needs unique sheet
        /// names. For example, two 35-character names that share their first 31 characters both end
        /// up with the same truncated name, so the second one throws.
        /// </summary>
        private void AddEncounterSheets(IntervalDataSet.IntervalDataTable intervalTable, List<IVariableExt> variables)
        {
            var sheetNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

            foreach (IntervalDataSet.IntervalRow row in intervalTable)
            {
                int intervalId = row.IntervalId;
                string sheetName = GetSheetName(row.IntervalName);
                if (sheetNames.Contains(sheetName))
                    throw new Exception("Due to Excel sheet name restriction, cannot export if first 31 characters of each Interval's name is not unique: " + sheetName);

                sheetNames.Add(sheetName);

                // Loads the interval's setup so its linked variable groups are known. Only
                // variables in those groups become columns of this sheet.
                Interval interval = IntervalManager.SelectSetupDataForUpdate(-1, _projectValue.CustomerId, intervalId);

                var variableGroupIds = new HashSet<int>();
                foreach (VariableGroupLinkDataSet.VariableGroupRow variableGroupRow in ((VariableGroupSet)interval.IntervalVariableGroupSet).DataTable)
                    variableGroupIds.Add(variableGroupRow.VariableGroupId);

                AddEncounterSheetDefinition(intervalId, interval.IsIntervalFixed, sheetName, variableGroupIds, variables);
            }
        }

        /// <summary>
        /// Column order is ReferenceId, EncounterDate and EncounterSequence, followed by the
        /// matching variables in the order the variables list supplies them. A fixed interval's
        /// sheet has only the first two system columns.
        /// </summary>
        private void AddEncounterSheetDefinition(int intervalId, bool isFixed, string sheetName, HashSet<int> variableGroupIds, IEnumerable<IVariableExt> variables)
        {
            var excelSheetDefinition = new ExcelSheetDefinition(intervalId, sheetName);

            foreach (SubjectImportSystemColumn column in EncounterSheetSystemColumns)
            {
                // For fixed intervals, don't include the EncounterSequence column
                if (isFixed && column == SubjectImportSystemColumn.EncounterSequence)
                    continue;

                excelSheetDefinition.ColumnList.Add(new ExcelColumn(column.SystemVariable.SystemVariableId, column.SystemVariable.VariableType, column.DataExportName));
            }

            // A variable gets a column only when all three tests pass: it is in the Encounter
            // category, its type is exportable, and its group is linked to this interval.
            foreach (IVariableExt variable in variables)
            {
                if (variable.Category != VariableGroupCategory.Encounter)
                    continue;
                if (!IsExportableVariableType(variable.VariableType))
                    continue;

                /* Is this variable in one of the variableGroups for this interval? */
                if (variableGroupIds.Contains(variable.VariableGroupId))
                    excelSheetDefinition.ColumnList.Add(new ExcelColumn(variable.VariableId, variable.VariableType, variable.Code));
            }

            _sheetDefinitions.Add(excelSheetDefinition);
        }

        /// <summary>
        /// The -1 passed here equals ExcelSheetDefinition.SubjectSheetIntervalId. That sheet has no
        /// interval and holds one row of demographics per subject.
        /// </summary>
        private void AddSubjectSheetDefinition(IEnumerable<IVariableExt> variables)
        {
            var excelSheetDefinition = new ExcelSheetDefinition(-1, "Subject");

            // ScreeningDate needs both flags to be true, while EnrollmentDate needs only
            // ShowScreeningAndEnrollmentDate. With screening on and display off, both dates are
            // dropped.
            bool areSubjectsScreened = _projectValue.AreSubjectsScreened && _projectValue.ShowScreeningAndEnrollmentDate;
            bool showScreeningAndEnrollments = _projectValue.ShowScreeningAndEnrollmentDate;

            foreach (SubjectImportSystemColumn column in SubjectSheetSystemColumns)
            {
                SystemVariableEnum systemVariableEnum = column.SystemVariable;
                if (!areSubjectsScreened && systemVariableEnum == SystemVariableEnum.ScreeningDate)
                    continue;
                if (!showScreeningAndEnrollments && systemVariableEnum == SystemVariableEnum.EnrollmentDate)
                    continue;

                excelSheetDefinition.ColumnList.Add(new ExcelColumn(systemVariableEnum.SystemVariableId, column.SystemVariable.VariableType, column.DataExportName));
            }

            if (IncludeLoginInformation)
            {
                foreach (SubjectImportSystemColumn column in SubjectSheetLoginColumns)
                {
                    excelSheetDefinition.ColumnList.Add(new ExcelColumn(column.SystemVariable.SystemVariableId, column.SystemVariable.VariableType, column.DataExportName));
                }
            }

            // Subject and Screening variables both go on this one sheet, after all of the system
            // and login columns.
            foreach (IVariableExt variable in variables)
            {
                if (!IsExportableVariableType(variable.VariableType))
                    continue;

                if (variable.Category != VariableGroupCategory.Subject && variable.Category != VariableGroupCategory.Screening)
                    continue;

                excelSheetDefinition.ColumnList.Add(new ExcelColumn(variable.VariableId, variable.VariableType, variable.Code));
            }

            _sheetDefinitions.Add(excelSheetDefinition);
        }

        /// <summary>
        /// The -2 used below equals ExcelSheetDefinition.SubjectMedicationSheetIntervalId. The
        /// definition is added with no columns.
        /// </summary>
        private void AddSubjectMedicationSheetDefinition()
        {
            if (!IncludeSubjectMedicationSheet)
                return;

            var excelSheetDefinition = new ExcelSheetDefinition(-2, "SubjectMedication");
            _sheetDefinitions.Add(excelSheetDefinition);
        }

        /// <summary>
        /// Replaces each run of the characters Excel forbids with a single space, collapses double
        /// spaces, trims, and cuts the result to Excel's 31-character limit. For example, "Visit 1:
        /// Baseline/Week?" becomes "Visit 1  Baseline Week " and then "Visit 1 Baseline Week".
        /// </summary>
        private static string GetSheetName(string intervalName)
        {
            // Characters not allowed in Name: / \ * ' ? [ ] :
            var sheetName = Regex.Replace(intervalName, @"[/\\*'?[\]:]+", " ");
            sheetName = sheetName.Replace("  ", " ").Trim();
            if (sheetName.Length > 31)
                sheetName = sheetName.Substring(0, 31);

            return sheetName;
        }

        /// <summary>
        /// Calculated numeric values and documents get no export column. Every other variable type
        /// is kept.
        /// </summary>
        private static bool IsExportableVariableType(VariableType variableType)
        {
            return variableType != VariableType.NumericCalculation && variableType != VariableType.Document;
        }

        /// <summary>
        /// We inlcude this if the project allows subjects to login or if there is a portal in the project!! This mirrors exactly the UI behavior for editing subject demographics
        /// </summary>
        private bool IncludeLoginInformation
        {
            get
            {
                // When subjects may log in, the portal lookup is skipped entirely.
                if (_projectValue.AllowSubjectsToLogin)
                    return true;

                if (!_havePortals.HasValue)
                {
                    // Find out if the project has any portals
                    List<Portal> portals = ServiceLocator<IPortalServices>.Instance.GetList(_projectValue.ProjectId);
                    // A null portal list counts as having no portals.
                    _havePortals = portals != null && portals.Count > 0;
                }

                return _havePortals.Value;
            }
        }

        private bool IncludeSubjectMedicationSheet { get { return _projectValue.IsMedicationInfoShown; } }

        #region ExcelSheetDefinition
        /// <summary>
        /// Describes one sheet: its name, the interval it belongs to, and its ordered columns. The
        /// IntervalId is -1 for the Subject sheet and -2 for the SubjectMedication sheet.
        /// </summary>
        public class ExcelSheetDefinition
        {
            public const int SubjectSheetIntervalId = -1;
            public const int SubjectMedicationSheetIntervalId = -2;

            public int IntervalId { get; private set; }
            public string SheetName { get; private set; }
            public IList<ExcelColumn> ColumnList { get { return _columnList; } }
            private readonly IList<ExcelColumn> _columnList = new List<ExcelColumn>();

            public ExcelSheetDefinition(int intervalId, string sheetName)
            {
                IntervalId = intervalId;
                SheetName = sheetName;
            }
        }
        #endregion

        #region ExcelColumn
        /// <summary>
        /// Links a header name to the system or project variable whose values fill the column. The
        /// type is carried so the writer can format each value.
        /// </summary>
        public class ExcelColumn
        {
            public string Name { get; set; }
            public VariableType VariableType { get; set; }
            public int VariableId { get; set; }

            public ExcelColumn(int variableId, VariableType variableType, string name)
            {
                Name = name;
                VariableType = variableType;
                VariableId = variableId;
            }
        }
        #endregion
    }
}
