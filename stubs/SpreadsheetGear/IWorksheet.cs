// Stand-in for the SpreadsheetGear library, written from this project's calls (not the vendor's
// code). Only the members the project uses are here; the work is handed on to ClosedXML.
using System.Collections;
using System.Linq;
using System.Text;
using ClosedXML.Excel;
using SpreadsheetGear.Advanced.Cells;

namespace SpreadsheetGear
{
    public interface IWorksheets : IEnumerable
    {
        /// <summary>Zero-based position in the tab order.</summary>
        IWorksheet this[int index] { get; }

        /// <summary>The sheet of that name, or null when there is none.</summary>
        IWorksheet this[string name] { get; }

        /// <summary>Adds an empty sheet after the last one, named "SheetN".</summary>
        IWorksheet Add();
    }

    /// <summary>
    /// A sheet. Rows and columns are zero-based: Cells[0, 0] is A1. A worksheet can be cast to
    /// <see cref="IValues"/> for direct cell access.
    /// </summary>
    public interface IWorksheet
    {
        string Name { get; set; }

        /// <summary>All cells of the sheet.</summary>
        IRange Cells { get; }

        /// <summary>All cells of the sheet, indexed like <see cref="Cells"/>.</summary>
        IRange Range { get; }

        /// <summary>From A1 to the last row and last column holding a value or formula.</summary>
        IRange UsedRange { get; }

        /// <summary>Makes this the selected sheet the workbook opens on.</summary>
        void Select();
    }

    internal sealed class Worksheets : IWorksheets
    {
        private readonly Workbook _workbook;

        internal Worksheets(Workbook workbook)
        {
            _workbook = workbook;
        }

        public IWorksheet this[int index]
        {
            get { return new Worksheet(_workbook.XL.Worksheet(index + 1)); }
        }

        public IWorksheet this[string name]
        {
            get
            {
                IXLWorksheet sheet;
                return _workbook.XL.Worksheets.TryGetWorksheet(name, out sheet) ? new Worksheet(sheet) : null;
            }
        }

        public IWorksheet Add()
        {
            var sheets = _workbook.XL.Worksheets;
            int number = sheets.Count + 1;
            while (sheets.Contains("Sheet" + number))
                number++;
            return new Worksheet(sheets.Add("Sheet" + number));
        }

        public IEnumerator GetEnumerator()
        {
            return _workbook.XL.Worksheets.Select(s => (IWorksheet)new Worksheet(s)).ToList().GetEnumerator();
        }
    }

    internal sealed class Worksheet : IWorksheet, IValues
    {
        internal Worksheet(IXLWorksheet sheet)
        {
            XL = sheet;
        }

        internal IXLWorksheet XL { get; }

        public string Name
        {
            get { return XL.Name; }
            set { XL.Name = value; }
        }

        public IRange Cells
        {
            get { return new Range(XL, 1, 1, XLHelper.MaxRowNumber, XLHelper.MaxColumnNumber); }
        }

        public IRange Range
        {
            get { return Cells; }
        }

        public IRange UsedRange
        {
            get
            {
                var lastRow = XL.LastRowUsed();
                var lastColumn = XL.LastColumnUsed();
                return new Range(XL, 1, 1, lastRow?.RowNumber() ?? 1, lastColumn?.ColumnNumber() ?? 1);
            }
        }

        public void Select()
        {
            foreach (var sheet in XL.Workbook.Worksheets)
                sheet.TabSelected = false;
            XL.TabSelected = true;
            XL.TabActive = true;
        }

        // IValues: direct cell access by zero-based row and column.

        public IValue this[int row, int column]
        {
            get
            {
                var cell = XL.Cell(row + 1, column + 1);
                if (!cell.HasFormula && cell.Value.IsBlank)
                    return null;
                return new Value(cell);
            }
        }

        public void SetText(int row, int column, string text)
        {
            var cell = XL.Cell(row + 1, column + 1);
            if (text == null)
                cell.Value = Blank.Value;
            else
                cell.Value = text;
        }

        public void SetText(int row, int column, StringBuilder text)
        {
            SetText(row, column, text?.ToString());
        }

        public void SetNumber(int row, int column, double number)
        {
            XL.Cell(row + 1, column + 1).Value = number;
        }
    }
}
