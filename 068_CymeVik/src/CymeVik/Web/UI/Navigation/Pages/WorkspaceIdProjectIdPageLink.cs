/*
 * Page link whose URLs carry a project id and a workspace id. The ids either come from the
 * inherited ProjectParameterCollection or are passed in explicitly, and the base class turns them
 * into a UrlCreator.
 */
using System.Web;
using CymeVik.Common.Core.Encryption;
using CymeVik.Web.UI.Core;

namespace CymeVik.Web.UI.Navigation.Pages
{
    public class WorkspaceIdProjectIdPageLink : PageLink
    {
        public WorkspaceIdProjectIdPageLink(string url, string rootUrl, string idSuffix) : base(url, rootUrl, idSuffix)
        {
        }

        public UrlCreator UrlCreator()
        {
            return UrlCreator(ProjectParameterCollection);
        }

        public UrlCreator UrlCreator(int projectId, int workspaceId)
        {
            ParameterCollection parameters = new ParameterCollection();
            parameters.Add("ProjectId", projectId);
            parameters.Add("WorkspaceId", workspaceId);
            return UrlCreator(parameters);
        }
    }
}
