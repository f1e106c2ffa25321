/*
 * Builds an Excel workbook from lists of objects, one worksheet per AddWorksheet call, with a
 * header row of column names and one row per object. Properties are read by reflection in
 * GetProperties order, which fixes each column index for the header, the data and the formatting
 * alike. The date column indexes collected while writing the header are shared state that
 * FormatWorksheet reads, so they are reset for each sheet. Save writes the workbook as OpenXML to
 * a stream.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using SpreadsheetGear;
using SpreadsheetGear.Advanced.Cells;
using CymeVik.Common.Core.DataTypes;
using CymeVik.Core.Data;

namespace CymeVik.Business.Core.Excel
{
    public class ExcelCreator
    {
        private const string TimeFormat = " hh:mm:ss AM/PM";
        /// <summary>
        /// Column indexes of DateTime or DateTime? properties, and of TimeZoneDateTime properties,
        /// for the sheet being built; AddWorksheet clears both lists before use.
        /// </summary>
        private readonly IList<int> _dateColumns = new List<int>();
        private readonly IList<int> _dateTimeColumns = new List<int>();
        private readonly string _dateFormat;
        /// <summary>
        /// Starts at 1 so the first sheet reuses the workbook's existing first worksheet; later
        /// calls add a new one.
        /// </summary>
        private int _worksheetCount = 1;
        public IWorkbook Workbook { get; } = Factory.GetWorkbook();

        public ExcelCreator(string dateFormat = null)
        {
            // A null or empty format falls back to MM/dd/yyyy.
            _dateFormat = String.IsNullOrEmpty(dateFormat) ? "MM/dd/yyyy" : dateFormat;
        }

        public void AddWorksheet(string sheetName, Type dataObjectType, IEnumerable<Object> dataObjects, IDictionary<string, string> propertyToColumnNameMap)
        {
            _dateColumns.Clear();
            _dateTimeColumns.Clear();
            var worksheet = AddWorksheet(sheetName);
            var dataProperties = dataObjectType.GetProperties();
            AddHeader(worksheet, dataProperties, propertyToColumnNameMap);
            AddData(worksheet, dataProperties, dataObjects);
            FormatWorksheet(worksheet);
        }

        public void Save(Stream stream)
        {
            Workbook.SaveToStream(stream, FileFormat.OpenXMLWorkbook);
            // Rewound so the caller can read the saved workbook from the start, which needs a
            // seekable stream.
            stream.Position = 0;
        }

        #region private methods

        /// <summary>
        /// Row 0 holds the header, so the first object goes to row 1.
        /// </summary>
        public void AddData(IWorksheet worksheet, PropertyInfo[] dataProperties, IEnumerable<Object> dataObjects)
        {
            int rowNumber = 1;
            foreach (var dataObject in dataObjects)
            {
                AddDataLine(worksheet, rowNumber++, dataProperties, dataObject);
            }
        }

        private void AddDataLine(IWorksheet worksheet, int rowNumber, PropertyInfo[] dataProperties, Object dataObject)
        {
            for (int i = 0; i < dataProperties.Length; i++)
            {
                var property = dataProperties[i];
                // A null property value leaves its cell empty.
                var value = property.GetValue(dataObject);
                if (value == null)
                {
                    continue;
                }
                SetValue(worksheet, rowNumber, i, value);
            }
        }

        /// <summary>
        /// Header text comes from the map when the map has the property name, and otherwise is the
        /// property name itself.
        /// </summary>
        private void AddHeader(IWorksheet worksheet, PropertyInfo[] dataProperties, IDictionary<string, string> propertyToColumnNameMap)
        {
            var values = (IValues)worksheet;
            for (int i = 0; i < dataProperties.Length; i++)
            {
                var property = dataProperties[i];
                if (property.PropertyType == typeof(DateTime) ||
                    property.PropertyType == typeof(DateTime?))
                {
                    _dateColumns.Add(i);
                }
                else if (property.PropertyType == typeof (TimeZoneDateTime))
                {
                    _dateTimeColumns.Add(i);
                }

                var propertyName = property.Name;
                string columnName;
                if (propertyToColumnNameMap == null ||
                    !propertyToColumnNameMap.TryGetValue(propertyName, out columnName))
                {
                    columnName = propertyName;
                }
                values.SetText(0, i, columnName);
            }
        }

        private IWorksheet AddWorksheet(string sheetName)
        {
            var worksheet = _worksheetCount == 1 ? Workbook.Worksheets[0] : Workbook.Worksheets.Add();
            _worksheetCount++;
            worksheet.Name = sheetName;
            return worksheet;
        }

        private void FormatWorksheet(IWorksheet worksheet)
        {
            foreach (var column in _dateColumns)
            {
                ExcelUtils.FormatColumn(worksheet, column, _dateFormat);
            }
            foreach (var column in _dateTimeColumns)
            {
                // Date-and-time columns append the time pattern; for example, the default gives
                // MM/dd/yyyy hh:mm:ss AM/PM.
                ExcelUtils.FormatColumn(worksheet, column, _dateFormat + TimeFormat);
            }
            worksheet.UsedRange.Columns.AutoFit();
        }

        /// <summary>
        /// Dispatches on the runtime type. A boxed DateTime? arrives as DateTime and takes that
        /// branch, while Int64, Decimal and any other type not listed is written as text via
        /// ToString.
        /// </summary>
        private void SetValue(IWorksheet worksheet, int rowNumber, int columnNumber, object value)
        {
            if (value == null)
            {
                return;
            }
            var type = value.GetType();
            var values = (IValues)worksheet;
            if (type == typeof(Int32))
            {
                values.SetNumber(rowNumber, columnNumber, (int)value);
            }
            else if (type == typeof(Double))
            {
                values.SetNumber(rowNumber, columnNumber, (Double)value);
            }
            else if (type == typeof(DateTime))
            {
                // The cast to int drops any time of day, so a serial such as 45000.75 is stored as
                // 45000.
                var date = (int)ExcelUtils.ExcelNumericDateFromDate((DateTime)value);
                values.SetNumber(rowNumber, columnNumber, date);
                ExcelUtils.FormatCell(worksheet, rowNumber, columnNumber, _dateFormat);
            }
            else if (type == typeof(TimeZoneDateTime))
            {
                var date = ExcelUtils.ExcelNumericDateFromDateTime(Workbook, ((TimeZoneDateTime)value).Value);
                values.SetNumber(rowNumber, columnNumber, date);
            }
            else
            {
                values.SetText(rowNumber, columnNumber, value.ToString());
            }
        }
        #endregion
    }
}
