/*
 * Builds page URLs from the project parameter collection with a SubjectId added, so the link
 * carries the project as well.
 */
using CymeVik.Web.UI.Core;

namespace CymeVik.Web.UI.Navigation.Pages
{
	public class SubjectIdAutoProjectIdPageLink : PageLink
	{
		public SubjectIdAutoProjectIdPageLink(string url, string pageId)
			: base(url, pageId)
		{}

		public SubjectIdAutoProjectIdPageLink(string url, string rootUrl, string idSuffix)
			: base(url, rootUrl, idSuffix)
		{}

		public UrlCreator UrlCreator(int subjectId)
		{
			var parameters = ProjectParameterCollection;
			parameters.Add("SubjectId", subjectId);
			return UrlCreator(parameters);
		}
	}
}
