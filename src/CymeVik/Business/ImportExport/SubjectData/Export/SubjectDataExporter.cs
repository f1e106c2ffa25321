/*
 * Builds an Excel workbook of a project's subject data and writes it to a caller-supplied stream.
 * All sheets are created and given headings first, one per sheet definition. sheetList[i] always
 * pairs with Mappings.SheetDefinitions[i]. Data is then filled per sheet. Medication and
 * randomization sheets are handed to their own exporters, and every other sheet is filled from the
 * subject services' export dictionary. The view is recorded in the same SqlContext, after which
 * date columns are formatted and the workbook is saved.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using CymeVik.Business.Data.Dao.Subjects;
using CymeVik.Business.ImportExport.Medications;
using CymeVik.Business.ImportExport.SubjectData.Import;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.Medications;
using CymeVik.Business.Randomization;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.Subjects;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Security;
using CymeVik.Common.Core.Utils;
using CymeVik.Core.Caches;
using CymeVik.Core.Data;
using CymeVik.Core.Value;
using CymeVik.Data.Core;
using CymeVik.Data.Xsd;
using SpreadsheetGear;
using SpreadsheetGear.Advanced.Cells;

namespace CymeVik.Business.ImportExport.SubjectData.Export
{
    public class SubjectDataExporter
    {
        /// <summary>
        /// Used only to record who viewed the export.
        /// </summary>
        private readonly int _userId;
        private readonly IList<UserRoleAssignment> _projectRoleAssignments;

        public SubjectDataExporter(int userId, int projectId, IList<UserRoleAssignment> projectRoleAssignments)
        {
            _userId = userId;
            Mappings = new SubjectDataExportMapping(projectId, projectRoleAssignments);
            _projectRoleAssignments = projectRoleAssignments;
        }

        internal SubjectDataExportMapping Mappings { get; }

        public Stream Export(Stream stream)
        {
            // Sheets must exist and have headings before the data loop, since that loop indexes
            // sheetList by definition position.
            var workbook = Factory.GetWorkbook();
            var sheetList = new List<IWorksheet>();
            CreateSheetsAndAddHeadings(workbook, sheetList);

            var project = Mappings.ProjectValue;
            using (var context = new SqlContext())
            {
                for (var i = 0; i < Mappings.SheetDefinitions.Count; i++)
                {
                    var definition = Mappings.SheetDefinitions[i];

                    if (definition.IntervalId == SubjectDataExportMapping.ExcelSheetDefinition.SubjectMedicationSheetIntervalId)
                    {
                        SubjectMedicationExporter.WriteData(null, project.CustomerId, project.ProjectId, sheetList[i]);
                        continue;
                    }
                    
                    if (definition.IntervalId == SubjectDataExportMapping.ExcelSheetDefinition.RandomizationSheetIntervalId)
                    {
                        SubjectRandomizationExporter.WriteData(project.ProjectId, _projectRoleAssignments, sheetList[i]);
                        continue;
                    }

                    // The subject sheet requests data with a null interval; any other definition
                    // passes its own interval id.
                    var intervalId = definition.IntervalId != SubjectDataExportMapping.ExcelSheetDefinition.SubjectSheetIntervalId ? (int?)definition.IntervalId : null;
                    var exportData = ServiceLocator<ISubjectServices>.Instance.GetExportData(project.ProjectId, intervalId, context);
                    AddData(exportData, definition.ColumnList, sheetList[i], project.IsSubjectNameExportAllowed, project.IsProjectSpecificIdExportAllowed);
                }

                // Recorded once per export, after every sheet has been filled.
                SubjectDAO.RecordSubjectView(context, _userId, project.ProjectId, null, SubjectViewType.ImportableSubjectDataExport);
            }

            FormatSheets(sheetList);
            workbook.Worksheets[0].Select();
            workbook.SaveToStream(stream, FileFormat.Excel8);
            // Rewound so the caller can read the workbook from the start; this requires a seekable
            // stream.
            stream.Position = 0;
            return stream;
        }

        internal static void AddData(IDictionary<SubjectExportDataKey, string> exportData, IList<SubjectDataExportMapping.ExcelColumn> columnList, IWorksheet worksheet, bool includeName, bool includeProjectSpecificId)
        {
            var fastCellWrite = (IValues)worksheet;
            // Each distinct (SubjectId, EncounterSequence) pair in the keys becomes one row, in
            // the order the keys enumerate. For example, keys for subject 5 at encounters 1 and 2
            // give rows 1 and 2 below the heading.
            var subjectEncounters = exportData.Keys.Select(d => new { d.SubjectId, d.EncounterSequence }).Distinct().ToList();
            for (var i = 0; i < subjectEncounters.Count; i++)
            {
                var subjectEncounter = subjectEncounters[i];
                for (var j = 0; j < columnList.Count; j++)
                {
                    var column = columnList[j];
                    var exportKey = new SubjectExportDataKey(subjectEncounter.SubjectId, column.VariableId, subjectEncounter.EncounterSequence);
                    // A skipped column still keeps its position j, so later columns stay under
                    // their headings and the excluded cell is left blank.
                    if (!includeName && IsNameVariable(exportKey.VariableId))
                    {
                        continue;
                    }

                    if (!includeProjectSpecificId && exportKey.VariableId == SystemVariableEnum.ProjectSpecificId.IntValue)
                    {
                        continue;
                    }

                    string exportValue;
                    // A missing key leaves the cell empty instead of writing a placeholder.
                    if (exportData.TryGetValue(exportKey, out exportValue))
                    {
                        SetValue(i, j, column.VariableType, fastCellWrite, exportValue);
                    }
                }
            }
        }

        private static bool IsNameVariable(int variableId)
        {
            return variableId == SystemVariableEnum.FirstName.IntValue || 
                variableId == SystemVariableEnum.MiddleInitial.IntValue || 
                variableId == SystemVariableEnum.LastName.IntValue;
        }

        private static void SetValue(int rowIndex, int columnIndex, VariableType variableType, IValues values, string value)
        {
            if (String.IsNullOrEmpty(value))
            {
                return;
            }

            // Shifts past the heading row at index 0; AddData passes zero-based data rows.
            rowIndex++;
            if (variableType == VariableType.Checkbox || variableType == VariableType.Numeric || variableType.IsCategorical())
            {
                // Stored numbers are culture-neutral, so they are parsed with the invariant culture.
                values.SetNumber(rowIndex, columnIndex, Double.Parse(value, CultureInfo.InvariantCulture));
            }
            else if (variableType == VariableType.Date)
            {
                // Dates are stored as Excel serial numbers; FormatSheets later applies a date
                // format to these columns so they display as dates.
                var excelFormatDate = ExcelUtils.ExcelNumericDateFromDate(DateUtils.ParseNeutralDate(value));
                values.SetNumber(rowIndex, columnIndex, excelFormatDate);
            }
            else if (variableType.IsTextDocumentOrMemo())
            {
                values.SetText(rowIndex, columnIndex, value);
            }
            else
            {
                // Any type outside these groups stops the whole export rather than being written
                // as text.
                throw new Exception("Unexpected variable type: " + variableType);
            }
        }

        private static void AssertExpectedSheet(SubjectDataExportMapping.ExcelSheetDefinition definition)
        {
            // Positive ids are treated as real intervals. A non-positive id must match one of the
            // three special sheet constants.
            if (definition.IntervalId > 0)
            {
                return;
            }

            if (definition.IntervalId != SubjectDataExportMapping.ExcelSheetDefinition.SubjectSheetIntervalId
                && definition.IntervalId != SubjectDataExportMapping.ExcelSheetDefinition.RandomizationSheetIntervalId
                && definition.IntervalId != SubjectDataExportMapping.ExcelSheetDefinition.SubjectMedicationSheetIntervalId)
            {
                throw new Exception(String.Format("Inconsistent data, have Sheet Definition with an unexpected Interval Id: {0}", definition.IntervalId));
            }
        }

        private void CreateSheetsAndAddHeadings(IWorkbook workbook, List<IWorksheet> sheetList)
        {
            for (var i = 0; i < Mappings.SheetDefinitions.Count; i++)
            {
                var definition = Mappings.SheetDefinitions[i];
                AssertExpectedSheet(definition);
                // A new workbook starts with one sheet, so the first definition reuses it and
                // later definitions append new sheets.
                var worksheet = i == 0 ? workbook.Worksheets[0] : workbook.Worksheets.Add();
                SetSheetStructure(definition, worksheet);
                sheetList.Add(worksheet);
            }
        }

        private void FormatSheets(IList<IWorksheet> sheetList)
        {
            for (var i = 0; i < Mappings.SheetDefinitions.Count; i++)
            {
                var definition = Mappings.SheetDefinitions[i];
                var sheet = sheetList[i];
                for (var columnPos = 0; columnPos < definition.ColumnList.Count; columnPos++)
                {
                    if (definition.ColumnList[columnPos].VariableType == VariableType.Date)
                    {
                        ExcelUtils.FormatColumnAsDate(sheet, columnPos);
                    }
                }

                // Runs after data is written so the column widths fit the actual contents.
                sheet.Cells.Columns.AutoFit();
            }
        }

        private static void SetSheetStructure(SubjectDataExportMapping.ExcelSheetDefinition definition, IWorksheet worksheet)
        {
            // Special sheets get their headings from their own exporters, and this method does not
            // set their names.
            if (definition.IntervalId == SubjectDataExportMapping.ExcelSheetDefinition.SubjectMedicationSheetIntervalId)
            {
                SubjectMedicationExporter.WriteHeaderLine(worksheet);
                return;
            }

            if (definition.IntervalId == SubjectDataExportMapping.ExcelSheetDefinition.RandomizationSheetIntervalId)
            {
                SubjectRandomizationExporter.WriteHeaderLine(worksheet);
                return;
            }

            worksheet.Name = definition.SheetName;
            var fastCellWrite = (IValues)worksheet;
            for (var i = 0; i < definition.ColumnList.Count; i++)
            {
                var column = definition.ColumnList[i];
                // Inactive variables still get a column, but their heading is marked with a
                // leading "#".
                var name = column.IsActive ? column.Name : "#" + column.Name;
                fastCellWrite.SetText(0, i, name);
            }
        }
    }
}
