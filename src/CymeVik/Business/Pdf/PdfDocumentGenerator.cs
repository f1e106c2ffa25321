/*
 * Turns a PdfDocument's HTML body into a PDF with the Winnovative converter, either saved to a
 * named file or written to a temporary FileStream. Both outputs call ApplyOptions first.
 * ApplyOptions converts the document's margin, header and footer measurements to points, maps the
 * report page size, orientation and alignment enums onto the library's, and attaches the header
 * HTML and footer text. One PdfConverter is created per generator and carries all these settings
 * into the conversion.
 */
using NLog;
using CymeVik.Business.Config;
using CymeVik.Business.Reports;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Common.Core.Utils;
using System.Drawing;
using System.IO;
using Winnovative;
using PageOrientation = Winnovative.PdfPageOrientation;
using PageSize = CymeVik.Business.Reports.PageSize;
namespace CymeVik.Business.Pdf {
    public class PdfDocumentGenerator {
        /// <summary>
        /// Created once in the constructor and configured by ApplyOptions before every conversion.
        /// </summary>
        readonly PdfConverter _pdfConverter;

        public PdfDocument Document { get; private set; }

        public PdfDocumentGenerator(PdfDocument document) {
            Document = document;
            _pdfConverter = CreatePdfConverter();
        }

