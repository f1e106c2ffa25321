/*
 * Builds a SpreadsheetGear workbook from lists of objects, using reflection to turn each public
 * property of a type into one column. Each AddWorksheet call names a sheet, then runs three steps
 * in order. AddHeader writes row 0 and records which columns hold dates or date-times. AddData
 * writes one row per object from row 1 on. FormatWorksheet applies number formats to the recorded
 * columns and autofits. The date-column lists are instance state shared across those steps and
 * cleared at the start of each sheet. Save writes the whole workbook as OpenXML and rewinds the
 * stream.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using SpreadsheetGear;
using SpreadsheetGear.Advanced.Cells;
using CymeVik.Common.Core.DataTypes;
using IWorkbook = SpreadsheetGear.IWorkbook;
using IWorksheet = SpreadsheetGear.IWorksheet;
using CymeVik.Core.Data;

namespace CymeVik.Business.Core.Excel
{
    public class ExcelCreator
    {
        /// <summary>
        /// The workbook is created with the instance, and the first AddWorksheet call renames and
        /// fills its Worksheets[0] instead of adding a sheet.
        /// </summary>
        public IWorkbook Workbook { get; } = Factory.GetWorkbook();

        /// <summary>
        /// The leading space matters: this is appended to _dateFormat for date-time columns, giving
        /// e.g. "MM/dd/yyyy hh:mm:ss AM/PM" with the default format.
        /// </summary>
        private const string TimeFormat = " hh:mm:ss AM/PM";

        private readonly string _dateFormat;
        /// <summary>
        /// Starts at 1 so that only the first AddWorksheet call reuses the workbook's existing
        /// sheet; every later call adds a new one.
        /// </summary>
        private int _worksheetCount = 1;

        /// <summary>
        /// Zero-based column indexes that AddHeader fills and FormatWorksheet reads; they describe
        /// only the sheet currently being built.
        /// </summary>
        private readonly IList<int> _dateColumns = new List<int>();
        private readonly IList<int> _dateTimeColumns = new List<int>();

        public ExcelCreator(string dateFormat = null)
        {
            // A null or empty argument falls back to month/day/year; the chosen format is used for
            // both date and date-time columns.
            _dateFormat = String.IsNullOrEmpty(dateFormat) ? "MM/dd/yyyy" : dateFormat;
        }

        public void AddWorksheet(string sheetName, Type dataObjectType,
            IEnumerable<object> dataObjects,
            IDictionary<string, string> propertyToColumnNameMap)
        {
            // Without clearing, date columns of an earlier sheet would be formatted again on this
            // one.
            _dateColumns.Clear();
            _dateTimeColumns.Clear();

            IWorksheet worksheet = AddWorksheet(sheetName);

            // The header and every data row index this same array, so column i is always property
            // i in GetProperties order.
            PropertyInfo[] dataProperties = dataObjectType.GetProperties();

            // AddHeader must run before FormatWorksheet, because it is what fills the date-column
            // lists.
            AddHeader(worksheet, dataProperties, propertyToColumnNameMap);
            AddData(worksheet, dataProperties, dataObjects);
            FormatWorksheet(worksheet);
        }

        public void Save(System.IO.Stream stream)
        {
            Workbook.SaveToStream(stream, FileFormat.OpenXMLWorkbook);
            // Rewound so the caller can read the file from the start; this needs a seekable
            // stream.
            stream.Position = 0;
        }

        public void AddData(IWorksheet worksheet,
            PropertyInfo[] dataProperties, IEnumerable<object> dataObjects)
        {
            // Row 0 holds the header, so data starts at row 1; an empty sequence leaves a sheet
            // with only the header.
            int rowNumber = 1;
            foreach (object dataObject in dataObjects)
            {
                AddDataLine(worksheet, rowNumber, dataProperties, dataObject);

                rowNumber++;
            }
        }

        private void AddDataLine(IWorksheet worksheet, int rowNumber,
            PropertyInfo[] dataProperties, object dataObject)
        {
            for (int columnNumber = 0; columnNumber < dataProperties.Length; columnNumber++)
            {
                object value = dataProperties[columnNumber].GetValue(dataObject);

                // Null property values leave the cell empty rather than writing text.
                if (value == null)
                {
                    continue;
                }

                SetValue(worksheet, rowNumber, columnNumber, value);
            }
        }

        private void AddHeader(IWorksheet worksheet, PropertyInfo[] dataProperties,
            IDictionary<string, string> propertyToColumnNameMap)
        {
            // SetText on this interface writes by zero-based row and column, matching the property
            // indexes.
            IValues worksheetValues = (IValues)worksheet;

            for (int i = 0; i < dataProperties.Length; i++)
            {
                PropertyInfo propertyInfo = dataProperties[i];

                // Properties typed DateTime, DateTime? or CymeVikDate get the plain date format,
                // and CymeVikDateTime gets date plus TimeFormat; all other types get no number
                // format.
                if (propertyInfo.PropertyType == typeof(DateTime) ||
                    propertyInfo.PropertyType == typeof(DateTime?) ||
                    propertyInfo.PropertyType == typeof(CymeVikDate))
                {
                    _dateColumns.Add(i);
                }
                else if (propertyInfo.PropertyType == typeof(CymeVikDateTime))
                {
                    _dateTimeColumns.Add(i);
                }

                string propertyName = propertyInfo.Name;

                // A null map, or a property missing from it, uses the property name as the header
                // text.
                if (propertyToColumnNameMap == null ||
                    !propertyToColumnNameMap.TryGetValue(propertyName, out string columnName))
                {
                    columnName = propertyName;
                }

                worksheetValues.SetText(0, i, columnName);
            }
        }

        private IWorksheet AddWorksheet(string sheetName)
        {
            IWorksheet worksheet = (_worksheetCount == 1) ? Workbook.Worksheets[0] : Workbook.Worksheets.Add();

            _worksheetCount++;

            worksheet.Name = sheetName;

            return worksheet;
        }

        private void FormatWorksheet(IWorksheet worksheet)
        {
            foreach (int dateColumn in _dateColumns)
            {
                ExcelUtils.FormatColumn(worksheet, dateColumn, _dateFormat);
            }

            foreach (int dateTimeColumn in _dateTimeColumns)
            {
                ExcelUtils.FormatColumn(worksheet, dateTimeColumn, _dateFormat + TimeFormat);
            }

            // Runs after the number formats are applied, so column widths fit the formatted text.
            worksheet.UsedRange.Columns.AutoFit();
        }

        private void SetValue(IWorksheet worksheet, int rowNumber, int columnNumber, object value)
        {
            if (value == null)
            {
                return;
            }

            // A boxed DateTime? reports DateTime here, so nullable dates take the date branch;
            // types with no branch, such as long or decimal, are written as text.
            Type valueType = value.GetType();

            IValues worksheetValues = (IValues)worksheet;

            if (valueType == typeof(int))
            {
                worksheetValues.SetNumber(rowNumber, columnNumber, (double)(int)value);
            }
            else if (valueType == typeof(double))
            {
                worksheetValues.SetNumber(rowNumber, columnNumber, (double)value);
            }
            else if (valueType == typeof(DateTime) ||
                     valueType == typeof(CymeVikDate))
            {
                // The date is converted to an int serial number, so only a whole-day value is
                // stored in the cell.
                int excelDate = ExcelUtils.ExcelNumericDateFromDate(value is CymeVikDate cymeVikDate ? (DateTime)cymeVikDate : (DateTime)value);

                worksheetValues.SetNumber(rowNumber, columnNumber, (double)excelDate);

                // If I don't explicitly format these cells, they still appear
                // as dates in the spreadsheet, but are not recognized as dates
                // by other Excel functions (i.e. Min/Max/Avg).
                //
                ExcelUtils.FormatCell(worksheet, rowNumber, columnNumber, _dateFormat);
            }
            else if (valueType == typeof(CymeVikDateTime))
            {
                // This value is converted with the workbook's own date settings and gets no cell
                // format here; its column gets the date-time format in FormatWorksheet.
                var asDate = ((CymeVikDateTime) value).DateTime;

                var excelDate = ExcelUtils.ExcelNumericDateFromDateTime(Workbook, asDate.DateTime);

                worksheetValues.SetNumber(rowNumber, columnNumber, excelDate);
            }
            else
            {
                // Any other type, including strings, bools and enums, is written as its ToString
                // text.
                worksheetValues.SetText(rowNumber, columnNumber,
                    value.ToString());
            }
        }
    }
}
