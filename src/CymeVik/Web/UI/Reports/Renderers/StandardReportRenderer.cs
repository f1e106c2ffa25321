/*
 * Wraps a report that must be a report template, handing every render call, Reset and new
 * parameters to an inner MicrosoftReportRenderer. The constructor also fills a set of document
 * options with the report name as header and a footer of project name, date and time. A
 * non-template report fails at construction.
 */
using System.IO;
using CymeVik.Common.Core.Applications;
using CymeVik.Business.Pdf;
using CymeVik.Business.ProjectsNS.ReportTemplates;
using CymeVik.Web.UI.Core;
using System;

namespace CymeVik.Web.UI.Reports.Renderers
{
    public class StandardReportRenderer : IReportHtmlRenderer, IReportPdfRenderer, IReportExcelRenderer
    {
        #region Constructor

        public StandardReportRenderer(Report report, StandardReportParameters reportParameters)
        {
            _report = report;

            DocumentOptions.HeaderHtml = _report.Name;

            // One timestamp feeds both date and time, so they cannot disagree; the footer template
            // gets the project name, short date and short time as format arguments 0, 1 and 2.
            DateTime now = DateTime.Now;
            string footerTemplate = ResourceContext.ResourceProvider.GetText(ResourceType.Entity, "ReportFooter");
            DocumentOptions.FooterText = string.Format(footerTemplate, reportParameters.ProjectName, now.ToShortDateString(), now.ToShortTimeString());
            DocumentOptions.FooterTextFontSize = 8;

            // The footer band is forty points tall, with eight-point text.
            DocumentOptions.FooterHeight = new PdfDocumentMeasurement("40pt");

            if (_report.IsReportTemplate)
            {
                _reportRender = new MicrosoftReportRenderer(_report, reportParameters);
            }
            else
            {
                // Any report whose IsReportTemplate is false throws here, so no instance exists
                // without an inner renderer.
                throw new Exception("Invalid Report: " + _report.Name);
            }
        }

        #endregion

        #region Public Methods

        public void Reset()
        {
            _reportRender.Reset();
        }

        #endregion

        #region IReportRender Members

        Stream IReportPdfRenderer.Render()
        {
            return ((IReportPdfRenderer)_reportRender).Render();
        }

        string IReportHtmlRenderer.Render()
        {
            return ((IReportHtmlRenderer)_reportRender).Render();
        }

        Stream IReportExcelRenderer.Render()
        {
            return ((IReportExcelRenderer)_reportRender).Render();
        }

        #endregion

        #region IReportRenderer members

        public bool SupportsHtml
        { get { return false; } }

        public string ReportName
        { get { return _report.Name; } }

        /// <summary>
        /// New parameters go to the inner renderer, which keeps its cached PDF until Reset is
        /// called.
        /// </summary>
        public StandardReportParameters ReportParameters
        { set { _reportRender.ReportParameters = value; } }

        public IReportRenderer ReportRender
        { get { return _reportRender; } }

        #endregion

        #region Private Methods

        private ReportDocumentOptions DocumentOptions { get; } = new ReportDocumentOptions();

        #endregion

        #region Private Member Variables

        private readonly Report _report;
        private readonly IReportRenderer _reportRender;

        /// <summary>
        /// Created on first access and reused for the life of this renderer.
        /// </summary>
        protected SessionManager SessionManager
        {
            get
            {
                if (_sessionManager == null)
                {
                    _sessionManager = new SessionManager();
                }
                return _sessionManager;
            }
        }

        private SessionManager _sessionManager;

        #endregion
    }
}
