/*
 * Page link for an output interval group: the creator takes the current context's project id, when
 * one is set, and adds the group id.
 */
using CymeVik.Common.Core;

namespace CymeVik.Web.UI.Navigation.Pages {
	public class OutputIntervalGroupIdPageLink : PageLink {
		public OutputIntervalGroupIdPageLink(string url, string rootUrl) : base(url, rootUrl) {
		}

		public OutputIntervalGroupIdPageLink(string url, string rootUrl, string idSuffix) : base(url, rootUrl, idSuffix) {
		}

		public UrlCreator UrlCreator(int outputIntervalGroupId) {
			// ProjectParameterCollection builds a fresh collection on each read, so adding to it
			// here affects no other link.
			var parameters = ProjectParameterCollection;
			parameters.Add("OutputIntervalGroupId", outputIntervalGroupId);
			return this.UrlCreator(parameters);
		}
	}
}
