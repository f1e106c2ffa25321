/*
 * Yields a url creator for an MVC action, given a customer id and then a user id.
 */
using CymeVik.Web.UI.Navigation.Mvc;

namespace CymeVik.Web.UI.Navigation.Pages
{
	public class MvcCustomerIdUserIdPageLink : MvcPageLink
	{
		public MvcCustomerIdUserIdPageLink(string controller, string action)
			: base(controller, action)
		{
		}

		public UrlCreator UrlCreator(int customerId, int userId)
		{
			return UrlCreator(MvcRequestParameter.CustomerId, customerId, MvcRequestParameter.UserId, userId);
		}
	}
}
