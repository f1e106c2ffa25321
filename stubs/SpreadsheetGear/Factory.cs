// Stand-in for the SpreadsheetGear library, written from this project's calls (not the vendor's
// code). Only the members the project uses are here; the work is handed on to ClosedXML.
using System.IO;
using ClosedXML.Excel;

namespace SpreadsheetGear
{
    /// <summary>
    /// Creates and opens workbooks. A new workbook holds one empty sheet, "Sheet1".
    /// </summary>
    public static class Factory
    {
        public static IWorkbook GetWorkbook()
        {
            return Workbook.CreateNew();
        }

        /// <summary>Opens an .xlsx/.xlsm file from disk.</summary>
        public static IWorkbook GetWorkbook(string fileName)
        {
            return new Workbook(new XLWorkbook(fileName));
        }

        public static IWorkbookSet GetWorkbookSet()
        {
            return new WorkbookSet();
        }
    }

    public interface IWorkbookSet
    {
        IWorkbooks Workbooks { get; }
    }

    public interface IWorkbooks
    {
        /// <summary>Adds a new workbook holding one empty sheet.</summary>
        IWorkbook Add();

        /// <summary>Opens an .xlsx/.xlsm workbook from a stream.</summary>
        IWorkbook OpenFromStream(Stream stream);
    }

    internal sealed class WorkbookSet : IWorkbookSet, IWorkbooks
    {
        public IWorkbooks Workbooks
        {
            get { return this; }
        }

        public IWorkbook Add()
        {
            return Workbook.CreateNew();
        }

        public IWorkbook OpenFromStream(Stream stream)
        {
            // ClosedXML reads the stream again when the workbook is saved, and needs to seek in
            // it, so it gets a copy of its own.
            var copy = new MemoryStream();
            stream.CopyTo(copy);
            copy.Position = 0;

            return new Workbook(new XLWorkbook(new KeepOpenStream(copy)));
        }
    }
}
