// Stand-in for the SpreadsheetGear library, written from this project's calls (not the vendor's
// code). Only the members the project uses are here; the work is handed on to ClosedXML.
using System.Text;
using ClosedXML.Excel;

namespace SpreadsheetGear.Advanced.Cells
{
    /// <summary>
    /// Direct cell access on a worksheet (cast an IWorksheet to it), by zero-based row and column.
    /// </summary>
    public interface IValues
    {
        /// <summary>The value of the cell, or null when the cell is empty.</summary>
        IValue this[int row, int column] { get; }

        /// <summary>Stores the text as it is (no number or date parsing); null empties the cell.</summary>
        void SetText(int row, int column, string text);

        void SetText(int row, int column, StringBuilder text);

        void SetNumber(int row, int column, double number);
    }

    public interface IValue
    {
        /// <summary>The text of a text cell; null when the cell holds a number, logical or error.</summary>
        string Text { get; }
    }

    internal sealed class Value : IValue
    {
        internal Value(IXLCell cell)
        {
            var value = cell.Value;
            Text = value.IsText ? value.GetText() : null;
        }

        public string Text { get; }
    }
}
