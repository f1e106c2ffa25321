/*
 * Renders an HTML fragment to PDF with the Winnovative converter. GetBytes wraps the fragment in a
 * full page whose base URL is the site host and whose head links the given stylesheets. It then
 * configures a fresh converter, either from the report options or with fixed margins of 20, and
 * converts the page. GetStream writes the same bytes into a temporary file stream for callers that
 * need a stream rather than an array.
 */
using System.Collections.Generic;
using CymeVik.Business.Reports;
using Winnovative.WnvHtmlConvert;
using CymeVik.Common.Core.Utils;
using System.Text;
using CymeVik.Web.UI.Utils;
using System.IO;

namespace CymeVik.Web.UI.Core
{
    public static class PdfCreator
    {
        public static byte[] GetBytes(IList<string> styleSheets, ReportDocumentOptions options, string html)
        {
            PdfConverter pdfConverter = GetPdfConverter();

            // Without options only the four margins are set; page size, orientation, header,
            // footer and fonts keep the converter's defaults.
            if (options == null)
            {
                pdfConverter.PdfDocumentOptions.LeftMargin = 20;
                pdfConverter.PdfDocumentOptions.TopMargin = 20;
                pdfConverter.PdfDocumentOptions.RightMargin = 20;
                pdfConverter.PdfDocumentOptions.BottomMargin = 20;
            }
            else
            {
                ApplyOptions(pdfConverter, options);
            }
            
            StringBuilder styleSheetBuilder = new StringBuilder();
            if (styleSheets != null)
            {
                // Each path is made absolute by UrlUtils.CreateExternalUrl and becomes one link
                // tag, in list order. For example, two entries give two link tags, one after the
                // other. A null list adds no links.
                foreach (string styleSheet in styleSheets)
                {
                    string link = UrlUtils.CreateExternalUrl(styleSheet);
                    styleSheetBuilder.AppendFormat("<link rel='stylesheet' type='text/css' href='{0}'>", link);
                }
            }

            // The base element makes relative image and link URLs in the fragment resolve against
            // the site host. The converter receives only a string, so it has no other way to know
            // that host.
            string htmlPage = string.Format("<html><head><base HREF='{0}'>{1}</head><body>{2}</body></html>", UrlUtils.CreateHostUrl(), styleSheetBuilder, html);

            byte[] bytes = pdfConverter.GetPdfBytesFromHtmlString(htmlPage);

            return bytes;
        }

        public static FileStream GetStream(IList<string> styleSheets, ReportDocumentOptions options, string html)
        {
            // The stream comes back positioned after the written bytes, so a caller must seek to
            // the start before reading it.
            FileStream stream = FileUtils.GetTemporaryFileStream();
            byte[] bytes = GetBytes(styleSheets, options, html);
            stream.Write(bytes, 0, bytes.Length);
            return stream;
        }
        
        private static void ApplyOptions(PdfConverter pdfConverter, ReportDocumentOptions options)
        {
            // When options are given, the page is always Letter portrait, and header, footer and
            // page-number text use Helvetica. The options supply the margins and the header and
            // footer content.
            pdfConverter.PdfHeaderOptions.HeaderTextFontType = PdfFontType.Helvetica;
            pdfConverter.PdfFooterOptions.FooterTextFontType = PdfFontType.Helvetica;
            pdfConverter.PdfFooterOptions.PageNumberTextFontType = PdfFontType.Helvetica;

            pdfConverter.PdfDocumentOptions.PdfPageSize = PdfPageSize.Letter;
            pdfConverter.PdfDocumentOptions.PdfPageOrientation = PDFPageOrientation.Portrait;
            pdfConverter.PdfDocumentOptions.LeftMargin = options.LeftMargin;
            pdfConverter.PdfDocumentOptions.TopMargin = options.TopMargin;
            pdfConverter.PdfDocumentOptions.RightMargin = options.RightMargin;
            pdfConverter.PdfDocumentOptions.BottomMargin = options.BottomMargin;
            pdfConverter.PdfDocumentOptions.ShowHeader = options.ShowHeader;
            pdfConverter.PdfDocumentOptions.ShowFooter = options.ShowFooter;

            pdfConverter.PdfHeaderOptions.ShowOnFirstPage = options.ShowHeaderOnFirstPage;
            pdfConverter.PdfFooterOptions.ShowOnFirstPage = options.ShowFooterOnFirstPage;

            pdfConverter.PdfHeaderOptions.HeaderBackColor = options.HeaderBackColor;
            pdfConverter.PdfHeaderOptions.HeaderHeight = options.HeaderHeight;
            pdfConverter.PdfHeaderOptions.HeaderText = options.HeaderText;
            pdfConverter.PdfHeaderOptions.HeaderTextColor = options.HeaderTextColor;
            pdfConverter.PdfHeaderOptions.HeaderTextFontSize = options.HeaderTextFontSize;
            pdfConverter.PdfHeaderOptions.HeaderSubtitleText = options.HeaderSubtitleText;
            pdfConverter.PdfHeaderOptions.HeaderSubtitleTextColor = options.HeaderSubtitleTextColor;
            pdfConverter.PdfHeaderOptions.HeaderSubtitleTextFontSize = options.HeaderSubtitleTextFontSize;
            pdfConverter.PdfHeaderOptions.DrawHeaderLine = options.DrawHeaderLine;


            pdfConverter.PdfFooterOptions.PageNumberTextFontSize = options.FooterTextFontSize;
            pdfConverter.PdfFooterOptions.FooterBackColor = options.FooterBackColor;
            pdfConverter.PdfFooterOptions.FooterText = options.FooterText;
            pdfConverter.PdfFooterOptions.FooterTextColor = options.FooterTextColor;
            pdfConverter.PdfFooterOptions.FooterTextFontSize = options.FooterTextFontSize;
            pdfConverter.PdfFooterOptions.FooterHeight = options.FooterHeight;
            pdfConverter.PdfFooterOptions.PageNumberText = options.PageNumberText;
            pdfConverter.PdfFooterOptions.DrawFooterLine = options.DrawFooterLine;
            pdfConverter.PdfFooterOptions.ShowPageNumber = options.ShowPageNumber;

        }

        /// <summary>
        /// A new converter on each call means no settings carry over between conversions;
        /// compression is set to Normal.
        /// </summary>
        private static PdfConverter GetPdfConverter()
        {
            return new PdfConverter
                    {
                        PdfDocumentOptions = {PdfCompressionLevel = PdfCompressionLevel.Normal},
                        LicenseKey = "YOUR_PDF_CONVERTER_LICENSE_KEY"
                    };
        }
    }
}
