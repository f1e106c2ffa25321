/*
 * Turns a CymeVikReport's body into HTML, Word, Excel and PDF output. The HTML page is built once
 * from the report body and cached. Word and Excel both hand out fresh copies of that page's UTF-8
 * bytes, taken from a stream cached on first use. PDF rendering first appends external script and
 * style sheet URLs to the report, once per instance, then asks PdfCreator for a new stream.
 */
using CymeVik.Common.Core.Utils;
using CymeVik.Business.Config;
using CymeVik.Business.Pdf;
using CymeVik.Business.Reports;
using CymeVik.Web.UI.Navigation;
using System.Collections.Generic;
using System.IO;
using System.Text;
using CymeVik.Common.Core;

namespace CymeVik.Web.UI.Reports.Renderers
{
    public class CymeVikReportRenderer : IReportPdfRenderer, IReportHtmlRenderer, IReportWordRenderer, IReportExcelRenderer
    {
        #region Constructor

        public CymeVikReportRenderer(CymeVikReport report, IList<string> scriptPaths, IList<string> styleSheetPaths)
        {
            _report = report;
            _scriptPaths = scriptPaths;
            _styleSheetPaths = styleSheetPaths;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Clears only the HTML string. The cached HTML stream stays, so Word and Excel output keep
        /// returning their first content.
        /// </summary>
        public void Reset()
        {
            _html = null;
        }

        #endregion

        #region IReportRenderer Members

        Stream IReportExcelRenderer.Render()
        {
            // Returns a fresh MemoryStream over the cached bytes on every call, positioned at the start.
            return new MemoryStream(HtmlStream.ToArray());
        }

        /// <summary>
        /// Word output is the same HTML bytes as Excel output; ToArray copies the whole buffer
        /// whatever the cached stream's position.
        /// </summary>
        Stream IReportWordRenderer.Render()
        {
            return new MemoryStream(HtmlStream.ToArray());
        }

        Stream IReportPdfRenderer.Render()
        {
            // Clearing the previous stream makes RenderPdf build a new PDF on each call instead of
            // returning the earlier one.
            _pdfStream = null;
            RenderPdf();
            return _pdfStream;
        }

        string IReportHtmlRenderer.Render()
        {
            return Html;
        }

        #endregion

        #region IReportRenderer Properties

        public bool SupportsHtml
        {
            get { return _supportsHtml; }
            set { _supportsHtml = value; }
        }

        public string ReportName
        { get { return _report.Name; } }

        /// <summary>
        /// The value is ignored; output depends only on the report and the paths given to the
        /// constructor.
        /// </summary>
        public StandardReportParameters ReportParameters
        { set { } }

        private bool _supportsHtml = true;

        #endregion

        #region Private Properties

        private string Html
        {
            get
            {
                // Built lazily; a body of "<p>x</p>" becomes that markup inside an html and body
                // pair with a white background.
                if (_html == null)
                {
                    _html = "<html><body style='background: white;'>" + _report.Body + "</body></html>";
                }
                return _html;
            }
        }

        public MemoryStream HtmlStream
        {
            get
            {
                // Built from the HTML the first time only, so later changes to the report body do
                // not reach Word or Excel output.
                if (_htmlStream == null)
                {
                    byte[] data = Encoding.UTF8.GetBytes(Html);
                    _htmlStream = new MemoryStream(data);
                }
                return _htmlStream;
            }
        }

        #endregion

        #region RenderPdf

        private void RenderPdf()
        {
            // Always false when reached through IReportPdfRenderer.Render, which nulls the field
            // first.
            if (_pdfStream != null)
            {
                return;
            }

            AddUrlsToReport();

            var pdfCreator = new PdfCreator(null);
            _pdfStream = pdfCreator.CreateStream(_report);
        }

        #endregion

        #region Add Urls To Report

        private void AddUrlsToReport()
        {
            if (_areUrlsSetOnReport)
            {
                return;
            }

            // Set before the loops, so repeated PDF renders do not add the same URLs to the report
            // twice, and a failure part-way is not retried.
            _areUrlsSetOnReport = true;

            if (_scriptPaths != null && _scriptPaths.Count > 0)
            {
                foreach (var path in _scriptPaths)
                {
                    // Each path gets its own ParameterCollection built with the current
                    // EncryptParameters setting, and the external URL from a cookieless UrlCreator
                    // is appended to the script URLs; a null or empty list adds nothing.
                    var parameters = new ParameterCollection(ApplicationContext.CymeVikSettings.EncryptParameters);
                    var urlCreator = new UrlCreator("", path, parameters) { UseCookielessMode = true};
                    _report.ScriptUrls.Add(urlCreator.CreateExternal());
                }
            }

            if (_styleSheetPaths != null && _styleSheetPaths.Count > 0)
            {
                foreach (var path in _styleSheetPaths)
                {
                    // Style sheets follow the same steps, in list order, into StyleSheetUrls.
                    var parameters = new ParameterCollection(ApplicationContext.CymeVikSettings.EncryptParameters);
                    var urlCreator = new UrlCreator("", path, parameters) { UseCookielessMode = true };
                    _report.StyleSheetUrls.Add(urlCreator.CreateExternal());
                }
            }
        }

        #endregion

        #region Private Member Variables

        private bool _areUrlsSetOnReport;
        private string _html;
        private MemoryStream _htmlStream;
        private FileStream _pdfStream;
        private readonly CymeVikReport _report;
        private readonly IList<string> _scriptPaths;
        private readonly IList<string> _styleSheetPaths;

        #endregion
    }
}
