// Stand-in for the SpreadsheetGear library, written from this project's calls (not the vendor's
// code). Only the members the project uses are here; the work is handed on to ClosedXML.
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using ClosedXML.Excel;

namespace SpreadsheetGear
{
    /// <summary>What kind of value a cell's number format shows.</summary>
    public enum NumberFormatType
    {
        General,
        Number,
        Text,
        Date,
        Time,
        DateTime
    }

    /// <summary>
    /// A block of cells. Indexes are zero-based and relative to the block's top-left cell; the
    /// single-cell properties (Value, Text, Entry, HasFormula, NumberFormatType) read its
    /// top-left cell.
    /// </summary>
    public interface IRange
    {
        IRange this[int row, int column] { get; }

        /// <summary>From (row1, column1) to (row2, column2), both corners included.</summary>
        IRange this[int row1, int column1, int row2, int column2] { get; }

        int RowCount { get; }

        int ColumnCount { get; }

        /// <summary>
        /// Number (double), text (string), logical (bool) or null for an empty cell; setting it
        /// sets every cell of the range.
        /// </summary>
        object Value { get; set; }

        /// <summary>The value as displayed, with its number format applied.</summary>
        string Text { get; }

        /// <summary>The value as it would be typed: a formula with its "=", a number without format.</summary>
        string Entry { get; }

        bool HasFormula { get; }

        string NumberFormat { get; set; }

        NumberFormatType NumberFormatType { get; }

        /// <summary>The columns of the range (to AutoFit them).</summary>
        IRange Columns { get; }

        double ColumnWidth { get; set; }

        double RowHeight { get; set; }

        bool WrapText { get; set; }

        IFont Font { get; }

        /// <summary>Fits the column widths to the contents of the range's used cells.</summary>
        void AutoFit();
    }

    public interface IFont
    {
        bool Bold { get; set; }
    }

    internal sealed class Range : IRange, IFont
    {
        private readonly IXLWorksheet _sheet;
        // One-based, inclusive.
        private readonly int _row1, _column1, _row2, _column2;

        internal Range(IXLWorksheet sheet, int row1, int column1, int row2, int column2)
        {
            _sheet = sheet;
            _row1 = row1;
            _column1 = column1;
            _row2 = row2;
            _column2 = column2;
        }

        private IXLCell FirstCell
        {
            get { return _sheet.Cell(_row1, _column1); }
        }

        private IXLRange XLRange
        {
            get { return _sheet.Range(_row1, _column1, _row2, _column2); }
        }

        public IRange this[int row, int column]
        {
            get { return this[row, column, row, column]; }
        }

        public IRange this[int row1, int column1, int row2, int column2]
        {
            get { return new Range(_sheet, _row1 + row1, _column1 + column1, _row1 + row2, _column1 + column2); }
        }

        public int RowCount
        {
            get { return _row2 - _row1 + 1; }
        }

        public int ColumnCount
        {
            get { return _column2 - _column1 + 1; }
        }

        public object Value
        {
            get
            {
                var value = FirstCell.Value;
                switch (value.Type)
                {
                    case XLDataType.Blank:
                        return null;
                    case XLDataType.Text:
                        return value.GetText();
                    case XLDataType.Boolean:
                        return value.GetBoolean();
                    case XLDataType.Error:
                        return value.ToString(CultureInfo.InvariantCulture);
                    default:
                        // Numbers, dates and times are all serial numbers.
                        return value.GetUnifiedNumber();
                }
            }
            set { XLRange.Value = ToCellValue(value); }
        }

        private static XLCellValue ToCellValue(object value)
        {
            switch (value)
            {
                case null:
                    return Blank.Value;
                case string text:
                    return text;
                case bool logical:
                    return logical;
                case DateTime date:
                    return date;
                case TimeSpan time:
                    return time;
                case IConvertible number when !(number is char):
                    return number.ToDouble(CultureInfo.InvariantCulture);
                default:
                    return value.ToString();
            }
        }

        public string Text
        {
            get { return FirstCell.GetFormattedString(CultureInfo.CurrentCulture); }
        }

        public string Entry
        {
            get
            {
                var cell = FirstCell;
                if (cell.HasFormula)
                {
                    var formula = cell.FormulaA1;
                    return formula.StartsWith("=") ? formula : "=" + formula;
                }

                var value = cell.Value;
                switch (value.Type)
                {
                    case XLDataType.Blank:
                        return "";
                    case XLDataType.Text:
                        return value.GetText();
                    case XLDataType.Boolean:
                        return value.GetBoolean() ? "TRUE" : "FALSE";
                    case XLDataType.Number:
                        return value.GetNumber().ToString(CultureInfo.CurrentCulture);
                    case XLDataType.DateTime:
                        var date = value.GetDateTime();
                        return date.ToString(date.TimeOfDay == TimeSpan.Zero ? "d" : "g", CultureInfo.CurrentCulture);
                    default:
                        return value.ToString(CultureInfo.CurrentCulture);
                }
            }
        }

