/*
 * Builds links to the subject search page, either as a quick search with a type and free text, or
 * as a search limited to a project and site. Each search type enum is sent as its integer value,
 * under "SearchType" in the first case and "SubjectSearchType" in the second.
 */
using CymeVik.Business.Config;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Enums;
using CymeVik.Business.Subjects;
using SubjectSearchType = CymeVik.Business.Subjects.SubjectSearchType;

namespace CymeVik.Web.UI.Navigation.Pages {
	public class SubjectSearchPageLink : PageLink {
		public SubjectSearchPageLink(string url, string rootUrl) : base( url, rootUrl) { }

		public UrlCreator UrlCreator(SubjectQuickSearchType quickSearchType, string searchParameter) {
			var parameters = new ParameterCollection(ApplicationContext.CymeVikSettings.EncryptParameters);
			parameters.Add("SearchType", (int)quickSearchType);
			parameters.Add("SearchParameter", searchParameter);
			return this.UrlCreator( parameters);
		}

		public UrlCreator UrlCreator(int? projectId, int? siteId, SubjectSearchType searchType) {
			var parameters = new ParameterCollection(ApplicationContext.CymeVikSettings.EncryptParameters);
			parameters.Add("ProjectId", projectId);
			parameters.Add("SiteId", siteId);
			parameters.Add("SubjectSearchType", (int)searchType);
			return this.UrlCreator( parameters);
		}
	}
}
