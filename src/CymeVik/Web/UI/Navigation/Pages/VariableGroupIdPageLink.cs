/*
 * Page link whose creator takes one integer and sends it as the "VariableId" parameter.
 */
using CymeVik.Business.Config;
using CymeVik.Common.Core;

namespace CymeVik.Web.UI.Navigation.Pages {
	public class VariableGroupIdPageLink : PageLink {
		public VariableGroupIdPageLink(string url, string rootUrl) : base( url, rootUrl) { }

		public UrlCreator UrlCreator(int variableId) {
			var parameters = new ParameterCollection(ApplicationContext.CymeVikSettings.EncryptParameters);
			parameters.Add("VariableId", variableId);
			return this.UrlCreator(parameters);
		}
	}
}
