/*
 * Turns HTML into a PDF file or stream with a single configured converter. Each Create,
 * CreateLegacy or CreateStream call first runs ApplyAllOptions, which writes the PageLayout into
 * the converter's page options and then adds the header and footer HTML as elements before
 * rendering. Measurements go through PdfDocumentMeasurement to become whole points, and the report
 * enums are mapped to the converter's own page size and orientation types.
 */
using System.IO;
using System.Web.Security;
using NLog;
using CymeVik.Business.Config;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Common.Core.Utils;
using Winnovative;

namespace CymeVik.Business.Pdf 
{
    public class PdfCreator
    {
        private readonly PdfConverter _pdfConverter;
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        
        /// <summary>
        /// When a cookie value is given, it is sent under the forms authentication cookie name on
        /// the converter's HTTP requests, so pages and resources the converter fetches are
        /// requested with that login.
        /// </summary>
        public PdfCreator(string authenticationCookie = null)
        {
            _pdfConverter = CreatePdfConverter();

            if (authenticationCookie != null)
            {
                _pdfConverter.HttpRequestCookies.Add(FormsAuthentication.FormsCookieName, authenticationCookie);
            }
        }

        /// <summary>
        /// Renders BodyHtmlDocument, which is the body wrapped with base URL, stylesheet and script
        /// tags. Each PdfDocumentData property read rebuilds that page, so the trace call and the
        /// render each build one. Header and footer elements are added to this instance's converter
        /// on every call.
        /// </summary>
        public void Create(string filePath, PdfDocumentData data)
        {
            ApplyAllOptions(data);
            Logger.Trace("Document Header: \r\n\r\n{0}", data.HeaderHtmlDocument);
            Logger.Trace("Document HTML: \r\n\r\n{0}", data.BodyHtmlDocument);
            Logger.Trace("Document Footer: \r\n\r\n{0}", data.FooterHtmlDocument);
            _pdfConverter.SavePdfFromHtmlStringToFile(data.BodyHtmlDocument, filePath);
        }

        /// <summary>
        /// Renders the raw Body string without the wrapper, so no base URL, stylesheets, scripts or
        /// form-field rewriting apply to the body, while the header and footer still use the
        /// wrapped pages.
        /// </summary>
        public void CreateLegacy(string filePath, PdfDocumentData data)
        {
            ApplyAllOptions(data);
            Logger.Trace("Document Header: \r\n\r\n{0}", data.HeaderHtmlDocument);
            Logger.Trace("Document HTML: \r\n\r\n{0}", data.Body);
            Logger.Trace("Document Footer: \r\n\r\n{0}", data.FooterHtmlDocument);
            _pdfConverter.SavePdfFromHtmlStringToFile(data.Body, filePath);
        }

        /// <summary>
        /// Writes the PDF bytes into a temporary file stream and rewinds it to position 0 so the
        /// caller can read from the start; the caller receives the stream still open.
        /// </summary>
        public FileStream CreateStream(PdfDocumentData data)
        {
            ApplyAllOptions(data);

            var pdfFileStram = FileUtils.GetTemporaryFileStream(Config.ApplicationContext.CymeVikDbSettings.PhysicalTempDirectory);

            byte[] pdfBytes = _pdfConverter.GetPdfBytesFromHtmlString(data.BodyHtmlDocument);

            pdfFileStram.Write(pdfBytes, 0, pdfBytes.Length);
            pdfFileStram.Seek(0, SeekOrigin.Begin);

            return pdfFileStram;
        }

        /// <summary>
        /// Poster4X3 has no case here and would throw InvalidEnumValueException, which is why
        /// ApplyPageLayout handles that size before calling this.
        /// </summary>
        private static PdfPageSize ConvertEnum(CymeVik.Business.Reports.PageSize enumValue)
        {
            switch (enumValue)
            {
                case CymeVik.Business.Reports.PageSize.A4:
                    return PdfPageSize.A4;
                case CymeVik.Business.Reports.PageSize.Legal:
                    return PdfPageSize.Legal;
                case CymeVik.Business.Reports.PageSize.Letter:
                    return PdfPageSize.Letter;
                default:
                    throw new InvalidEnumValueException(enumValue);
            }
        }

