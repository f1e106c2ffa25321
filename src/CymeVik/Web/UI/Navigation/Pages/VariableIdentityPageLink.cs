/*
 * Page link whose creator sends a single integer under the "VariableIdentity" parameter name.
 */
using CymeVik.Business.Config;
using CymeVik.Common.Core;

namespace CymeVik.Web.UI.Navigation.Pages {
	public class VariableIdentityPageLink : PageLink {
		public VariableIdentityPageLink(string url, string rootUrl) : base( url, rootUrl) { }

		public UrlCreator UrlCreator(int variableIdentity) {
			var parameters = new ParameterCollection(ApplicationContext.CymeVikSettings.EncryptParameters);
			parameters.Add("VariableIdentity", variableIdentity);
			return this.UrlCreator( parameters);
		}
	}
}
