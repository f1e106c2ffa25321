/*
 * Builds an absolute link to the legacy subject overview by placing the customer, project and
 * subject ids into the route path, with no query string.
 */
using CymeVik.Common.Core.Utils;
using System;

namespace CymeVik.Web.UI.Navigation.Mvc
{
	public class AngularSubjectOverview : PageLink
	{
		public AngularSubjectOverview()
			: base("legacy/customers/{0}/projects/{1}/subjects/{2}/overview")
		{ }

		public string GetUrl(int customerId, Int32? projectId, int subjectId)
		{
			return UrlUtils.Combine(
				UrlUtils.CreateExternalUrl("~"),
				StringUtils.FormatMe(BaseUrl, customerId, projectId, subjectId),
				null);
		}
	}

}
