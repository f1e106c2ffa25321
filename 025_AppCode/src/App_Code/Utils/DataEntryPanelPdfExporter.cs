/*
 * Turns the data entry preview page into a downloadable PDF within the current request. Export
 * runs three steps in order: render the preview page's HTML in-process, build a converter
 * configured from the report options, then convert to a temporary file and stream it back as an
 * attachment. Every step reads HttpContext.Current, so Export must run on a request thread. It
 * also ends the response, so code after it in the calling request does not run.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Web;
using CymeVik.Business.Reports;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Utils;
using Winnovative.WnvHtmlConvert;

namespace App_Code.Utils
{
  /// <summary>
  /// Utility class containing methods to export a Data Entry Panel to PDF format.
  /// </summary>
  public static class DataEntryPanelPdfExporter
  {
    /// <summary>
    /// App-relative path of the page whose output becomes the PDF body.
    /// </summary>
    private const string DataEntryPreviewPageUrl = "~/VariableGroups/DataEntryPreviewPage.aspx";

    /// <summary>
    /// Exports a data entry panel to a PDF file for download.
    /// </summary>
    /// <param name="fileName">The name of the file</param>
    /// <param name="options">Report document options used to overwrite the default PDF settings.</param>
    public static void Export( string fileName, ReportDocumentOptions options )
    {
      string html = GetHtml();
      PdfConverter pdfConverter = GetPdfConverter( options );
      WriteToResponse( pdfConverter, html, fileName );
    }

    private static void AddFooter( PdfConverter pdfConverter, ReportDocumentOptions options )
    {
      pdfConverter.PdfDocumentOptions.ShowFooter = options.ShowFooter;
      // The footer is plain text placed at the area's origin, in 10 pt Times New Roman, with the
      // font embedded and left-aligned. Its height and divider line come from the options.
      pdfConverter.PdfFooterOptions.TextArea = new TextArea( 0, 0, options.FooterText, new Font( new System.Drawing.FontFamily( "Times New Roman" ), 10, GraphicsUnit.Point ) );
      pdfConverter.PdfFooterOptions.TextArea.EmbedTextFont = true;
      pdfConverter.PdfFooterOptions.TextArea.TextAlign = HorizontalTextAlign.Left;
      pdfConverter.PdfFooterOptions.FooterHeight = options.FooterHeight;
      pdfConverter.PdfFooterOptions.DrawFooterLine = options.DrawFooterLine;
    }

    private static void AddHeader( PdfConverter pdfConverter, ReportDocumentOptions options )
    {
      // The current request's absolute URL is passed as the base URL for the header HTML, so
      // relative references in HeaderText resolve against this page.
      String currentPageUrl = HttpContext.Current.Request.Url.AbsoluteUri;

      pdfConverter.PdfDocumentOptions.ShowHeader = options.ShowHeader;
      pdfConverter.PdfHeaderOptions.HeaderHeight = options.HeaderHeight;
      pdfConverter.PdfHeaderOptions.DrawHeaderLine = options.DrawHeaderLine;
      HtmlToPdfArea htmlArea = new HtmlToPdfArea( options.HeaderText, currentPageUrl );
      htmlArea.EmbedFonts = true;
      pdfConverter.PdfHeaderOptions.HtmlToPdfArea = htmlArea;
    }

    private static void ApplyOptions( PdfConverter pdfConverter, ReportDocumentOptions options )
    {
      // Times Roman fonts and Letter portrait pages are fixed. Margins and header and footer
      // visibility, including on the first page, come from the options before the header and
      // footer areas are built.
      pdfConverter.PdfHeaderOptions.HeaderTextFontType = PdfFontType.TimesRoman;
      pdfConverter.PdfFooterOptions.FooterTextFontType = PdfFontType.TimesRoman;
      pdfConverter.PdfFooterOptions.PageNumberTextFontType = PdfFontType.TimesRoman;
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
      AddHeader( pdfConverter, options );
      AddFooter( pdfConverter, options );
    }


    private static string GetHtml()
    {
      HttpServerUtility server = HttpContext.Current.Server;
      using( var sw = new StringWriter() )
      {
        // Server.Execute runs the page in-process and writes its output to the StringWriter.
        // Passing true keeps the current form and query string available to that page.
        server.Execute( DataEntryPreviewPageUrl, sw, true );

        return sw.GetStringBuilder().ToString();
      }
    }

    private static PdfConverter GetPdfConverter( ReportDocumentOptions options )
    {
      PdfConverter pdfConverter = new PdfConverter();
      pdfConverter.PdfDocumentOptions.PdfCompressionLevel = PdfCompressionLevel.Normal;
      pdfConverter.LicenseKey = "YOUR-LICENSE-KEY";
      // Scripts are enabled both for the PDF and for image rendering.
      pdfConverter.ScriptsEnabled = true;
      pdfConverter.ScriptsEnabledInImage = true;
      pdfConverter.InternetSecurityZone = InternetSecurityZone.Trusted;

      ApplyOptions( pdfConverter, options );

      return pdfConverter;
    }

    private static void WriteToResponse( PdfConverter pdfConverter, string html, string fileName )
    {
      HttpResponse response = HttpContext.Current.Response;
      // The PDF is written to a temporary file first and then copied to the response as an
      // attachment named fileName.
      String pdfFilePath = FileUtils.GetTemporaryFileName();
      pdfConverter.SavePdfFromHtmlStringToFile( html, pdfFilePath );
      
      // return the PDF as an attachment
      ResponseUtils.WriteFileToResponse( response, fileName, pdfFilePath, true );

      // Response.End stops the request by throwing, so the temporary file is deleted in finally
      // rather than after the call.
      try
      {
        response.Flush();
        response.End();
      }
      finally
      {
        File.Delete( pdfFilePath );
      }
    }
  }
}
