/*
 * Renders HTML into PDF files or streams through one converter owned by each instance. Every
 * public render method first calls ApplyAllOptions, which pushes page size, orientation, margins
 * and any header or footer into the converter, then converts the HTML. Create and CreateStream use
 * the full documents built by PdfDocumentData, while CreateLegacy uses its raw Body. Layout
 * measurements are strings turned into points by GetPoints, and the two ConvertEnum overloads map
 * the application's enums onto the converter's.
 */
using System.IO;
using System.Web.Security;
using CymeVik.Business.Config;
using CymeVik.Business.Reports;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Common.Core.Utils;
using Winnovative;

namespace CymeVik.Business.Pdf
{
    public class PdfCreator
    {
        /// <summary>
        /// Shared by every render call on this instance; settings written by one ApplyAllOptions
        /// call remain on the converter for the next.
        /// </summary>
        private readonly PdfConverter _pdfConverter;
        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// When a cookie value is given, it is sent under the forms authentication cookie name with
        /// the converter's HTTP requests. This lets pages and resources behind forms login load
        /// while rendering.
        /// </summary>
        public PdfCreator(string authenticationCookie = null)
        {
            _pdfConverter = CreatePdfConverter();

            if (authenticationCookie != null)
            {
                _pdfConverter.HttpRequestCookies.Add(FormsAuthentication.FormsCookieName, authenticationCookie);
            }
        }

        public void Create(string filePath, PdfDocumentData data)
        {
            // Layout, header and footer must be in the converter before the save call renders.
            ApplyAllOptions(data);

            // Trace-level entries hold the complete HTML of each part and are written only when
            // that level is enabled for this logger.
            Logger.Trace("Document Header: \r\n\r\n{0}", data.HeaderHtmlDocument);
            Logger.Trace("Document HTML: \r\n\r\n{0}", data.BodyHtmlDocument);
            Logger.Trace("Document Footer: \r\n\r\n{0}", data.FooterHtmlDocument);

            _pdfConverter.SavePdfFromHtmlStringToFile(data.BodyHtmlDocument, filePath);
        }

        /// <summary>
        /// Same as Create, except the body is the bare Body fragment, without the generated html
        /// element, base tag, stylesheet links or script tags. The header and footer are still the
        /// wrapped documents.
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
        /// Renders to a byte array, writes the bytes into a temporary file and seeks back to 0. The
        /// caller reads from the start and receives the open stream.
        /// </summary>
        public FileStream CreateStream(PdfDocumentData data)
        {
            ApplyAllOptions(data);

            FileStream stream = FileUtils.GetTemporaryFileStream(ApplicationContext.CymeVikDbSettings.PhysicalTempDirectory);
            byte[] bytes = _pdfConverter.GetPdfBytesFromHtmlString(data.BodyHtmlDocument);
            stream.Write(bytes, 0, bytes.Length);
            stream.Seek(0, SeekOrigin.Begin);

            return stream;
        }

        /// <summary>
        /// Only A4, Legal and Letter are mapped; any other PageSize, ModelWallA4X included, throws
        /// InvalidEnumValueException. That is why ApplyPageLayout tests for ModelWallA4X before
        /// calling this.
        /// </summary>
        private static PdfPageSize ConvertEnum(PageSize enumValue)
        {
            switch (enumValue)
            {
                case PageSize.A4:
                    return PdfPageSize.A4;
                case PageSize.Legal:
                    return PdfPageSize.Legal;
                case PageSize.Letter:
                    return PdfPageSize.Letter;
                default:
                    throw new InvalidEnumValueException(enumValue);
            }
        }

        private static PdfPageOrientation ConvertEnum(PageOrientation enumValue)
        {
            switch (enumValue)
            {
                case PageOrientation.Landscape:
                    return PdfPageOrientation.Landscape;
                case PageOrientation.Portrait:
                    return PdfPageOrientation.Portrait;
                default:
                    throw new InvalidEnumValueException(enumValue);
            }
        }

