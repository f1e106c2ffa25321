/*
 * Page link for a workspace inside a project. The no-argument creator carries only the context's
 * project id, when set, and no workspace; the other takes both ids.
 */
using CymeVik.Business.Config;
using CymeVik.Common.Core;

namespace CymeVik.Web.UI.Navigation.Pages {
	public class WorkspaceIdProjectIdPageLink : PageLink {
		public WorkspaceIdProjectIdPageLink(string url, string rootUrl, string idSuffix) : base( url, rootUrl, idSuffix) { }

		public UrlCreator UrlCreator() {
			return this.UrlCreator( ProjectParameterCollection);
		}

		public UrlCreator UrlCreator(int projectId, int workspaceId) {
			var parameters = new ParameterCollection(ApplicationContext.CymeVikSettings.EncryptParameters);
			parameters.Add("ProjectId", projectId);
			parameters.Add("WorkspaceId", workspaceId);
			return this.UrlCreator( parameters);
		}
	}
}
