/*
 * Page link whose basic URL creator adds no parameters of its own, with one extra creator that
 * carries a project id for a dashboard page.
 */
namespace CymeVik.Web.UI.Navigation.Pages {
	public class NoParameterPageLink : PageLink {
		public NoParameterPageLink(string url, string rootUrl, string idSuffix) : base(url, rootUrl, idSuffix) {
		}

		public NoParameterPageLink(string url, string pageId) : base( url, pageId ) { }

		public UrlCreator UrlCreator() {
			// Passing null selects the inherited creator that takes a ParameterCollection, so no
			// parameter collection is built here.
			return this.UrlCreator( null);
		}

        /// <summary>
        /// The project id is added even when it is null; names are written in full because this
        /// file imports no namespaces.
        /// </summary>
        public UrlCreator ProjectDashboardUrlCreator(int? projectId)
        {
            var parameterCollection = new Common.Core.ParameterCollection(Business.Config.ApplicationContext.CymeVikSettings.EncryptParameters);
            parameterCollection.Add("ProjectId", projectId);
            return UrlCreator(parameterCollection);
        }
	}
}