        /// <summary>
        /// Enables JavaScript, so the script tags added by PdfDocumentData run in the page being
        /// converted.
        /// </summary>
        private static PdfConverter CreatePdfConverter()
        {
            var converter = new PdfConverter
            {
                PdfDocumentOptions = {PdfCompressionLevel = PdfCompressionLevel.Normal},
                LicenseKey = "<winnovative-license-key>",
                JavaScriptEnabled = true
            };

            return converter;
        }

        private static int GetPoints(string measurement)
        {
            return new PdfDocumentMeasurement(measurement).Points;
        }

        /// <summary>
        /// Null or empty html returns before the converter is touched, leaving its footer settings
        /// as they were. ShowFooter becomes true only when the height converts to more than zero
        /// points, but the element is added either way.
        /// </summary>
        private void AddFooter(string height, string html)
        {
            if (string.IsNullOrEmpty(html))
            {
                return;
            }

            int heightPoints = GetPoints(height);
            // Relative URLs inside the footer HTML are resolved against this base.
            string baseUrl = ResourceContext.UrlProvider.GetApplicationPathWithIpAddressUrl();

            var footerHtml = new HtmlToPdfVariableElement(0, 0, 0, 0, html, baseUrl, 1024, 0);
            footerHtml.EmbedFonts = true;

            _pdfConverter.PdfDocumentOptions.ShowFooter = heightPoints > 0;
            _pdfConverter.PdfFooterOptions.FooterHeight = heightPoints;
            _pdfConverter.PdfFooterOptions.AddElement(footerHtml);
        }

        /// <summary>
        /// Mirrors AddFooter for the header: nothing happens for empty html, and ShowHeader depends
        /// on the height in points being above zero.
        /// </summary>
        private void AddHeader(string height, string html)
        {
            if (string.IsNullOrEmpty(html))
            {
                return;
            }

            int heightPoints = GetPoints(height);
            string baseUrl = ResourceContext.UrlProvider.GetApplicationPathWithIpAddressUrl();

            var topHtml = new HtmlToPdfVariableElement(0, 0, 0, 0, html, baseUrl, 1024, 0);
            topHtml.EmbedFonts = true;

            _pdfConverter.PdfDocumentOptions.ShowHeader = heightPoints > 0;
            _pdfConverter.PdfHeaderOptions.HeaderHeight = heightPoints;
            _pdfConverter.PdfHeaderOptions.AddElement(topHtml);
        }

        private void ApplyAllOptions(PdfDocumentData data)
        {
            // The layout is applied first, and the header and footer heights are read from the
            // same layout, so a null Layout throws here.
            this.ApplyPageLayout(data.Layout);

            this.AddHeader(data.Layout.HeaderHeight, data.HeaderHtmlDocument);
            this.AddFooter(data.Layout.FooterHeight, data.FooterHtmlDocument);
        }

        private void ApplyPageLayout(PageLayout layout)
        {
            // Stops the converter from splitting an image across a page break.
            _pdfConverter.PdfDocumentOptions.AvoidImageBreak = true;

            // Custom size in points, given in portrait; a landscape orientation swaps them.
            if (layout.PageSize == PageSize.ModelWallA4X) {
                _pdfConverter.PdfDocumentOptions.PdfPageSize = new PdfPageSize(2592, 3456);
            } 
            else {
                _pdfConverter.PdfDocumentOptions.PdfPageSize = ConvertEnum(layout.PageSize);
            }

            // Orientation is set separately from the size, including the custom ModelWallA4X size.
            _pdfConverter.PdfDocumentOptions.PdfPageOrientation = ConvertEnum(layout.PageOrientation);
            _pdfConverter.NavigationTimeout = 120;
            // Each margin string is converted to points on every call, so a later render picks up
            // changed layout values.
            _pdfConverter.PdfDocumentOptions.TopMargin = GetPoints(layout.MarginTop);
            _pdfConverter.PdfDocumentOptions.BottomMargin = GetPoints(layout.MarginBottom);
            _pdfConverter.PdfDocumentOptions.LeftMargin = GetPoints(layout.MarginLeft);
            _pdfConverter.PdfDocumentOptions.RightMargin = GetPoints(layout.MarginRight);
        }
    }
}
