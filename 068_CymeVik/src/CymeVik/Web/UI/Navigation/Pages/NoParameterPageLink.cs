/*
 * A page link for pages that take no URL parameters.
 */
using CymeVik.Common.Core.TypeComparers;
using CymeVik.Web.UI.Core;

namespace CymeVik.Web.UI.Navigation.Pages
{
    public class NoParameterPageLink : PageLink
    {
        public NoParameterPageLink(string url, string rootUrl, string idSuffix)
            : base(url, rootUrl, idSuffix)
        {

        }

        public NoParameterPageLink(string url, string pageId) : base(url, pageId)
        {

        }

        public UrlCreator UrlCreator()
        {
            // Passes null in place of a parameter collection, so no parameters are added.
            return UrlCreator(null);
        }
    }
}
