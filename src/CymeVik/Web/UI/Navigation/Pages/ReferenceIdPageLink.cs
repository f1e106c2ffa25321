/*
 * Page link whose creator carries a single string reference id under the name "ReferenceId".
 */
using CymeVik.Business.Config;
using CymeVik.Common.Core;

namespace CymeVik.Web.UI.Navigation.Pages {
	public class ReferenceIdPageLink : PageLink {
		public ReferenceIdPageLink(string url, string rootUrl) : base( url, rootUrl) { }

		public UrlCreator UrlCreator(string referenceId) {
			var parameters = new ParameterCollection( ApplicationContext.CymeVikSettings.EncryptParameters);
			parameters.Add("ReferenceId", referenceId);
			return this.UrlCreator(parameters);
		}
	}
}
