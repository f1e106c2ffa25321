/*
 * Page link for a subject: the creator starts from the context's project id, when set, and adds
 * the given subject id.
 */
using CymeVik.Common.Core;

namespace CymeVik.Web.UI.Navigation.Pages {
	public class SubjectIdAutoProjectIdPageLink : PageLink {
		public SubjectIdAutoProjectIdPageLink(string url, string pageId) : base( url, pageId) { }

		public SubjectIdAutoProjectIdPageLink(string url, string rootUrl, string idSuffix) : base( url, rootUrl, idSuffix) { }

		public UrlCreator UrlCreator(int subjectId) {
			var parameters = ProjectParameterCollection;
			parameters.Add("SubjectId", subjectId);
			return this.UrlCreator(parameters);
		}
	}
}
