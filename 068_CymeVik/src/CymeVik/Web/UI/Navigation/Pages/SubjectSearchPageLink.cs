/*
 * A page link to the subject search page that carries the search type and the search text.
 */
using CymeVik.Web.UI.Core;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Web.UI.Navigation.Pages
{
    public class SubjectSearchPageLink : PageLink
    {
        public SubjectSearchPageLink(string url, string rootUrl) : base(url, rootUrl)
        {

        }

        public UrlCreator UrlCreator(SubjectSearchType searchType, string searchParameter)
        {
            ParameterCollection parameters = ProjectParameterCollection;
            // The enum is sent as its integer value and added to the collection returned by
            // ProjectParameterCollection.
            parameters.Add("SearchType", (int)searchType);
            parameters.Add("SearchParameter", searchParameter);
            return UrlCreator(parameters);
        }
    }
}
