/*
 * Page link whose creator adds the given workspace id as the only parameter.
 */
using CymeVik.Business.Config;
using CymeVik.Common.Core;

namespace CymeVik.Web.UI.Navigation.Pages {
	public class WorkspaceIdPageLink : PageLink {
		public WorkspaceIdPageLink(string url, string rootUrl) : base( url, rootUrl) { }
		public WorkspaceIdPageLink(string url, string rootUrl, string idSuffix) : base( url, rootUrl, idSuffix) { }

		public UrlCreator UrlCreator(int workspaceId) {
			var parameters = new ParameterCollection(ApplicationContext.CymeVikSettings.EncryptParameters);
			parameters.Add("WorkspaceId", workspaceId);
			return this.UrlCreator( parameters);
		}
	}
}
