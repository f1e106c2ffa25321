/*
 * Turns an application-relative URL into an absolute path for the running application and appends
 * a query string when parameters are given.
 */
using CymeVik.Business.Services;
using CymeVik.Common.Core;
using System.Web;

namespace CymeVik.Web.App._mvc.Core.Services
{
	public class UrlServicesWeb : IUrlServices
	{
		public string ToAbsoluteUrl(string relativeUrl, ParameterCollection parameters)
		{
			string url = relativeUrl;

			// Example: "Subjects/Overview" becomes "~/Subjects/Overview", which resolves to
			// "/app/Subjects/Overview" when the application runs under "/app".
			if (!url.StartsWith("~"))
			{
				if (!url.StartsWith("/"))
				{
					url = "/" + url;
				}
				url = "~" + url;
			}

			url = VirtualPathUtility.ToAbsolute(url);

			// A null or empty parameter collection leaves the URL without a "?".
			if (parameters != null && parameters.Count > 0)
			{
				url = url + "?" + parameters.ToParameter();
			}

			return url;
		}
	}
}
