/*
 * Page link to the project overview whose URL carries the project id twice, once as the entity id
 * and once as the project id.
 */
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Navigation;

namespace CymeVik.Web.UI.Navigation.Pages
{
    public class ProjectOverviewPageLink : PageLink
    {
        public ProjectOverviewPageLink(string url, string pageId) : base(url, pageId)
        {
        }

        public UrlCreator UrlCreator(int projectId)
        {
            var parameters = new ParameterCollection();
            // This literal has to stay equal to RequestParameter.EntityId, which the overview page
            // reads.
            parameters.Add("EntityId", projectId);
            parameters.Add(RequestParameter.ProjectId, projectId);
            return UrlCreator(parameters);
        }
    }
}
