/*
 * Builds account page links with CustomerId and EntityId, plus IsMyAccount set to true on every
 * link. That flag is what sets these apart from CustomerIdPageLink's two-id links.
 */
using CymeVik.Business.Config;
using CymeVik.Common.Core;

namespace CymeVik.Web.UI.Navigation.Pages
{
    public class MyAccountPageLink : PageLink
    {
        public MyAccountPageLink(string url, string pageId) : base(url, pageId)
        {
        }

        public MyAccountPageLink(string url, string rootUrl, string idSuffix) : base(url, rootUrl, idSuffix)
        {
        }

        public UrlCreator UrlCreator(int customerId, int entityId)
        {
            var parameters = new ParameterCollection(ApplicationContext.CymeVikSettings.EncryptParameters);
            parameters.Add("IsMyAccount", true);
            parameters.Add("EntityId", entityId);
            parameters.Add("CustomerId", customerId);
            return UrlCreator(parameters);
        }
    }
}
