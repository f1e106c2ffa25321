using CymeVik.Web.UI.Core;

namespace CymeVik.Web.UI.Navigation.Pages {
	/// <summary>
	/// Generates a standardized link to a page that takes a subject id, a project id, and an 
    /// interval id into the request.
	/// </summary>
	public class SubjectIdProjectIdIntervalIdPageLink : PageLink {

		/// <summary>
		/// Initializes a new instance of the <see cref="SubjectIdProjectIdIntervalIdPageLink"/> class.
		/// </summary>
		/// <param name="url">The URL.</param>
		/// <param name="rootUrl">The root URL.</param>
		public SubjectIdProjectIdIntervalIdPageLink (string url, string rootUrl, string idSuffix) : base(url, rootUrl, idSuffix) {
		}

		/// <summary>
		/// Gets the URL creator for the project id, subject id, interval id
		/// </summary>
		/// <param name="subjectId">The subject id.</param>
		/// <param name="projectId">The project id.</param>
		/// <param name="intervalId">The interval id.</param>
		/// <returns></returns>
		public UrlCreator UrlCreator (int subjectId, int projectId, int intervalId) {
			// Parameters are added in the order subject, project, interval.
			var parameterCollection = new ParameterCollection();
			parameterCollection.Add("SubjectId", subjectId);
			parameterCollection.Add("ProjectId", projectId);
			parameterCollection.Add("IntervalId", intervalId);

			return UrlCreator(parameterCollection);
		}
	}
}
