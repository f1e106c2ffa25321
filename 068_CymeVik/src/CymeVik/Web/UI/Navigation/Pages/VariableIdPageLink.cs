/*
 * A page link whose URL carries only a VariableId parameter, built in a new parameter collection.
 */
using CymeVik.Web.UI.Core;

namespace CymeVik.Web.UI.Navigation.Pages
{
	public class VariableIdPageLink : PageLink
	{
		public VariableIdPageLink(string url, string rootUrl) : base(url, rootUrl)
		{
		}

		public UrlCreator UrlCreator(int variableId)
		{
			var c = new ParameterCollection();
			c.Add("VariableId", variableId);
			return UrlCreator(c);
		}
	}
}
