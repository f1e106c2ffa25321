/*
 * Renders a subject report template to an HTML fragment once and serves it in several formats.
 * Render caches the fragment in _html and turns on the document footer. The HTML renderer returns
 * the fragment itself. The Excel and Word renderers share one UTF-8 memory stream that wraps the
 * fragment in html and body tags. The PDF renderer builds a file stream from the fragment and
 * DocumentOptions. Both streams are cached on first use, and Reset clears only _html.
 */
using System.IO;
using System.Text;
using CymeVik.Business.ProjectsNS.ReportTemplates;
using CymeVik.Business.Reports;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Reports;
using CymeVik.Web.UI.Reports.Renderers;

namespace CymeVik.Web.UI.BinaryResources
{
	public class SubjectReportProcessor : IReportHtmlRenderer, IReportPdfRenderer, IReportRenderer, IReportExcelRenderer, IReportWordRenderer
	{
		private string _html;
		private MemoryStream _htmlStream;
		private FileStream _pdfStream;

		private readonly SubjectReportTemplate _subjectReportTemplate;


		public ReportDocumentOptions DocumentOptions
		{
			get { return _documentOptions; }
			set { _documentOptions = value; }
		}

		public SubjectReportProcessor(SubjectReportTemplate subjectReportTemplate)
		{
			_subjectReportTemplate = subjectReportTemplate;
		}

		public void Reset()
		{
			_html = null;
		}

		private ReportDocumentOptions _documentOptions = new ReportDocumentOptions();

		public MemoryStream HtmlStream
		{
			get
			{
				if(_htmlStream == null)
				{
					Render();
					// Example: a fragment "<p>x</p>" becomes "<html><body><p>x</p></body></html>"
					// before UTF-8 encoding.
					string htmlString = string.Format("<html><body>{0}</body></html>",_html);
					byte[] bytes = Encoding.UTF8.GetBytes(htmlString);
					_htmlStream = new MemoryStream(bytes);
				}
				return _htmlStream;
			}
		}

		Stream IReportExcelRenderer.Render()
		{
			return HtmlStream;
		}

		Stream IReportWordRenderer.Render()
		{
			return HtmlStream;
		}

		public bool SupportsHtml
		{
			get { return true; }
		}

		Stream IReportPdfRenderer.Render()
		{
			// Render runs before the PDF is built so that _html is filled and ShowFooter is
			// already true when the options reach PdfCreator.
			Render();

			if(_pdfStream == null)
			{
				_pdfStream = PdfCreator.GetStream(null, DocumentOptions, _html);
			}

			return _pdfStream;
		}

		string  IReportHtmlRenderer.Render()
		{
			Render();
			return _html;
		}

		private void Render()
		{
			if(_html != null)
			{
				return;
			}
			
			_html = _subjectReportTemplate.GetReport();
			// This is set only on the first render, because later calls return early while _html
			// is cached.
			DocumentOptions.ShowFooter = true;
		}

		public string ReportName
		{
			get { return _subjectReportTemplate.DisplayName; }
		}

		public StandardReportParameters ReportParameters
		{
			set {}
		}
	}
}
