/*
 * Renders a subject report template as both HTML and PDF. Calling Render through either interface
 * runs the template once and keeps the HTML plus a PDF stream built from it with the footer shown.
 * Later calls reuse both results until Reset clears them. Report parameters are accepted and
 * discarded.
 */
using System.IO;
using CymeVik.Business.ProjectsNS.ReportTemplates;
using CymeVik.Business.Reports;
using CymeVik.Web.UI.Core;

namespace CymeVik.Web.UI.Reports.Renderers
{
    public class SubjectReportProcessor : IReportHtmlRenderer, IReportPdfRenderer
    {
        private readonly SubjectReportTemplate _subjectReportTemplate;

        public SubjectReportProcessor(SubjectReportTemplate subjectReportTemplate)
        {
            _subjectReportTemplate = subjectReportTemplate;
        }

        private string _html;

        private ReportDocumentOptions _documentOptions = new ReportDocumentOptions();
        private FileStream _pdfStream;
        public ReportDocumentOptions DocumentOptions
        {
            get { return _documentOptions; }
            set { _documentOptions = value; }
        }

        public bool SupportsHtml
        {
            get { return true; }
        }

        public string ReportName
        {
            get { return _subjectReportTemplate.DisplayName; }
        }

        public StandardReportParameters ReportParameters
        {
            set { }
        }

        public void Reset()
        {
            // Both the HTML and the PDF stream are cleared, so the next Render runs the template again.
            _html = null;
            _pdfStream = null;
        }

        Stream IReportPdfRenderer.Render()
        {
            // Either render fills both results, so asking for HTML after PDF, or the other way
            // round, reuses the same run.
            Render();
            return _pdfStream;
        }

        string IReportHtmlRenderer.Render()
        {
            Render();
            return _html;
        }

        private void Render()
        {
            // The PDF stream marks a finished render, so the template is only run once until Reset.
            if (_pdfStream != null)
            {
                return;
            }
            _html = _subjectReportTemplate.GetReport();
            // Sets the footer on whatever options object is current at the time, so a
            // DocumentOptions object supplied by a caller is modified as well.
            DocumentOptions.ShowFooter = true;
            _pdfStream = PdfCreator.GetStream(null, DocumentOptions, _html);
        }
    }
}
