/*
 * Wraps a renderer's HTML fragment, inserted as-is, in a complete page that links the workspace
 * reports stylesheet and has a white body. It returns the page as UTF-8 bytes in a MemoryStream
 * positioned at its start.
 */
using System;
using System.IO;
using System.Text;
using System.Web;
using System.Web.UI;

namespace CymeVik.Web.UI.Reports.Renderers
{
	public static class IReportHtmlRendererExtensions
	{
		public static MemoryStream CreateMemoryStream(this IReportHtmlRenderer renderer) {
			var content = VirtualPathUtility.ToAbsolute("~/_content/css/WorkspaceReports.css");
			var cssString = String.Format(@"<link href='{0}' rel='stylesheet' type='text/css' />", content);
			var innerHtml = String.Format(@"<html><head>{0}</head><body style='background: white;'>{1}</body></html>", cssString, renderer.Render());
			return new MemoryStream(Encoding.UTF8.GetBytes(innerHtml));
		}
	}
}
