/*
 * Builds links to a page keyed by a single ProjectId parameter. The second constructor also
 * forwards an id suffix to PageLink, and SubjectHomePageLink extends this class with more
 * parameter sets.
 */
using CymeVik.Web.UI.Core;

namespace CymeVik.Web.UI.Navigation.Pages
{
    public class ProjectIdPageLink : PageLink
    {
        public ProjectIdPageLink(string url, string rootUrl)
            : base(url, rootUrl)
        {
        }

        public ProjectIdPageLink(string url, string rootUrl, string idSuffix)
            : base(url, rootUrl, idSuffix)
        {
        }

        public UrlCreator UrlCreator(int projectId)
        {
            ParameterCollection collection = new ParameterCollection();
            collection.Add("ProjectId", projectId);
            return UrlCreator(collection);
        }
    }
}
