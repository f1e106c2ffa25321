/*
 * A page link whose URL carries the project parameters plus an OutputIntervalGroupId.
 */
using CymeVik.Web.UI.Core;

namespace CymeVik.Web.UI.Navigation.Pages
{
	public class OutputIntervalGroupIdPageLink : PageLink
	{
		public OutputIntervalGroupIdPageLink(string url, string rootUrl) : base(url, rootUrl)
		{
		}

		public OutputIntervalGroupIdPageLink(string url, string rootUrl, string idSuffix) : base(url, rootUrl, idSuffix)
		{
		}

		public UrlCreator UrlCreator(int outputIntervalGroupId)
		{
			// Starts from ProjectParameterCollection rather than an empty collection, so the
			// project parameters stay in the URL.
			var c = ProjectParameterCollection;
			c.Add("OutputIntervalGroupId", outputIntervalGroupId);
			return UrlCreator(c);
		}
	}
}
