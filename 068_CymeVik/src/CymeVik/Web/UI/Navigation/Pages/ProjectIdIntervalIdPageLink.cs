/*
 * Builds links to a page that takes a variable group category, a project id and an optional
 * interval id.
 */
using CymeVik.Web.UI.Core;
using CymeVik.Common.Core.Collections;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Web.UI.Navigation.Pages
{
    public class ProjectIdIntervalIdPageLink : PageLink
    {
        public ProjectIdIntervalIdPageLink(string url, string rootUrl) : base(url, rootUrl)
        {
        }

        /// <summary>
        /// intervalId may be null and is added under "IntervalId" as given. The collection then
        /// goes to the inherited UrlCreator overload.
        /// </summary>
        public UrlCreator UrlCreator(VariableGroupCategory category, int projectId, int? intervalId)
        {
            ParameterCollection parameters = new ParameterCollection();

            parameters.Add("VariableGroupCategory", category);
            parameters.Add("ProjectId", projectId);
            parameters.Add("IntervalId", intervalId);

            return UrlCreator(parameters);
        }
    }

    
}
