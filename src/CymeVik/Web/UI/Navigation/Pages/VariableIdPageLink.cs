/*
 * Page link whose creator adds the given variable id as the only parameter.
 */
using CymeVik.Business.Config;
using CymeVik.Common.Core;

namespace CymeVik.Web.UI.Navigation.Pages {
	public class VariableIdPageLink : PageLink {
		public VariableIdPageLink(string url, string rootUrl) : base( url, rootUrl) { }

		public UrlCreator UrlCreator(int variableId) {
			var parameters = new ParameterCollection(ApplicationContext.CymeVikSettings.EncryptParameters);
			parameters.Add("VariableId", variableId);
			return this.UrlCreator( parameters);
		}
	}
}
