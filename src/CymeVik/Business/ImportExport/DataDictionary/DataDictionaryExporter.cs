/*
 * Writes a project's data dictionary to a caller-supplied stream as an Open XML workbook with a
 * Variables sheet and an Intervals sheet. Export builds the workbook and fills Variables first,
 * then Intervals. The order matters because the variable groups loaded for the Variables sheet are
 * passed on to the interval export, which matches them against interval groupings.
 */
using System.Collections.Generic;

namespace CymeVik.Business.ImportExport.DataDictionary
{
    public class DataDictionaryExporter
    {
        private readonly System.IO.Stream _output;
        private readonly bool _includeDoubleDataEntryColumn;
        private readonly int _projectId;

        public DataDictionaryExporter(int projectId, bool includeDoubleDataEntryColumn, System.IO.Stream output)
        {
            _projectId = projectId;
            _includeDoubleDataEntryColumn = includeDoubleDataEntryColumn;
            _output = output;
        }

        /// <summary>
        /// The first default worksheet is reused for Variables and a second sheet is added for
        /// Intervals. Variables is made the active sheet, so it is the one selected when the file
        /// opens. Unlike SubjectMedicationExporter.Export, the stream position is not reset after
        /// saving.
        /// </summary>
        public void Export()
        {
            var workbook = SpreadsheetGear.Factory.GetWorkbook();
            var variableSheet = workbook.Worksheets[0];
            variableSheet.Name = "Variables";

            var intervalsSheet = workbook.Worksheets.Add();
            intervalsSheet.Name = "Intervals";

            workbook.WindowInfo.ActiveWorksheet = variableSheet;
            var variableGroups = ExportVariables(variableSheet);
            ExportIntervals(intervalsSheet, variableGroups);

            workbook.SaveToStream(_output, SpreadsheetGear.FileFormat.OpenXMLWorkbook);
        }

        /// <summary>
        /// Combines the project's intervals and interval-to-group links with the groups that
        /// ExportVariables already loaded.
        /// </summary>
        private void ExportIntervals(SpreadsheetGear.IWorksheet worksheet, IList<Variables.IVariableGroup> variableGroups)
        {
            var igs = Managers.IntervalManager.GetIntervalVariableGroups(_projectId);
            var intervals = Managers.IntervalManager.GetIntervals(_projectId);
            IntervalDictionaryExport.Export(worksheet, intervals, igs, variableGroups);
        }

        /// <summary>
        /// Loads the project's current variable groups, variables, pick lists and missing values,
        /// and passes them with the double-data-entry flag to VariableDictionaryExport. It returns
        /// the groups so ExportIntervals can reuse them without querying again.
        /// </summary>
        private List<Variables.IVariableGroup> ExportVariables(SpreadsheetGear.IWorksheet worksheet)
        {
            var variableGroups = Managers.VariableGroupManager.GetAllCurrentVariableGroupsForProject(_projectId);

            var variables = Managers.VariableManager.GetAllCurrentVariablesForProject(_projectId);

            var pickLists = Managers.VariablePickListElementManager.GetAllCurrentPickListsForProject(_projectId);

            var missingValues = Managers.VariableMissingValueManager.GetAllCurrentMissingValuesForProject(_projectId);

            VariableDictionaryExport.Export(worksheet, variableGroups, variables, pickLists, missingValues, _includeDoubleDataEntryColumn);

            return variableGroups;
        }
    }
}
