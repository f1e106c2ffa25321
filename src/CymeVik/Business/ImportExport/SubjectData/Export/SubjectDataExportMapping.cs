/*
 * Builds the ordered list of sheet definitions, each with its ordered columns, that
 * SubjectDataExporter turns into an Excel workbook of subject data for one project. The
 * constructor loads the project's cached settings and its current variables once, then adds the
 * Subject sheet, optional Randomization and SubjectMedication sheets, and one sheet for each
 * interval. Fixed static lists supply the candidate system columns, which project flags and
 * interval type then filter, and variable columns follow them, filtered by category, type and
 * linked group. Interval names are cleaned and cut into sheet names, and construction throws if
 * two of them clash.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using CymeVik.Business.ImportExport.Medications;
using CymeVik.Business.ImportExport.SubjectData.Import;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.Randomization;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.Subjects;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Security;
using CymeVik.Core.Caches;
using CymeVik.Core.Value;
using CymeVik.Data.Xsd;

namespace CymeVik.Business.ImportExport.SubjectData.Export
{
    /// <summary>
    /// Decides which sheets and columns the export holds; sheet order is Subject, then
    /// Randomization, then SubjectMedication, then one per interval.
    /// </summary>
    public class SubjectDataExportMapping
    {
        /// <summary>
        /// Candidate Subject sheet system columns in heading order; the screening date, enrollment
        /// date and reward points columns are dropped according to project flags.
        /// </summary>
        private static readonly List<SubjectImportSystemColumn> SubjectSheetSystemColumns;
        /// <summary>
        /// Appended after the system columns only when IncludeLoginInformation is true, and every
        /// one of them is added as active.
        /// </summary>
        private static readonly List<SubjectImportSystemColumn> SubjectSheetLoginColumns;
        /// <summary>
        /// Candidate columns for every encounter sheet; IncludeSystemColumnForInterval filters
        /// them, so a Fixed interval keeps ReferenceId, EncounterDate and, with rewards on, the
        /// reward column.
        /// </summary>
        private static readonly List<SubjectImportSystemColumn> EncounterSheetSystemColumns;

        /// <summary>
        /// Caches the portal lookup for IncludeLoginInformation; null means it has not been queried
        /// yet.
        /// </summary>
        private bool? _havePortals;

        /// <summary>
        /// Runs once before first use, and the insertion order below becomes the column order in
        /// the sheet headings.
        /// </summary>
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
            SubjectSheetSystemColumns.Add(SubjectImportSystemColumn.RewardPoints);

            SubjectSheetLoginColumns.Add(SubjectImportSystemColumn.Username);
            SubjectSheetLoginColumns.Add(SubjectImportSystemColumn.Email);
            SubjectSheetLoginColumns.Add(SubjectImportSystemColumn.Verified);
            SubjectSheetLoginColumns.Add(SubjectImportSystemColumn.IsUserActive);
            SubjectSheetLoginColumns.Add(SubjectImportSystemColumn.ReceiveEmailNotifications);

            EncounterSheetSystemColumns.Add(SubjectImportSystemColumn.ReferenceId);
            EncounterSheetSystemColumns.Add(SubjectImportSystemColumn.EncounterDate);
            EncounterSheetSystemColumns.Add(SubjectImportSystemColumn.EncounterSequence);
            EncounterSheetSystemColumns.Add(SubjectImportSystemColumn.EncounterRewardPoints);
            EncounterSheetSystemColumns.Add(SubjectImportSystemColumn.IntersectedEncounterName);
            EncounterSheetSystemColumns.Add(SubjectImportSystemColumn.IntersectedEncounterSequence);
        }

        /// <summary>
        /// Read by every flag check in the sheet builders, so it has to be set before any of them
        /// runs.
        /// </summary>
        internal ProjectValue ProjectValue { get; }

        /// <summary>
        /// column headers
        /// </summary>
        public IList<ExcelSheetDefinition> SheetDefinitions { get; } = new List<ExcelSheetDefinition>();

        public SubjectDataExportMapping(int projectId, IList<UserRoleAssignment> projectRoleAssignments)
        {
            ProjectValue = ProjectValueCache.GetValue(projectId);

            // One variable list serves both the Subject sheet and every encounter sheet; each
            // builder filters it by category instead of querying again.
            var variables = ServiceLocator<IVariableServices>.Instance.GetAllCurrentVariablesForProject(projectId);
            // The order of these calls fixes the sheet order in the workbook, and the Subject
            // sheet must come first because it reuses the workbook's initial worksheet.
            AddSubjectSheetDefinition(variables);
            AddRandomizationSheetDefinition(projectRoleAssignments);
            AddSubjectMedicationSheetDefinition();

            var intervalTable = IntervalManager.SelectProjectData(projectId);
            // Encounter sheets are added last, so their name check also sees "Subject",
            // "Randomization" and "SubjectMedication"; an interval whose cleaned name matches one
            // of those, in any case, throws.
            AddEncounterSheets(intervalTable, variables);
        }

        /// <summary>
        /// sheet definitions for each interval in project
        /// </summary>
        private void AddEncounterSheets(IntervalDataSet.IntervalDataTable intervalTable, List<IVariableExt> variables)
        {
            // Matching is case-insensitive, because Excel rejects sheet names that differ only in
            // case.
            HashSet<string> sheetNames = new HashSet<string>(SheetDefinitions.Select(d => d.SheetName), System.StringComparer.OrdinalIgnoreCase);
            // Encounter sheets follow the row order of the interval table.
            foreach (IntervalDataSet.IntervalRow intervalRow in intervalTable)
            {
                var intervalId = intervalRow.IntervalId;
                var sheetName = GetSheetName(intervalRow.IntervalName);
                // Two intervals named e.g. "Follow up visit number one - week 12" and "... - week
                // 24" truncate to the same 31 characters and stop the export.
                if (sheetNames.Contains(sheetName)) throw new System.Exception("Due to Excel sheet name restriction, cannot export if first 31 characters of each Interval's name is not unique: " + sheetName);
                // Recording each accepted name makes every later interval get checked against all
                // earlier ones.
                sheetNames.Add(sheetName);

                // Loaded once per interval only to learn its type and its linked variable groups.
                var interval = IntervalManager.SelectSetupDataForUpdate(-1, ProjectValue.CustomerId, intervalId);

                // A set, so a group linked twice counts once and the membership test in the
                // variable loop stays cheap.
                var variableGroupIds = new HashSet<int>();
                foreach (VariableGroupLinkDataSet.VariableGroupRow variableGroupRow in interval.IntervalVariableGroupSet.DataTable)
                {
                    variableGroupIds.Add(variableGroupRow.VariableGroupId);
                }

                AddEncounterSheetDefinition(
                    intervalId,
                    interval.IntervalType,
                    sheetName,
                    variableGroupIds,
                    variables);
            }
        }

        /// <summary>
        /// Columns are the filtered system columns first, then interval-category variables in the
        /// order the variable list supplies them.
        /// </summary>
        private void AddEncounterSheetDefinition(int intervalId, IntervalType intervalType, string sheetName, HashSet<int> variableGroupIds, IEnumerable<IVariableExt> variables)
        {
            var encounterDefinition = new ExcelSheetDefinition(intervalId, sheetName);
            foreach (var column in EncounterSheetSystemColumns)
            {
                if (!IncludeSystemColumnForInterval(intervalType, column))
                {
                    continue;
                }

                // Reward points are headed "RewardPoints" here and marked inactive, so the heading
                // becomes "#RewardPoints".
                if (column == SubjectImportSystemColumn.EncounterRewardPoints)
                {
                    //the export has a different column name than the import
                    encounterDefinition.ColumnList.Add(new ExcelColumn(column.SystemVariable.SystemVariableId, column.SystemVariable.VariableType, "RewardPoints", false));
                }
                else
                {
                    // Every other system column uses its export name and is always active.
                    encounterDefinition.ColumnList.Add(new ExcelColumn(column.SystemVariable.SystemVariableId, column.SystemVariable.VariableType, column.DataExportName, true));
                }
            }

            foreach (var variable in variables)
            {
                //only interval level
                if (variable.Category != VariableGroupCategory.Interval)
                {
                    continue;
                }
                //only data collect types
                if (!IsExportableVariableType(variable.VariableType))
                {
                    continue;
                }

                // Only variables in groups linked to this interval become columns.
                if (!variableGroupIds.Contains(variable.VariableGroupId))
                {
                    continue;
                }

                // IsActive decides whether SubjectDataExporter prefixes the heading with "#".
                encounterDefinition.ColumnList.Add(new ExcelColumn(variable.VariableId, variable.VariableType, variable.Code, variable.IsActive));
            }

            // Added even when no variable columns pass the filters, so each interval still gets a
            // sheet with its system columns.
            SheetDefinitions.Add(encounterDefinition);
        }

        /// <summary>
        /// sheet definitions only needed for the only Subject sheet
        /// </summary>
        private void AddSubjectSheetDefinition(IEnumerable<IVariableExt> variables)
        {
            // The pseudo id -1 makes the exporter ask for subject-level data with a null interval.
            var definition = new ExcelSheetDefinition(ExcelSheetDefinition.SubjectSheetIntervalId, "Subject");

            // A screening date needs both screening enabled and dates shown; an enrollment date
            // needs only the latter.
            var includeScreeningDate = ProjectValue.AreSubjectsScreened && ProjectValue.ShowScreeningAndEnrollmentDate;
            var includeEnrollmentDate = ProjectValue.ShowScreeningAndEnrollmentDate;
            foreach (var column in SubjectSheetSystemColumns)
            {
                var variable = column.SystemVariable;

                if (!includeScreeningDate && variable == SystemVariableEnum.ScreeningDate)
                {
                    continue;
                }

                if (!includeEnrollmentDate && variable == SystemVariableEnum.EnrollmentDate)
                {
                    continue;
                }

                if (variable == SystemVariableEnum.RewardPoints && !ProjectValue.UseRewards)
                {
                    continue;
                }

                // Reward points is the only system column marked inactive, so it is headed with
                // "#".
                var isActive = column != SubjectImportSystemColumn.RewardPoints;
                // SubjectSheetSystemColumns holds one RewardPoints entry, so this is the only
                // column that can be false here.
                definition.ColumnList.Add(new ExcelColumn(variable.SystemVariableId, column.SystemVariable.VariableType, column.DataExportName, isActive));
            }

            // Login columns go after the system columns and before the variable columns.
            if (IncludeLoginInformation)
            {
                foreach (var column in SubjectSheetLoginColumns)
                {
                    definition.ColumnList.Add(new ExcelColumn(column.SystemVariable.SystemVariableId, column.SystemVariable.VariableType, column.DataExportName, true));
                }
            }

            // Unlike encounter sheets, no group filter applies here: every exportable Subject or
            // ProjectSubject variable becomes a column.
            foreach (var variable in variables)
            {
                if (!IsExportableVariableType(variable.VariableType))
                {
                    continue;
                }
                if (variable.Category == VariableGroupCategory.Subject || 
                    variable.Category == VariableGroupCategory.ProjectSubject)
                {
                    definition.ColumnList.Add(new ExcelColumn(variable.VariableId, variable.VariableType, variable.Code, variable.IsActive));
                }
            }

            SheetDefinitions.Add(definition);
        }

        private void AddSubjectMedicationSheetDefinition()
        {
            if (!IncludeSubjectMedicationSheet)
            {
                return;
            }

            // Carries no columns; the exporter writes this sheet's headings and rows through
            // SubjectMedicationExporter.
            var definition = new ExcelSheetDefinition(ExcelSheetDefinition.SubjectMedicationSheetIntervalId, "SubjectMedication");
            SheetDefinitions.Add(definition);
        }

        private void AddRandomizationSheetDefinition(IList<UserRoleAssignment> projectRoleAssignments)
        {
            // The sheet needs both the project flag and the role check below; failing either
            // leaves it out without any error.
            if (!ProjectValue.UseRandomization)
            {
                return;
            }

            // The randomization sheet needs a ViewSubjectsTreatment role for this specific
            // project, not for any project.
            var canViewSubjectsArms = projectRoleAssignments.Any(a => Equals(a.Role, UserRole.ViewSubjectsTreatment) && a.ProjectId == ProjectValue.ProjectId);
            if (!canViewSubjectsArms)
            {
                return;
            }

            // Like the medication sheet it has no columns; SubjectRandomizationExporter fills it.
            var definition = new ExcelSheetDefinition(ExcelSheetDefinition.RandomizationSheetIntervalId, "Randomization");
            SheetDefinitions.Add(definition);
        }

        /// <summary>
        /// Each run of characters Excel forbids becomes one space, double spaces collapse and the
        /// ends are trimmed: "Visit [1]/Baseline" becomes "Visit  1 Baseline" and then "Visit 1
        /// Baseline".
        /// </summary>
        private static string GetSheetName(string intervalName)
        {
            //remove illegal chars like [ ] / \ etc
            var sheetName = Regex.Replace(intervalName, @"[/\\\*'\?\[\]:]+", " ").Replace("  ", " ").Trim();
            // 31 characters is Excel's sheet name limit.
            if (sheetName.Length > 31)
            {
                // Cutting happens after the trim, so a name cut at a space can end with a trailing
                // space, and two such names are told apart by the set only as written.
                sheetName = sheetName.Substring(0, 31);
            }
            return sheetName;
        }

        /// <summary>
        /// For a CustomEntity interval with rewards on, the result keeps ReferenceId,
        /// EncounterSequence, the reward column and both intersected-encounter columns; only
        /// EncounterDate is dropped.
        /// </summary>
        private bool IncludeSystemColumnForInterval(IntervalType intervalType, SubjectImportSystemColumn column)
        {
            // Fixed intervals have one encounter, so no sequence column; intersected-encounter
            // columns apply only to custom entity intervals.
            if (column == SubjectImportSystemColumn.EncounterSequence && intervalType == IntervalType.Fixed)
            {
                return false;
            }

            if (column == SubjectImportSystemColumn.EncounterDate && intervalType == IntervalType.CustomEntity)
            {
                return false;
            }

            if (column == SubjectImportSystemColumn.IntersectedEncounterName && intervalType != IntervalType.CustomEntity)
            {
                return false;
            }

            if (column == SubjectImportSystemColumn.IntersectedEncounterSequence && intervalType != IntervalType.CustomEntity)
            {
                return false;
            }

            // Reward points follow the same project switch on encounter sheets as on the Subject
            // sheet.
            if (column == SubjectImportSystemColumn.EncounterRewardPoints && !ProjectValue.UseRewards)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Shared by both sheet builders, so a type excluded here appears on no sheet.
        /// </summary>
        private static bool IsExportableVariableType(VariableType variableType)
        {
            // Calculated numerics and document or signature variables are never exported as
            // columns.
            return variableType != VariableType.NumericCalculation && !variableType.IsDocumentOrSignature();
        }

        /// <summary>
        /// Subject-accessible projects always get login columns without any portal query; other
        /// projects get them only if the project has at least one portal.
        /// </summary>
        private bool IncludeLoginInformation
        {
            get
            {
                if (ProjectValue.SubjectAccessible)
                {
                    return true;
                }

                // The portal lookup runs at most once per instance; a null list counts as no
                // portals.
                if (!_havePortals.HasValue)
                {
                    var portals = ServiceLocator<IPortalServices>.Instance.GetList(ProjectValue.ProjectId);
                    // A null list gives null > 0, which is false, so _havePortals is always set
                    // after this line.
                    _havePortals = portals?.Count > 0;
                }

                return _havePortals.Value;
            }
        }

        private bool IncludeSubjectMedicationSheet
        {
            get
            {
                return ProjectValue.IsMedicationInfoShown;
            }
        }

        /// <summary>
        /// Pairs a sheet name and interval id with its columns; a column's position in ColumnList
        /// is its spreadsheet column index in the exporter.
        /// </summary>
        public class ExcelSheetDefinition
        {
            /// <summary>
            /// Negative ids keep these pseudo sheets apart from real interval ids, which are
            /// positive.
            /// </summary>
            public const int SubjectSheetIntervalId = -1;
            /// <summary>
            /// The medication and randomization pseudo ids also pick which exporter writes those
            /// sheets.
            /// </summary>
            public const int SubjectMedicationSheetIntervalId = -2;
            public const int RandomizationSheetIntervalId = -3;

            public IList<ExcelColumn> ColumnList { get; } = new List<ExcelColumn>();

            public ExcelSheetDefinition(int intervalId, string sheetName)
            {
                IntervalId = intervalId;
                SheetName = sheetName;
            }

            public int IntervalId { get; }

            public string SheetName { get; }

            public override string ToString()
            {
                return string.Format("SheetName: {0}; IntervalId: {1}", SheetName, IntervalId);
            }
        }

        /// <summary>
        /// One heading cell and the data under it: VariableId forms the lookup key into the export
        /// data, and VariableType picks how each stored string is written.
        /// </summary>
        public class ExcelColumn
        {
            public string Name { get; set; }

            public VariableType VariableType { get; set; }

            public int VariableId { get; set; }

            public bool IsActive { get; set; }

            public ExcelColumn(int variableId, VariableType variableType, string name, bool isActive)
            {
                Name = name;
                VariableType = variableType;
                VariableId = variableId;
                IsActive = isActive;
            }

            public override string ToString()
            {
                return string.Format("Name: {0}; VariableId: {1}; VariableType: {2}", Name, VariableId, VariableType);
            }
        }
    }
}
