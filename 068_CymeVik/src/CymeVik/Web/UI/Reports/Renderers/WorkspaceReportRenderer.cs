/*
 * Renders a workspace report definition's executable template to HTML and PDF, and serves that
 * HTML, wrapped in a white-background page, as the Excel and Word output. The constructor loads
 * the report definition. The private Render processes the template and builds the PDF in one pass,
 * and both results are kept until Reset clears them. HtmlStream caches its own stream, built on
 * first access from the rendered HTML.
 */
using System.Collections.Generic;
using CymeVik.Business.Managers;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Workspaces;
using System.IO;
using System.Text;
using CymeVik.Web.UI.Navigation;
using CymeVik.Business.Workspaces;

namespace CymeVik.Web.UI.Reports.Renderers
{
    public class WorkspaceReportRenderer : 
        WorkspaceReportTemplateProcessorBase,
        IReportPdfRenderer, 
        IReportHtmlRenderer,
        IReportRenderer,
        IReportWordRenderer, 
        IReportExcelRenderer
    {
        private readonly string _executableTemplate;
        private string _html;
        private MemoryStream _htmlStream;
        private FileStream _pdfStream;
        private readonly ReportDefinition _reportDefinition;
        private readonly string _reportName;

        public MemoryStream HtmlStream
        {
            get
            {
                // The stream is built once, and the same MemoryStream instance is then returned to
                // every caller, so they share one read position until Reset discards it.
                if(_htmlStream == null)
                {
                    Render();
                    string htmlText = string.Format("<html><body style='background: white;'>{0}</body></html>", _html);
                    // GetBytes emits no byte order mark, so the stream starts directly with the
                    // html tag.
                    byte[] htmlByes = Encoding.UTF8.GetBytes(htmlText);
                    _htmlStream = new MemoryStream(htmlByes);
                }
                return _htmlStream;
            }
        }

        public  bool SupportsHtml
        {
            get { return true; }
        }

        public string ReportName
        {
            get { return _reportName; }
        }

        public StandardReportParameters ReportParameters
        {
            // The setter ignores its value, so standard report parameters have no effect on this
            // renderer.
            set{ }
        }

        public WorkspaceReportRenderer(int userId, int workspaceId, int reportDefinitionId, UserRoleEnum role)
            : base(userId, workspaceId, role)
        {
            _reportDefinition = WorkspaceManager.GetReportDefinition(reportDefinitionId, false);
            _executableTemplate = _reportDefinition.ExecutableTemplate;
            _reportName = _reportDefinition.ReportDefinitionName;
        }

        /// <summary>
        /// Clears the HTML, the PDF stream and the HTML stream, so a later Render rebuilds them.
        /// </summary>
        public void Reset()
        {
            _html = null;
            _pdfStream = null;
            _htmlStream = null;
        }

        /// <summary>
        /// Excel and Word both receive the wrapped HTML stream rather than a native document.
        /// </summary>
        Stream IReportExcelRenderer.Render()
        {
            return HtmlStream;
        }

        Stream IReportWordRenderer.Render()
        {
            return HtmlStream;
        }

        Stream IReportPdfRenderer.Render()
        {
            Render();
            return _pdfStream;
        }

        string IReportHtmlRenderer.Render()
        {
            Render();
            return _html;
        }

        /// <summary>
        /// Runs at most once until Reset, guarded by the PDF stream. Both the HTML and the PDF are
        /// produced in the same pass.
        /// </summary>
        private void Render()
        {
            if(_pdfStream != null)
                return;

            string template = _executableTemplate;
            _html = ProcessTemplate(template);
            // ShowFooter is forced on every time a render runs, overriding any value set on
            // DocumentOptions beforehand.
            DocumentOptions.ShowFooter = true;

            List<string> css = new List<string>();

            ParameterCollection pc = new ParameterCollection();
            // The stylesheet URL is built in cookieless mode and made relative before it is handed
            // to the PDF creator with the HTML.
            UrlCreator creator = new UrlCreator("", "~/_content/css/WorkspaceReports.css", pc);
            creator.UseCookielessMode = true;
            css.Add(creator.CreateRelative());

            _pdfStream = PdfCreator.GetStream(css, DocumentOptions, _html);
        }

    }
}
