/*
 * A page link whose URL carries only a ReferenceId parameter, with no project parameters.
 */
using CymeVik.Web.UI.Core;

namespace CymeVik.Web.UI.Navigation.Pages
{
	public class ReferenceIdPageLink : PageLink
	{
		public ReferenceIdPageLink(string url, string rootUrl) : base(url, rootUrl)
		{
		}

		public UrlCreator UrlCreator(string referenceId)
		{
			var c = new ParameterCollection();
			c.Add("ReferenceId", referenceId);
			return UrlCreator(c);
		}
	}
}
