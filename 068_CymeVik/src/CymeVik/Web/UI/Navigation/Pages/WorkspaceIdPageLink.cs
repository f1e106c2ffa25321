/*
 * Page link whose URLs carry one WorkspaceId parameter, built by putting that id into a new
 * ParameterCollection and passing it to the base UrlCreator overload.
 */
using CymeVik.Web.UI.Core;

namespace CymeVik.Web.UI.Navigation.Pages
{
    public class WorkspaceIdPageLink : PageLink
    {
        public WorkspaceIdPageLink(string url, string rootUrl) : base(url, rootUrl) {}

        public WorkspaceIdPageLink(string url, string rootUrl, string idSuffix) : base(url, rootUrl, idSuffix) {}

        public UrlCreator UrlCreator(int workspaceId)
        {
            ParameterCollection parameters = new ParameterCollection();
            parameters.Add("WorkspaceId", workspaceId);
            return UrlCreator(parameters);
        }
    }
}
