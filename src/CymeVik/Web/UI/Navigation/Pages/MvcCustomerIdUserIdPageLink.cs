/*
 * Builds an MVC link that carries a customer id and a user id, passed to the base UrlCreator as
 * two name and value pairs.
 */
using CymeVik.Common.Core;
using CymeVik.Web.UI.Navigation.Mvc;

namespace CymeVik.Web.UI.Navigation.Pages
{
    public class MvcCustomerIdUserIdPageLink : MvcPageLink
    {
        public MvcCustomerIdUserIdPageLink(string controller, string action) : base(controller, action)
        {
        }

        public UrlCreator UrlCreator(int customerId, int userId)
        {
            return UrlCreator(MvcRequestParameter.CustomerId, customerId, MvcRequestParameter.UserId, userId);
        }
    }
}
