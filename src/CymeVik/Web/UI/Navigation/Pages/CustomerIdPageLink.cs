/*
 * Builds page links keyed by a customer id, optionally with an entity id. Both constructors pass
 * their arguments straight to the base PageLink.
 */
using CymeVik.Business.Config;
using CymeVik.Common.Core;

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

        public UrlCreator UrlCreator(int? customerId)
        {
            var parameters = new ParameterCollection(ApplicationContext.CymeVikSettings.EncryptParameters);
            // customerId may be null, and it is added under CustomerId even then.
            parameters.Add("CustomerId", customerId);
            return UrlCreator(parameters);
        }

        public UrlCreator UrlCreator(int customerId, int entityId)
        {
            var parameters = new ParameterCollection(ApplicationContext.CymeVikSettings.EncryptParameters);
            parameters.Add("CustomerId", customerId);
            // The entity id goes under the generic EntityId key next to CustomerId.
            parameters.Add("EntityId", entityId);
            return UrlCreator(parameters);
        }
    }
}
