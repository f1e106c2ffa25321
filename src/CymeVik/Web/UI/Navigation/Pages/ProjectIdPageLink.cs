/*
 * Page link whose creator adds the given project id as the only parameter, using the application's
 * EncryptParameters setting for the collection.
 */
using CymeVik.Business.Config;
using CymeVik.Common.Core;

namespace CymeVik.Web.UI.Navigation.Pages {
	public class ProjectIdPageLink : PageLink {
		public ProjectIdPageLink(string url, string rootUrl, string idSuffix) : base( url, rootUrl, idSuffix) { }

		public ProjectIdPageLink(string url, string pageId) : base( url, pageId) { }

		public UrlCreator UrlCreator(int projectId) {
			var parameters = new ParameterCollection( ApplicationContext.CymeVikSettings.EncryptParameters);
			parameters.Add("ProjectId", projectId);
			return this.UrlCreator(parameters);
		}
	}
}
