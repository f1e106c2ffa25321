/*
 * Moves data between SpreadsheetGear worksheets and other forms: it builds a string-typed
 * DataTable from a sheet, converts Excel serial dates to and from DateTime, and applies number
 * formats to column ranges. CreateDataTable drives the table path, where CreateTable reads header
 * row 0 and fills a list with the sheet column index of each kept column. PopulateTable then walks
 * that list by position to copy rows 1 onward into the matching table columns. CreateTable has to
 * run first, since the list it fills is the only map from table columns to sheet columns.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using SpreadsheetGear;

namespace CymeVik.Core.Data
{
    public static class ExcelUtils
    {
        private static readonly DateTime ExcelBaseDate1899 = new DateTime(1899, 12, 30);
        private static readonly DateTime ExcelBaseDate1904 = new DateTime(1904, 1, 1);
        private static readonly DateTime FirstValidDate = new DateTime(1900, 3, 1);

        // Create a DataTable out of a specific sheet in a workbook
        public static DataTable CreateDataTable(IWorkbook workbook, string sheetName)
        {
            IWorksheet workSheet = workbook.Worksheets[sheetName];
            if (workSheet == null)
                return null;

            IList<int> columnNumbers = new List<int>();
            DataTable table = CreateTable(workSheet, columnNumbers);
            // PopulateTable returns at once when CreateTable gave null, so a sheet with no data
            // rows or no usable headers yields null here.
            PopulateTable(table, workSheet, columnNumbers);

            return table;
        }

        public static DataTable CreateTable(IWorksheet sheet, IList<int> columnsToProcess)
        {
            IRange usedRange = sheet.UsedRange;
            // A used range of a single row holds only headers, so no table is built.
            if (usedRange.RowCount <= 1)
                return null;

            var table = new DataTable(sheet.Name);

            for (int i = 0; i < usedRange.ColumnCount; i++)
            {
                SpreadsheetGear.Advanced.Cells.IValue cell = ((SpreadsheetGear.Advanced.Cells.IValues)sheet)[0, i];
                // Skipped columns get no table column, so later ones shift left: headers "Id", "",
                // "#note", "Age" give table columns Id and Age with the list [0, 3].
                if (SkipColumn(cell))
                    continue;

                columnsToProcess.Add(i);

                // Every column is typed string; two kept headers with the same text make the Add
                // throw DuplicateNameException.
                var column = new DataColumn(cell.Text, typeof(string));
                table.Columns.Add(column);
            }

            if (columnsToProcess.Count == 0)
                return null;

            return table;
        }

        public static void PopulateTable(DataTable table, IWorksheet sheet, IList<int> columnNumbers)
        {
            int rowCount = sheet.UsedRange.RowCount;
            if (table == null || rowCount < 2)
                return;

            IRange cells = sheet.Cells;

            for (int i = 1; i < rowCount; i++)
            {
                DataRow row = table.NewRow();
                bool addRow = false;

                int c = -1;
                foreach (int j in columnNumbers)
                {
                    // c is the position in the table and j the sheet column; they advance together
                    // over columnNumbers.
                    c++;

                    IRange cell = cells[i, j];
                    // Formula and date-formatted cells use Text, the formatted display, so the
                    // table gets the computed or formatted value; other cells use Entry, the value
                    // as entered.
                    var value = cell.HasFormula || cell.NumberFormatType == NumberFormatType.Date || cell.NumberFormatType == NumberFormatType.DateTime ? cell.Text : cell.Entry;

                    if (string.IsNullOrEmpty(value))
                        continue;

                    addRow = true;

                    row[c] = value;
                }

                // Rows whose kept cells are all empty are dropped.
                if (!addRow)
                    continue;

                table.Rows.Add(row);
                // AcceptChanges marks the row Unchanged, so the table shows no pending additions.
                row.AcceptChanges();
            }
        }

        internal static IRange GetCell(IWorksheet worksheet, int rowNumber, string columnName)
        {
            for (int i = 0; i < worksheet.UsedRange.ColumnCount; i++)
            {
                // object.Equals matches exactly, so only a string header equal in case and content
                // to columnName is found; otherwise the result is null.
                if (Equals(worksheet.Cells[0, i].Value, columnName))
                    return worksheet.Cells[rowNumber, i];
            }

            return null;
        }

        public static DateTime? DateFromExcelNumericDate(string numericDateString, bool use1904Offset = false)
        {
            if (string.IsNullOrEmpty(numericDateString))
                return null;

            // int.Parse throws FormatException for a fractional serial, such as one carrying a
            // time of day.
            int days = int.Parse(numericDateString);

            // Serial n is n days after the chosen base: serial 0 is the base date itself and
            // serial 1 the following day.
            return use1904Offset ? ExcelBaseDate1904 + TimeSpan.FromDays(days) : ExcelBaseDate1899 + TimeSpan.FromDays(days);
        }

        public static DateTime DateTimeFromExcelNumericDate(IWorkbook workbook, double numericDate)
        {
            // Converts Excel’s serial-number format for a date or time into a DateTime
            return workbook.NumberToDateTime(numericDate);
        }

        public static int ExcelNumericDateFromDate(DateTime date)
        {
            // span.Days drops any time of day and is negative before the base; Excel's 1900 date
            // system counts 1900 as a leap year, which puts its serials one day apart from this
            // count for dates before FirstValidDate.
            TimeSpan span = date - ExcelBaseDate1899;

            // This is an empirically determined correction.
            // http://drupal.org/node/484854
            // http://techsoup.telligent.com/t5/MapXL/INT-function-vs-TRUNC-function/m-p/177
            if (date < FirstValidDate)
                return span.Days - 1;

            return span.Days;
        }

        public static double ExcelNumericDateFromDateTime(IWorkbook workbook, DateTime date)
        {
            // Converts a DateTime to Excel’s serial-number format for a date or time.
            return workbook.DateTimeToNumber(date);
        }

        public static void FormatColumnAsDate(IWorksheet worksheet, int columnNumber)
        {
            int rowCount = worksheet.UsedRange.RowCount;
            if (rowCount <= 1)
                return;

            // The range starts at row 1, below the header, and ends at row rowCount in the one
            // column.
            IRange range = worksheet.Cells[1, columnNumber, rowCount, columnNumber];
            // CurrentInfo follows the calling thread's culture; the fixed pattern is used only
            // when that yields null.
            string shortDatePattern = DateTimeFormatInfo.CurrentInfo?.ShortDatePattern;
            range.NumberFormat = shortDatePattern ?? "yyyy/MM/dd";
        }

        public static void FormatColumn(IWorksheet worksheet, int columnNumber, string format)
        {
            int rowCount = worksheet.UsedRange.RowCount;
            if (rowCount <= 1)
                return;

            worksheet.Cells[1, columnNumber, rowCount, columnNumber].NumberFormat = format;
        }

        public static void FormatCell(IWorksheet worksheet, int rowNumber, int columnNumber, string format)
        {
            // Formats the column span from row 1 down to rowNumber, not only the cell at
            // rowNumber.
            worksheet.Cells[1, columnNumber, rowNumber, columnNumber].NumberFormat = format;
        }

        private static bool SkipColumn(SpreadsheetGear.Advanced.Cells.IValue cell)
        {
            string value = cell?.Text;
            // A missing cell, an empty header or a header starting with # excludes the column.
            return (string.IsNullOrEmpty(value) || value.StartsWith("#"));
        }
    }
}
