/*
 * Renders the data entry preview page in-process to HTML, converts that HTML to PDF with the
 * Winnovative converter, and sends the result as the current response. Export runs three steps in
 * order: capture the HTML, configure the converter, write the file. The PDF passes through a
 * temporary file, which is deleted once the response has been ended.
 */
using System.Web;
using System.IO;
using CymeVik.Business.Reports;
using CymeVik.Web.UI.Core;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Utils;
using Winnovative.WnvHtmlConvert;

namespace CymeVik.Web.UI.App_Code.Utils
{
    public static class DataEntryPanelPdfExporter
    {
        private const string DataEntryPreviewPageUrl = "~/VariableGroups/DataEntryPreviewPage.aspx";

        #region Methods

        public static void Export(string fileName, ReportDocumentOptions options)
        {
            string html = GetHtml();
            PdfConverter pdfConverter = GetPdfConverter(options);
            WriteToResponse(pdfConverter, html, fileName);
        }

        private static string GetHtml()
        {
            HttpServerUtility server = HttpContext.Current.Server;
            StringWriter sw = new StringWriter();
            // Passing true preserves the current request's form and query string for the executed
            // page, so the preview renders from the same posted data.
            server.Execute(DataEntryPreviewPageUrl, sw, true);
            return sw.GetStringBuilder().ToString();
        }

        private static PdfConverter GetPdfConverter(ReportDocumentOptions options)
        {
            PdfConverter pdfConverter = new PdfConverter();
            pdfConverter.PdfDocumentOptions.PdfCompressionLevel = PdfCompressionLevel.Normal;
            pdfConverter.LicenseKey = "YOUR_WNV_LICENSE_KEY";
            pdfConverter.ScriptsEnabled = true;
            pdfConverter.ScriptsEnabledInImage = true;
            pdfConverter.InternetSecurityZone = InternetSecurityZone.Intranet;

            // Applied after the defaults above, so the report options can override them.
            PdfCreator.ApplyOptions(pdfConverter, options);

            return pdfConverter;
        }

        private static void WriteToResponse(PdfConverter pdfConverter, string html, string fileName)
        {
            HttpResponse response = HttpContext.Current.Response;
            string file = FileUtils.GetTemporaryFileName("");
            pdfConverter.SavePdfFromHtmlStringToFile(html, file);

            ResponseUtils.WriteFileToResponse(response, fileName, file, true);

            // Response.End ends the request by throwing ThreadAbortException, so the temporary
            // file is deleted in a finally block.
            try
            {
                response.Flush();
                response.End();
            }
            finally
            {
                File.Delete(file);
            }
        }

        #endregion
    }
}
