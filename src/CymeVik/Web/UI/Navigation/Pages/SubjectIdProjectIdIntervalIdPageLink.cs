/*
 * Page link whose creator carries an explicit subject, project and interval id, all required.
 */
using CymeVik.Business.Config;
using CymeVik.Common.Core;

namespace CymeVik.Web.UI.Navigation.Pages {
	public class SubjectIdProjectIdIntervalIdPageLink : PageLink {
		public SubjectIdProjectIdIntervalIdPageLink(string url, string rootUrl, string idSuffix) : base( url, rootUrl, idSuffix) { }

		public UrlCreator UrlCreator(int subjectId, int projectId, int intervalId) {
			var parameters = new ParameterCollection(ApplicationContext.CymeVikSettings.EncryptParameters);
			parameters.Add("SubjectId", subjectId);
			parameters.Add("ProjectId", projectId);
			parameters.Add("IntervalId", intervalId);
			return this.UrlCreator( parameters);
		}
	}
}
