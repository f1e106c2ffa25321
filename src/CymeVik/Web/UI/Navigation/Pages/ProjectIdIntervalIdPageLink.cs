/*
 * Page link for a page keyed by variable group category, project and interval. The interval id may
 * be null and is added as a parameter either way.
 */
using CymeVik.Business.Config;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Web.UI.Navigation.Pages {
	public class ProjectIdIntervalIdPageLink : PageLink {
		public ProjectIdIntervalIdPageLink(string url, string rootUrl) : base( url, rootUrl) {
		}

		public UrlCreator UrlCreator(global::CymeVik.Common.Core.Enums.VariableGroupCategory category, int projectId, int? intervalId) {
			var parameters = new ParameterCollection(ApplicationContext.CymeVikSettings.EncryptParameters);
			parameters.Add("VariableGroupCategory", category);
			parameters.Add( "ProjectId", projectId);
			parameters.Add( "IntervalId", intervalId);
			return this.UrlCreator( parameters);
		}
	}
}
