/*
 * A page link whose URLs carry a customer id and, optionally, an entity id as parameters.
 */
using CymeVik.Common.Core.TypeComparers;
using CymeVik.Web.UI.Core;

namespace CymeVik.Web.UI.Navigation.Pages
{
    public class CustomerIdPageLink : PageLink
    {
        public CustomerIdPageLink(string url, string pageId) : base(url, pageId)
        {
            
        }

        public CustomerIdPageLink(string url, string rootUrl, string idSuffix) : base(url, rootUrl, idSuffix)
        {

        }

        public UrlCreator UrlCreator(int customerId)
        {
            // Builds a new collection on each call holding only CustomerId and passes it to the
            // base UrlCreator.
            var parameters = new ParameterCollection();
            parameters.Add("CustomerId", customerId);
            return UrlCreator(parameters);
        }

        public UrlCreator UrlCreator(int customerId, int entityId)
        {
            // Same as the overload above, with EntityId added after CustomerId.
            var parameters = new ParameterCollection();
            parameters.Add("CustomerId", customerId);
            parameters.Add("EntityId", entityId);
            return UrlCreator(parameters);
        }
    }
}
