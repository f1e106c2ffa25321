/*
 * Renders one CymeVikReport to HTML, Word, Excel and PDF through explicit interface
 * implementations. The HTML forms share one lazily built page that wraps the report body, and Word
 * and Excel receive copies of its UTF-8 bytes. Before building the PDF with PdfCreator, PDF
 * rendering adds script and stylesheet URLs to the report, once per renderer.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using CymeVik.Business.Config;
using CymeVik.Business.Pdf;
using CymeVik.Business.Reports;
using CymeVik.Common.Core;
using CymeVik.Web.UI.Navigation;

namespace CymeVik.Web.UI.Reports.Renderers
{
	public class CymeVikReportRenderer : IReportPdfRenderer, IReportRenderer, IReportHtmlRenderer, IReportWordRenderer, IReportExcelRenderer
	{
		#region Fields

		private bool _areUrlsSetOnReport;
		private string _html;
		private bool _supportsHtml = true;
		private MemoryStream _htmlStream;

		private FileStream _pdfStream;
		private readonly CymeVikReport _report;
		private readonly IList<string> _scriptPaths;
		private readonly IList<string> _styleSheetPaths;

		#endregion Fields

		#region Properties

		/// <summary>
		/// Built on first read and cached until Reset clears it.
		/// </summary>
		private string Html
		{
			get
			{
				if(_html == null)
				{
					_html = string.Format("<html><body style='background: white;'>{0}</body></html>", _report.Body);
				}
				return _html;
			}
		}

		/// <summary>
		/// Created once from the Html string and kept for the renderer's lifetime; Reset leaves it
		/// in place.
		/// </summary>
		public MemoryStream HtmlStream
		{
			get
			{
				if(_htmlStream == null)
				{
					var bytes = Encoding.UTF8.GetBytes(Html);
					_htmlStream = new MemoryStream(bytes);
				}
				return _htmlStream;
			}
		}

		public bool SupportsHtml
		{
			get => _supportsHtml;
			set => _supportsHtml = value;
		}

		public string ReportName => _report.Name;

		public StandardReportParameters ReportParameters
		{
			set
			{
			}
		}

		#endregion Properties

		#region Constructors

		public CymeVikReportRenderer(CymeVikReport report, IList<string> scriptPaths, IList<string> styleSheetPaths)
		{
			_report = report;
			_scriptPaths = scriptPaths;
			_styleSheetPaths = styleSheetPaths;
		}

		#endregion Constructors

		#region Methods

		public void Reset()
		{
			_html = null;
		}

		Stream IReportExcelRenderer.Render()
		{
			// ToArray copies the whole buffer whatever the current position, so each caller gets
			// its own stream starting at position zero.
			return new MemoryStream(HtmlStream.ToArray());
		}

		Stream IReportWordRenderer.Render()
		{
			return new MemoryStream(HtmlStream.ToArray());
		}

		/// <summary>
		/// The PDF is created again on each call, so every caller gets a stream of its own.
		/// </summary>
		Stream IReportPdfRenderer.Render()
		{
			_pdfStream = null;
			RenderPdf();
			return _pdfStream;
		}

		string IReportHtmlRenderer.Render()
		{
			return Html;
		}

		private void RenderPdf()
		{
			// Guards against repeat calls, but the PDF Render path clears the field first, so that
			// path always rebuilds.
			if(_pdfStream != null)
			{
				return;
			}

			AddUrlsToReport();
			var creator = new PdfCreator(null);
			_pdfStream = creator.CreateStream(_report);
		}

		private void AddUrlsToReport()
		{
			if(_areUrlsSetOnReport)
			{
				return;
			}
			// Set before the URLs are added, so they are appended only once even when several PDFs
			// are rendered.
			_areUrlsSetOnReport = true;

			if(_scriptPaths != null && _scriptPaths.Count > 0)
			{
				foreach(var scriptPath in _scriptPaths)
				{
					// A new parameter collection is made for each path, using the application-wide
					// encryption setting.
					var parameters = new ParameterCollection(ApplicationContext.CymeVikSettings.EncryptParameters);
					var url = new UrlCreator("", scriptPath, parameters) { UseCookielessMode = true }.CreateExternal();
					_report.ScriptUrls.Add(url);
				}
			}

			if(_styleSheetPaths != null && _styleSheetPaths.Count > 0)
			{
				foreach(var stylesheetPath in _styleSheetPaths)
				{
					var parameters = new ParameterCollection(ApplicationContext.CymeVikSettings.EncryptParameters);
					var url = new UrlCreator("", stylesheetPath, parameters) { UseCookielessMode = true }.CreateExternal();
					_report.StyleSheetUrls.Add(url);
				}
			}
		}

		#endregion Methods
	}
}
