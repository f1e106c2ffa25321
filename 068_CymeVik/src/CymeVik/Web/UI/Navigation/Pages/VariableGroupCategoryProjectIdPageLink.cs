/*
 * An entity page link whose URL carries a variable group category and an optional project id,
 * built in a new collection without the project parameters.
 */
using CymeVik.Common.Core.Enums;
using CymeVik.Web.UI.Core;

namespace CymeVik.Web.UI.Navigation.Pages
{
	public class VariableGroupCategoryProjectIdPageLink : EntityIdPageLink
	{
		public VariableGroupCategoryProjectIdPageLink(string url, string rootUrl, string idSuffix) : base(url, rootUrl, idSuffix)
		{
		}

		public UrlCreator UrlCreator(VariableGroupCategory category, int? projectId)
		{
			var c = new ParameterCollection();
			c.Add("VariableGroupCategory", category);
			c.Add("ProjectId", projectId);
			return UrlCreator(c);
		}
	}
}
