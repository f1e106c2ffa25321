/*
 * Page link carrying a project id: one creator takes it from the current context, the other from
 * an explicit argument.
 */
using CymeVik.Business.Config;
using CymeVik.Common.Core;

namespace CymeVik.Web.UI.Navigation.Pages {
	public class ProjectIdAutoPageLink : PageLink {
		public ProjectIdAutoPageLink(string url, string rootUrl, string idSuffix) : base( url, rootUrl, idSuffix) { }

		public ProjectIdAutoPageLink(string url, string pageId) : base( url, pageId) { }

		public UrlCreator UrlCreator() {
			// With no project selected in the context this creator adds no ProjectId parameter at
			// all.
			return this.UrlCreator( ProjectParameterCollection);
		}

		public UrlCreator UrlCreator(int projectId) {
			var parameters = new ParameterCollection( ApplicationContext.CymeVikSettings.EncryptParameters);
			parameters.Add( "ProjectId", projectId);
			return this.UrlCreator( parameters);
		}
	}
}
