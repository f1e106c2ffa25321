/*
 * Builds a report response from an executed report. Header, footer and body pass through
 * unchanged, and every style-sheet and script URL is run through application-path expansion.
 */
using System.Collections.Generic;
using System.Web;
using System.Net.Http;
using System.Net.Http.Headers;
using CymeVik.Business.Reports;
using CymeVik.Business.Pdf;
using CymeVik.Common.Core.Utils;
using ReportModel = CymeVik.Web.Services.Models.ReportModel;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models {
	public class ExecutedReportModel:ReportModel {
		public string Footer { get; set; }
		public string Header { get; set; }
		public string Html { get; set; }
		public string Pdf {get;set;}
		public List<string> Scripts { get; set; }

		public List<string> StyleSheets { get; set; }

		public ExecutedReportModel(CymeVikReport report): base(report.ReportTemplateId, report.Name, report.Description) {
			Footer = report.Footer;
			Header = report.Header;
			Html = report.Body;
			StyleSheets = EnsureExpanded(report.StyleSheetUrls);
			Scripts = EnsureExpanded(report.ScriptUrls);
		}

		/// <summary>
		/// Returns a new list in the input order, with one expanded URL per entry. A null list
		/// throws as soon as the loop starts.
		/// </summary>
		private static List<string> EnsureExpanded(List<string> urls) {
			var expandedUrls = new List<string>();
			foreach(var url in urls) {
				expandedUrls.Add(UrlUtils.ExpandApplicationPath(url));
			}
			return expandedUrls;
		}
	}
}
