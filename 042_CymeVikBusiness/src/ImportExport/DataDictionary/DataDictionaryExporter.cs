/*
 * Writes a project's data dictionary to a caller-supplied stream as a workbook with two sheets,
 * "Variables" and "Intervals". Export creates the workbook and fills the variables sheet first. It
 * then passes the variable groups it loaded to the interval export, which needs them to turn group
 * ids into names. Finally it saves the workbook in the Excel 97-2003 format.
 */
using System.Collections.Generic;
using System.IO;
using SpreadsheetGear;
using CymeVik.Business.Intervals;
using CymeVik.Business.Managers;
using CymeVik.Business.Variables;
using CymeVik.Business.ImportExport.Common;
namespace CymeVik.Business.ImportExport.DataDictionary
{
    public class DataDictionaryExporter
    {
        #region FieldBlock

        /// <summary>
        /// Export writes to this stream but does not close or rewind it, so the caller owns it.
        /// </summary>
        private readonly Stream _output;
        private readonly int _projectId;

        #endregion

        #region ConstructorBlock

        public DataDictionaryExporter(int projectId, Stream output)
        {
            _projectId = projectId;
            _output = output;
        }

        #endregion

        public void Export()
        {
            var workbook = Factory.GetWorkbook();
            var variablesSheet = workbook.Worksheets[0];
            variablesSheet.Name = "Variables";
             var intervalsSheet = workbook.Worksheets.Add();
             intervalsSheet.Name = "Intervals";
            // Makes the variables sheet the one shown when the file is opened.
            workbook.WindowInfo.ActiveWorksheet = variablesSheet;
            // Must run before ExportIntervals, because the groups it returns are where the
            // intervals sheet gets its group names.
            var variableGroups = ExportVariables(variablesSheet);
             ExportIntervals(intervalsSheet, variableGroups);

            workbook.SaveToStream(_output, FileFormat.Excel8);
            
        }

        private void ExportIntervals(IWorksheet worksheet,
                                     List<IVariableGroup> variableGroups)
        {
            var intervalVariableGroups = IntervalManager.GetIntervalVariableGroups(_projectId);
            var intervals = IntervalManager.GetIntervals(_projectId);
            IntervalDictionaryExport.Export(worksheet,intervals,intervalVariableGroups,variableGroups);
        }

        private List<IVariableGroup> ExportVariables(IWorksheet worksheet)
        {
            var variableGroups = VariableGroupManager.GetAllCurrentVariableGroupsForProject(_projectId);
            var variables =  VariableManager.GetAllCurrentVariablesForProject(_projectId);
            var pickLists =  VariablePickListElementManager.GetAllCurrentPickListsForProject(_projectId);
            var missingValues =  VariableMissingValueManager.GetAllCurrentMissingValuesForProject(_projectId);
            VariableDictionaryExport.Export(worksheet,variableGroups,variables,pickLists,missingValues);
            return variableGroups;
        }
    }
}
