/*
 * Builds an Excel workbook of a project's subject data and writes it to a caller-supplied stream
 * in Open XML format. Export first creates one worksheet per sheet definition, checking their
 * order and writing headings. It then fills each sheet in the same index order: the medication
 * sheet is written by SubjectMedicationExporter, and the subject sheet and each interval sheet get
 * values from the subject service, which AddData and SetValue place into cells. One SQL context is
 * shared by every data fetch and by the recording of the export, and is disposed afterwards. Date
 * columns are then formatted, columns auto-fit and the first sheet selected before saving.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using SpreadsheetGear;
using SpreadsheetGear.Advanced.Cells;
using CymeVik.Business.Data.Dao.Subjects;
using CymeVik.Business.ImportExport.Medications;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Core.Data;
using CymeVik.Core.Value;
using CymeVik.Data.Core;

namespace CymeVik.Business.ImportExport.SubjectData.Export
{
    public class SubjectDataExporter
    {
        /// <summary>
        /// Sentinel interval ids in sheet definitions: -1 marks the subject sheet, which is
        /// exported with a null interval, and -2 marks the subject medication sheet; real intervals
        /// are positive, as AssertExpectedSheet requires.
        /// </summary>
        private const int SubjectInterval = -1;
        private const int SubjectMedicationInterval = -2;

        /// <summary>
        /// Built from the constructor's project id; supplies the project value and the ordered
        /// sheet definitions, which every step indexes in parallel with the worksheet list.
        /// </summary>
        private readonly SubjectDataExportMapping _mappings;
        private readonly int _userId;

        internal SubjectDataExportMapping Mappings
        {
            get { return _mappings; }
        }

        public SubjectDataExporter(int userId, int projectId)
        {
            _userId = userId;
            _mappings = new SubjectDataExportMapping(projectId);
        }

        /// <summary>
        /// Writes into the given stream and returns that same stream rewound to position 0, so the
        /// caller can read the workbook at once.
        /// </summary>
        public Stream Export(Stream stream)
        {
            IWorkbook workbook = Factory.GetWorkbook();
            List<IWorksheet> sheetList = new List<IWorksheet>();
            // Afterwards sheetList[i] belongs to SheetDefinitions[i]; the fill loop and
            // FormatSheets both rely on this pairing.
            CreateSheetsAndAddHeadings(workbook, sheetList);

            // add the study information in the appropriate sheets
            ProjectValue projectValue = _mappings.ProjectValue;
            bool includeName = projectValue.IsSubjectNameExportAllowed;
            bool includeProjectSpecificId = projectValue.IsProjectSpecificIdExportAllowed;
            // Shared by all GetExportData calls and by RecordSubjectView, so the data reads and
            // the export record use one context.
            var context = new SqlContext(false, (IsolationLevel?)null);
            try
            {
                for (int i = 0; i < _mappings.SheetDefinitions.Count; i++)
                {
                    SubjectDataExportMapping.ExcelSheetDefinition definition = _mappings.SheetDefinitions[i];

                    if (definition.IntervalId == SubjectMedicationInterval)
                    {
                        SubjectMedicationExporter.WriteData(null, projectValue.CustomerId, projectValue.ProjectId, sheetList[i]);
                    }
                    else
                    {
                        // The subject sheet's -1 becomes a null interval so the service returns
                        // subject-level data; an interval sheet with id 7 requests interval 7.
                        int? intervalId = (definition.IntervalId == SubjectInterval)
                            ? (int?)null
                            : (int?)definition.IntervalId;
                        IDictionary<SubjectExportDataKey, string> exportData = ServiceLocator<ISubjectServices>.Instance.GetExportData(projectValue.ProjectId, intervalId, context);
                        AddData(exportData, definition.ColumnList, sheetList[i], includeName, includeProjectSpecificId);
                    }
                }

                // record the export of everything at once
                SubjectDAO.RecordSubjectView(context, _userId, projectValue.ProjectId, UserActionKind.Export);
            }
            finally
            {
                // Disposed even when a fetch or the export record throws, in which case no
                // workbook is saved.
                if (context != null)
                    context.Dispose();
            }

            // Runs after the data is written so AutoFit sizes columns to the actual values.
            FormatSheets(sheetList);

            // select the subject worksheet for display
            workbook.Worksheets[0].Select();
            // Saved only after the first sheet is selected, so the subject sheet is the one shown
            // when the file opens.
            workbook.SaveToStream(stream, FileFormat.OpenXMLWorkbook);
            stream.Position = 0;

            return stream;
        }

        /// <summary>
        /// Writes one row per distinct subject and encounter pair, in the order first met among the
        /// dictionary keys, and one column per mapping column. Column j is the position in
        /// columnList, so a skipped name or project-specific id column leaves empty cells instead
        /// of shifting later columns left.
        /// </summary>
        internal static void AddData(IDictionary<SubjectExportDataKey, string> exportData, IList<SubjectDataExportMapping.ExcelColumn> columnList, 
            IWorksheet worksheet, bool includeName, bool includeProjectSpecificId)
        {
            IValues values = (IValues)worksheet;

            // distinct subject and encounter pairs, one row each
            var subjectList = exportData.Keys.Select(d => new { subjectId = d.SubjectId, encounterSequence = d.EncounterSequence }).Distinct().ToList();

            // Row index i is 0-based and SetValue adds one for the heading row, so the pair at
            // index 1 lands in zero-based row 2.
            for (int i = 0; i < subjectList.Count; i++)
            {
                var pair = subjectList[i];

                // we construct the map so we can have both subject and encounter variables in the export
                for (int j = 0; j < columnList.Count; j++)
                {
                    SubjectDataExportMapping.ExcelColumn column = columnList[j];
                    // A key with no entry in exportData leaves its cell blank.
                    SubjectExportDataKey key = new SubjectExportDataKey(pair.subjectId, column.VariableId, pair.encounterSequence);

                    // First name, middle initial and last name are left out unless the project
                    // allows name export.
                    if (!includeName && IsNameVariable(key.VariableId))
                    {
                        continue;
                    }
                    else if (!includeProjectSpecificId && (key.VariableId == SystemVariableEnum.ProjectSpecificId.IntValue))
                    {
                        continue;
                    }

                    string value;
                    if (exportData.TryGetValue(key, out value))
                    {
                        SetValue(i, j, column.VariableType, values, value);
                    }
                }
            }
        }

        private static bool IsNameVariable(int variableId)
        {
            return (variableId == SystemVariableEnum.FirstName.IntValue || variableId == SystemVariableEnum.MiddleInitial.IntValue ||
                variableId == SystemVariableEnum.LastName.IntValue);
        }

        /// <summary>
        /// Null or empty values leave the cell blank. Checkbox, numeric and categorical values must
        /// parse as invariant-culture doubles or double.Parse throws. Dates become Excel serial
        /// numbers, which FormatSheets later formats as dates. Text, document and memo types are
        /// written as text, and any other type throws.
        /// </summary>
        private static void SetValue(int rowIndex, int columnIndex, VariableType variableType, IValues values, string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return;
            }

            // the first row holds the column headings
            rowIndex++;

            if (variableType == VariableType.Checkbox || variableType == VariableType.Numeric || variableType.IsCategorical())
            {
                // Invariant culture means "2.5" is stored as 2.5 whatever the server's culture.
                values.SetNumber(rowIndex, columnIndex, double.Parse(value, CultureInfo.InvariantCulture));
            }
            else if (variableType == VariableType.Date)
            {
                DateTime tempDate = DateUtils.ParseNeutralDate(value);
                int tempDateValue = ExcelUtils.ExcelNumericDateFromDate(tempDate);
                values.SetNumber(rowIndex, columnIndex, (double)tempDateValue);
            }
            else if (variableType.IsTextDocumentOrMemo())
            {
                values.SetText(rowIndex, columnIndex, value);
            }
            else
            {
                throw new Exception("Unexpected variable type: " + variableType);
            }
        }

        /// <summary>
        /// Enforces sheet order. Index 0 must be the subject sheet (-1). Index 1 may be the
        /// medication sheet (-2) or a positive interval. Index 2 and later must be positive
        /// intervals, so a medication sheet anywhere but index 1 throws.
        /// </summary>
        private static void AssertExpectedSheet(int index, SubjectDataExportMapping.ExcelSheetDefinition definition)
        {
            if (index == 0 && definition.IntervalId != SubjectInterval)
            {
                throw new Exception("Inconsistent data, expected Subject Sheet Definition, but definition interval id was " + definition.IntervalId);
            }

            if (index >= 1)
            {
                if (definition.IntervalId <= 0 && definition.IntervalId != SubjectMedicationInterval)
                {
                    throw new Exception("Inconsistent data, expected a Sheet Definition for an interval, but definition interval id was " +
                        definition.IntervalId);
                }
            }

            if (index >= 2)
            {
                if (definition.IntervalId <= 0)
                {
                    throw new Exception("Inconsistent data, expected a Sheet Definition for an interval, but definition interval id was " +
                        definition.IntervalId);
                }
            }
        }

        private void CreateSheetsAndAddHeadings(IWorkbook workbook, List<IWorksheet> sheetList)
        {
            for (int i = 0; i < _mappings.SheetDefinitions.Count; i++)
            {
                SubjectDataExportMapping.ExcelSheetDefinition definition = _mappings.SheetDefinitions[i];

                // Checked before any sheet is added, so a bad definition order throws before data
                // is fetched.
                AssertExpectedSheet(i, definition);

                // the new workbook's first worksheet is used for the subject sheet
                IWorksheet worksheet = (i == 0) ? workbook.Worksheets[0] : workbook.Worksheets.Add();

                SetSheetStructure(definition, worksheet);
                sheetList.Add(worksheet);
            }
        }

        /// <summary>
        /// Date formatting uses the same column index j at which AddData and SetSheetStructure
        /// place each column.
        /// </summary>
        private void FormatSheets(IList<IWorksheet> sheetList)
        {
            for (int i = 0; i < _mappings.SheetDefinitions.Count; i++)
            {
                SubjectDataExportMapping.ExcelSheetDefinition definition = _mappings.SheetDefinitions[i];
                IWorksheet worksheet = sheetList[i];
                for (int j = 0; j < definition.ColumnList.Count; j++)
                {
                    if (definition.ColumnList[j].VariableType == VariableType.Date)
                    {
                        ExcelUtils.FormatColumnAsDate(worksheet, j);
                    }
                }

                worksheet.Cells.Columns.AutoFit();
            }
        }

        private static void SetSheetStructure(SubjectDataExportMapping.ExcelSheetDefinition definition, IWorksheet worksheet)
        {
            if (definition.IntervalId == SubjectMedicationInterval)
            {
                // the medication sheet writes its own headings
                SubjectMedicationExporter.WriteHeaderLine(worksheet);
            }
            else
            {
                worksheet.Name = definition.SheetName;

                IValues values = (IValues)worksheet;

                // the column headings go in the first row
                for (int i = 0; i < definition.ColumnList.Count; i++)
                {
                    SubjectDataExportMapping.ExcelColumn column = definition.ColumnList[i];
                    // Headings fill row 0, which is why SetValue shifts data rows down by one.
                    values.SetText(0, i, column.Name);
                }
            }
        }
    }
}
