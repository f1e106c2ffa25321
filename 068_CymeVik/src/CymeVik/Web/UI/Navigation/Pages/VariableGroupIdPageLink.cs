/*
 * Builds page URLs that carry a single VariableId parameter.
 */
using CymeVik.Web.UI.Core;

namespace CymeVik.Web.UI.Navigation.Pages
{
	public class VariableGroupIdPageLink : PageLink
	{
		public VariableGroupIdPageLink(string url, string rootUrl)
			: base(url, rootUrl)
		{}

		public UrlCreator UrlCreator(int variableId)
		{
			var parameters = new ParameterCollection();
			parameters.Add("VariableId", variableId);
			return UrlCreator(parameters);
		}
	}
}
