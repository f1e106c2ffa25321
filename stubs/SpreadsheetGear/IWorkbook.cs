// Stand-in for the SpreadsheetGear library, written from this project's calls (not the vendor's
// code). Only the members the project uses are here; the work is handed on to ClosedXML.
using System;
using System.IO;
using System.Linq;
using ClosedXML.Excel;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;

namespace SpreadsheetGear
{
    public enum FileFormat
    {
        /// <summary>Excel 97-2003 (.xls). ClosedXML cannot write that format, so .xlsx is written.</summary>
        Excel8,
        /// <summary>Excel workbook (.xlsx).</summary>
        OpenXMLWorkbook,
        /// <summary>Excel macro-enabled workbook (.xlsm).</summary>
        OpenXMLWorkbookMacroEnabled
    }

    public interface IWorkbook
    {
        IWorksheets Worksheets { get; }

        IWorkbookWindowInfo WindowInfo { get; }

        void SaveToStream(Stream stream, FileFormat fileFormat);

        /// <summary>Converts a serial date number (1900 date system) to a DateTime.</summary>
        DateTime NumberToDateTime(double serialDate);

        /// <summary>Converts a DateTime to a serial date number (1900 date system).</summary>
        double DateTimeToNumber(DateTime dateTime);
    }

    public interface IWorkbookWindowInfo
    {
        /// <summary>The sheet the workbook opens on.</summary>
        IWorksheet ActiveWorksheet { get; set; }
    }

    internal sealed class Workbook : IWorkbook, IWorkbookWindowInfo
    {
        internal Workbook(XLWorkbook workbook)
        {
            XL = workbook;
        }

        internal XLWorkbook XL { get; }

        internal static Workbook CreateNew()
        {
            var workbook = new XLWorkbook();
            workbook.Worksheets.Add("Sheet1");
            return new Workbook(workbook);
        }

        public IWorksheets Worksheets
        {
            get { return new Worksheets(this); }
        }

        public IWorkbookWindowInfo WindowInfo
        {
            get { return this; }
        }

        public IWorksheet ActiveWorksheet
        {
            get
            {
                var sheet = XL.Worksheets.FirstOrDefault(w => w.TabActive) ?? XL.Worksheets.First();
                return new Worksheet(sheet);
            }
            set { value.Select(); }
        }

        public void SaveToStream(Stream stream, FileFormat fileFormat)
        {
            // ClosedXML reads the last saved image again when the workbook is saved next, so the
            // buffer is left open.
            var buffer = new MemoryStream();
            XL.SaveAs(new KeepOpenStream(buffer));
            var output = buffer;
            if (fileFormat == FileFormat.OpenXMLWorkbookMacroEnabled)
            {
                output = new MemoryStream();
                buffer.Position = 0;
                buffer.CopyTo(output);
                using (var document = SpreadsheetDocument.Open(new KeepOpenStream(output), true))
                {
                    document.ChangeDocumentType(SpreadsheetDocumentType.MacroEnabledWorkbook);
                }
            }

            output.Position = 0;
            output.CopyTo(stream);
        }

        // Before 1 March 1900 a serial number is one less than the OLE Automation date of the same
        // day, as the 1900 date system counts a 29 February 1900 that did not exist.
        public DateTime NumberToDateTime(double serialDate)
        {
            return DateTime.FromOADate(serialDate >= 1 && serialDate < 60 ? serialDate + 1 : serialDate);
        }

        public double DateTimeToNumber(DateTime dateTime)
        {
            double serialDate = dateTime.ToOADate();
            return serialDate >= 2 && serialDate < 61 ? serialDate - 1 : serialDate;
        }
    }
}
