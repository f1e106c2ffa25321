/*
 * View model for a portal page that lists reports for an interval and encounter, and that builds a
 * view link for each report.
 */
using System.Collections.Generic;
using CymeVik.Business.Portals;
using CymeVik.Common.Core.Entities;
using CymeVik.Web.UI.Core.Mvc.Extensions;

namespace CymeVik.Web.UI.CustomPortal
{
	public class ReportsModel : CustomPortalModelBase
	{
		public int? EncounterId { get; set; }

		public int? IntervalId { get; set; }

		public List<IDescriptiveEntity> Reports { get; private set; }

		public string Code { get; set; }

		public ReportsModel(Portal portal, string pagePath, PortalUrlType matchMethod, int? intervalId, int? encounterId, List<IDescriptiveEntity> encounterReports)
			: base(portal.PortalId, pagePath, matchMethod)
		{
			IntervalId = intervalId;
			EncounterId = encounterId;
			Reports = encounterReports;
			Code = portal.Code;
		}

		/// <summary>
		/// Builds the URL of this model's page from the request's application path, the portal
		/// code, the page path and the match method, then passes it to UrlEncrypt with the
		/// interval, encounter, download flag and report entity id.
		/// </summary>
		public string GetViewReportUrl(System.Web.Mvc.HtmlHelper helper, IDescriptiveEntity report, bool downloadLink = false)
		{
			var url = PortalPageFunctionExecuter.CreateUrl(helper.ViewContext.RequestContext.HttpContext.Request.ApplicationPath, "", Code, PagePath, UrlMatchMethod);

			return helper.UrlEncrypt(url, new { IntervalId, EncounterId, downloadLink, report.EntityId });
		}
	}
}