        private static PdfPageOrientation ConvertEnum(CymeVik.Business.Reports.PageOrientation enumValue)
        {
            switch (enumValue)
            {
                case CymeVik.Business.Reports.PageOrientation.Portrait:
                    return PdfPageOrientation.Portrait;
                case CymeVik.Business.Reports.PageOrientation.Landscape:
                    return PdfPageOrientation.Landscape;
                default:
                    throw new InvalidEnumValueException(enumValue);
            }
        }

        /// <summary>
        /// The print media type makes print stylesheets apply, and JavaScript runs during
        /// rendering.
        /// </summary>
        public static PdfConverter CreatePdfConverter()
        {
            var result = new PdfConverter();
            result.PdfDocumentOptions.PdfCompressionLevel = PdfCompressionLevel.Normal;
            result.LicenseKey = "YOUR_PDF_CONVERTER_LICENSE_KEY";
            result.JavaScriptEnabled = true;
            result.MediaType = "print";
            return result;
        }

        private static int GetPoints(string measurement)
        {
            return new PdfDocumentMeasurement(measurement).Points;
        }

        /// <summary>
        /// With no HTML, the footer options are left untouched. A height of ".25\"" gives 18 points
        /// and turns the footer on, while a height of 0 points turns it off but still adds the
        /// element.
        /// </summary>
        private void AddFooter(string height, string html)
        {
            if (string.IsNullOrEmpty(html))
            {
                return;
            }

            int footerHeight = GetPoints(height);
            // Relative URLs in the header or footer HTML resolve against this application URL.
            string applicationPathWithIpAddressUrl = ResourceContext.UrlProvider.GetApplicationPathWithIpAddressUrl();
            var fileElement = new HtmlToPdfVariableElement(0, 0, 0, 0, html, applicationPathWithIpAddressUrl, 1024, 0);
            fileElement.EmbedFonts = true;

            _pdfConverter.PdfDocumentOptions.ShowFooter = footerHeight > 0;
            _pdfConverter.PdfFooterOptions.FooterHeight = footerHeight;
            _pdfConverter.PdfFooterOptions.AddElement(fileElement);
        }

        private void AddHeader(string height, string html)
        {
            if (string.IsNullOrEmpty(html))
            {
                return;
            }

            int headerHeight = GetPoints(height);
            string applicationPathWithIpAddressUrl = ResourceContext.UrlProvider.GetApplicationPathWithIpAddressUrl();
            var htmlToPdfElement = new HtmlToPdfVariableElement(0, 0, 0, 0, html, applicationPathWithIpAddressUrl, 1024, 0);
            htmlToPdfElement.EmbedFonts = true;

            _pdfConverter.PdfDocumentOptions.ShowHeader = headerHeight > 0;
            _pdfConverter.PdfHeaderOptions.HeaderHeight = headerHeight;
            _pdfConverter.PdfHeaderOptions.AddElement(htmlToPdfElement);
        }

        /// <summary>
        /// The layout is applied first; header and footer heights come from the layout, not from
        /// separate header or footer objects.
        /// </summary>
        private void ApplyAllOptions(PdfDocumentData data)
        {
            ApplyPageLayout(data.Layout);
            AddHeader(data.Layout.HeaderHeight, data.HeaderHtmlDocument);
            AddFooter(data.Layout.FooterHeight, data.FooterHtmlDocument);
        }

        private void ApplyPageLayout(PageLayout layout)
        {
            _pdfConverter.PdfDocumentOptions.AvoidImageBreak = true;

            if (layout.PageSize == CymeVik.Business.Reports.PageSize.Poster4X3)
            {
                // Width and height in points, given in portrait; a landscape orientation swaps them
                _pdfConverter.PdfDocumentOptions.PdfPageSize = new PdfPageSize(2592, 3456);
            }
            else
            {
                _pdfConverter.PdfDocumentOptions.PdfPageSize = ConvertEnum(layout.PageSize);
            }

            _pdfConverter.PdfDocumentOptions.PdfPageOrientation = ConvertEnum(layout.PageOrientation);
            _pdfConverter.NavigationTimeout = 120;

            // Margins become whole points: "0.25\"" gives 18 and "0.5\"" gives 36.
            _pdfConverter.PdfDocumentOptions.TopMargin = GetPoints(layout.MarginTop);
            _pdfConverter.PdfDocumentOptions.BottomMargin = GetPoints(layout.MarginBottom);
            _pdfConverter.PdfDocumentOptions.LeftMargin = GetPoints(layout.MarginLeft);
            _pdfConverter.PdfDocumentOptions.RightMargin = GetPoints(layout.MarginRight);
        }
    }
}