        /// <summary>
        /// Writes the PDF straight to tempFileName after logging the header, body and footer at
        /// trace level.
        /// </summary>
        public void Create(string tempFileName) {
            ApplyOptions();
            _logger.Trace("Document Header: \r\n\r\n{0}", Document.Header.Html);
            _logger.Trace("Document HTML: \r\n\r\n{0}", Document.DocumentHtml);
            _logger.Trace("Document Footer: \r\n\r\n{0}", Document.Footer.Text);
            _pdfConverter.SavePdfFromHtmlStringToFile(Document.DocumentHtml, tempFileName);
        }
        /// <summary>
        /// Returns a temporary stream holding the PDF bytes, which the caller must dispose.
        /// </summary>
        public FileStream CreateStream() {
            ApplyOptions();
            FileStream pdfStream = FileUtils.GetTemporaryFileStream(Config.ApplicationContext.CymeVikDbSettings.PhysicalTempDirectory);
            byte[] pdfBytes = _pdfConverter.GetPdfBytesFromHtmlString(Document.DocumentHtml);
            pdfStream.Write(pdfBytes, 0, pdfBytes.Length);
            // Rewinds after writing so the caller reads the PDF from its first byte instead of at
            // the end.
            pdfStream.Seek(0, SeekOrigin.Begin);
            return pdfStream;
        }
        void AddFooter() {
            // A null footer text becomes an empty string so the TextElement always gets a string.
            string footer = Document.Footer.Text ?? "";
            int headerHeightPoints = GetPoints(Document.Footer.Height);
            // A footer height of zero points hides the footer, though its text element is still
            // added.
            _pdfConverter.PdfDocumentOptions.ShowFooter = (headerHeightPoints > 0);
            _pdfConverter.PdfFooterOptions.FooterHeight = headerHeightPoints;
            var footerTextElement = new TextElement(0, 0, footer, new Font(new FontFamily("Times New Roman"), 10, GraphicsUnit.Point));
            footerTextElement.TextAlign = ConvertEnum(Document.Footer.HorizontalTextAlignment);
            _pdfConverter.PdfFooterOptions.AddElement(footerTextElement);
        }
        void AddHeader() {
            string headerHtml = Document.Header.Html ?? "";
            int headerHeightPoints = GetPoints(Document.Header.Height);
            // amazon is passed as the base URL against which relative links in the header HTML
            // resolve.
            string amazon = ResourceContext.UrlProvider.GetApplicationPathWithIpAddressUrl();
            var headerHtmlElement = new HtmlToPdfElement(0, 0, 0, headerHeightPoints, headerHtml, amazon, 1024, 0);
            // Scales the header content to fit the header height, and fonts are embedded in the
            // PDF.
            headerHtmlElement.FitHeight = true;
            headerHtmlElement.EmbedFonts = true;
            _pdfConverter.PdfHeaderOptions.AddElement(headerHtmlElement);
            _pdfConverter.PdfDocumentOptions.ShowHeader = (headerHeightPoints > 0);
            _pdfConverter.PdfHeaderOptions.HeaderHeight = headerHeightPoints;
        }
        /// <summary>
        /// Margins and header/footer heights are measurement strings, all turned into points by
        /// GetPoints.
        /// </summary>
        void ApplyOptions() {
            int topMarginPoints = GetPoints(Document.Options.MarginTop);
            int bottomMarginPoints = GetPoints(Document.Options.MarginBottom);
            int leftMarginPoints = GetPoints(Document.Options.MarginLeft);
            int rightMarginPoints = GetPoints(Document.Options.MarginRight);
            _pdfConverter.PdfDocumentOptions.AvoidImageBreak = true;
            // Poster4X3 has no library preset, so its size is built from inches at 72 points each:
            // 36 x 72 = 2592 by 48 x 72 = 3456 points.
            if (Document.Options.PageSize == PageSize.Poster4X3) {
                _pdfConverter.PdfDocumentOptions.PdfPageSize = new PdfPageSize(36 * 72, 48 * 72);
            } else
                _pdfConverter.PdfDocumentOptions.PdfPageSize = ConvertEnum(Document.Options.PageSize);
            _pdfConverter.PdfDocumentOptions.PdfPageOrientation = ConvertEnum(Document.Options.PageOrientation);
            _pdfConverter.NavigationTimeout = 120;
            _pdfConverter.PdfDocumentOptions.TopMargin = topMarginPoints;
            _pdfConverter.PdfDocumentOptions.BottomMargin = bottomMarginPoints;
            _pdfConverter.PdfDocumentOptions.LeftMargin = leftMarginPoints;
            _pdfConverter.PdfDocumentOptions.RightMargin = rightMarginPoints;
            AddHeader();
            AddFooter();
        }
        static PdfPageSize ConvertEnum(PageSize enumValue) {
            switch (enumValue) {
                case PageSize.A4:
                    return Winnovative.PdfPageSize.A4;
                case PageSize.Legal:
                    return Winnovative.PdfPageSize.Legal;
                case PageSize.Letter:
                    return Winnovative.PdfPageSize.Letter;
                // Poster4X3 is handled by ApplyOptions before this is reached; any other unmapped
                // size throws InvalidEnumValueException.
                default:
                    throw new InvalidEnumValueException(enumValue);
            }
        }
        static PageOrientation ConvertEnum(Reports.PageOrientation enumValue) {
            switch (enumValue) {
                case Reports.PageOrientation.Portrait:
                    return PageOrientation.Portrait;
                case Reports.PageOrientation.Landscape:
                    return PageOrientation.Landscape;
                // Any orientation other than portrait or landscape throws
                // InvalidEnumValueException.
                default:
                    throw new InvalidEnumValueException(enumValue);
            }
        }
        static Winnovative.HorizontalTextAlign ConvertEnum(Reports.HorizontalTextAlign enumValue) {
            switch (enumValue) {
                case Reports.HorizontalTextAlign.Left:
                    return Winnovative.HorizontalTextAlign.Left;
                case Reports.HorizontalTextAlign.Center:
                    return Winnovative.HorizontalTextAlign.Center;
                case Reports.HorizontalTextAlign.Right:
                    return Winnovative.HorizontalTextAlign.Right;
                // Only left, center and right alignments map; any other value throws
                // InvalidEnumValueException.
                default:
                    throw new InvalidEnumValueException(enumValue);
            }
        }
        /// <summary>
        /// Sets normal compression and enables JavaScript so scripts in the HTML run during
        /// rendering; page options are left for ApplyOptions.
        /// </summary>
        static PdfConverter CreatePdfConverter() {
            return new PdfConverter
            {
                PdfDocumentOptions = {
                    PdfCompressionLevel = PdfCompressionLevel.Normal
                },
                LicenseKey = "YOUR_WINNOVATIVE_LICENSE_KEY",
                JavaScriptEnabled = true
            };
        }
        int GetPageWidthPoints() {
            float pageWidthInches;
            float pageLengthInches;
            switch (Document.Options.PageSize) {
                case PageSize.A4:
                    pageWidthInches = 8.27f;
                    pageLengthInches = 11.69f;
                    break;
                case PageSize.Legal:
                    pageWidthInches = 8.5f;
                    pageLengthInches = 14;
                    break;
                case PageSize.Letter:
                    pageWidthInches = 8.5f;
                    pageLengthInches = 11;
                    break;
                case PageSize.Poster4X3:
                    pageWidthInches = 36;
                    pageLengthInches = 48;
                    break;
                default:
                    throw new InvalidEnumValueException(Document.Options.PageSize);
            }
            var pageWidthPoints = (int)(pageWidthInches * 72);
            if (Document.Options.PageOrientation == Reports.PageOrientation.Landscape) {
                pageWidthPoints = (int)(pageLengthInches * 72);
            }
            return pageWidthPoints;
        }
        /// <summary>
        /// Parses a measurement string into whole points through PdfDocumentMeasurement.
        /// </summary>
        static int GetPoints(string measurement) {
            return new PdfDocumentMeasurement(measurement).Points;
        }
        void pdfConverter_PrepareRenderPdfPageEvent(PrepareRenderPdfPageParams eventParams) {
            eventParams.Page.ShowHeader = false;
            if (eventParams.PageNumber == 1) {
                if (Document.Header.ShowOnFirstPage) {
                    eventParams.Page.ShowHeader = true;
                }
                if (Document.Footer.ShowOnFirstPage) {
                    eventParams.Page.ShowHeader = true;
                    return;
                }
            } else if (eventParams.PageNumber > 1) {
                eventParams.Page.ShowHeader = true;
                return;
            }
        }
        static readonly Logger _logger = LogManager.GetCurrentClassLogger();
    }
}
