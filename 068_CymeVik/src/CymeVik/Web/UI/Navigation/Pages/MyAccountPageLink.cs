/*
 * Builds account page URLs that set IsMyAccount to true and carry an entity id and a customer id.
 */
using CymeVik.Web.UI.Core;

namespace CymeVik.Web.UI.Navigation.Pages
{
	public class MyAccountPageLink : PageLink
	{
		public MyAccountPageLink(string url, string pageId)
			: base(url, pageId)
		{
		}

		public MyAccountPageLink(string url, string rootUrl, string idSuffix)
			: base(url, rootUrl, idSuffix)
		{ }

		/// <summary>
		/// Customer id comes first in the arguments but is added last.
		/// </summary>
		public UrlCreator UrlCreator(int customerId, int entityId)
		{
			var parameters = new ParameterCollection();

			parameters.Add("IsMyAccount", true);
			parameters.Add("EntityId", entityId);
			parameters.Add("CustomerId", customerId);

			return UrlCreator(parameters);
		}
	}
}