        public bool HasFormula
        {
            get { return FirstCell.HasFormula; }
        }

        public string NumberFormat
        {
            get { return FirstCell.Style.NumberFormat.Format; }
            set { XLRange.Style.NumberFormat.Format = value; }
        }

        public NumberFormatType NumberFormatType
        {
            get
            {
                var numberFormat = FirstCell.Style.NumberFormat;
                return string.IsNullOrEmpty(numberFormat.Format)
                    ? GetBuiltInFormatType(numberFormat.NumberFormatId)
                    : GetFormatType(numberFormat.Format);
            }
        }

        // Ids of Excel's built-in number formats.
        private static NumberFormatType GetBuiltInFormatType(int id)
        {
            if (id <= 0)
                return NumberFormatType.General;
            if (id >= 14 && id <= 17)
                return NumberFormatType.Date;
            if (id == 22)
                return NumberFormatType.DateTime;
            if ((id >= 18 && id <= 21) || (id >= 45 && id <= 47))
                return NumberFormatType.Time;
            if (id == 49)
                return NumberFormatType.Text;
            return NumberFormatType.Number;
        }

        private static NumberFormatType GetFormatType(string format)
        {
            if (format.Equals("General", StringComparison.OrdinalIgnoreCase))
                return NumberFormatType.General;
            // Only the first section counts; quoted text, escaped characters, colours and locales
            // are not format codes.
            string codes = Regex.Replace(format, "\"[^\"]*\"|\\\\.|_.|\\*.", "");
            codes = codes.Split(';')[0];
            bool elapsedTime = Regex.IsMatch(codes, @"\[(h+|m+|s+)\]", RegexOptions.IgnoreCase);
            codes = Regex.Replace(codes, @"\[[^\]]*\]", "").ToLowerInvariant();
            codes = codes.Replace("am/pm", "").Replace("a/p", "");
            if (codes.Trim() == "@")
                return NumberFormatType.Text;

            bool hasTime = elapsedTime || codes.IndexOfAny(new[] { 'h', 's' }) >= 0;
            // "m" is minutes next to hours or seconds, otherwise months.
            bool hasDate = codes.IndexOfAny(new[] { 'y', 'd' }) >= 0 || (codes.IndexOf('m') >= 0 && !hasTime);
            if (hasDate && hasTime)
                return NumberFormatType.DateTime;
            if (hasDate)
                return NumberFormatType.Date;
            if (hasTime)
                return NumberFormatType.Time;
            return NumberFormatType.Number;
        }

        public IRange Columns
        {
            get { return this; }
        }

        public double ColumnWidth
        {
            get { return _sheet.Column(_column1).Width; }
            set
            {
                for (int column = _column1; column <= _column2; column++)
                    _sheet.Column(column).Width = value;
            }
        }

        public double RowHeight
        {
            get { return _row2 == XLHelper.MaxRowNumber ? _sheet.RowHeight : _sheet.Row(_row1).Height; }
            set
            {
                // Rows past the last used one take the sheet's default height.
                int lastRow = _row2;
                if (_row2 == XLHelper.MaxRowNumber)
                {
                    _sheet.RowHeight = value;
                    lastRow = Math.Min(_row2, _sheet.LastRowUsed()?.RowNumber() ?? 0);
                }

                for (int row = _row1; row <= lastRow; row++)
                    _sheet.Row(row).Height = value;
            }
        }

        public bool WrapText
        {
            get { return FirstCell.Style.Alignment.WrapText; }
            set { XLRange.Style.Alignment.WrapText = value; }
        }

        public IFont Font
        {
            get { return this; }
        }

        bool IFont.Bold
        {
            get { return FirstCell.Style.Font.Bold; }
            set { XLRange.Style.Font.Bold = value; }
        }

        public void AutoFit()
        {
            var lastRowUsed = _sheet.LastRowUsed();
            var lastColumnUsed = _sheet.LastColumnUsed();
            if (lastRowUsed == null || lastColumnUsed == null)
                return;

            int lastRow = Math.Min(_row2, lastRowUsed.RowNumber());
            int lastColumn = Math.Min(_column2, lastColumnUsed.ColumnNumber());
            if (lastRow < _row1)
                return;

            for (int column = _column1; column <= lastColumn; column++)
                _sheet.Column(column).AdjustToContents(_row1, lastRow);
        }
    }
}
