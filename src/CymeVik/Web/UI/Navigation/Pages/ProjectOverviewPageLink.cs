/*
 * Project overview link: the same project id is sent twice, once as EntityId and once as
 * ProjectId.
 */
using CymeVik.Business.Config;
using CymeVik.Common.Core;

namespace CymeVik.Web.UI.Navigation.Pages {
	public class ProjectOverviewPageLink : PageLink {
		public ProjectOverviewPageLink(string url, string pageId) : base( url, pageId) {
		}

		public UrlCreator UrlCreator(int projectId) {
			var parameters = new ParameterCollection(ApplicationContext.CymeVikSettings.EncryptParameters);
			parameters.Add("EntityId", projectId);
			parameters.Add("ProjectId", projectId);
			return this.UrlCreator(parameters);
		}
	}
}
