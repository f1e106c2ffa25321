/*
 * Builds links to client-side routes by filling the stored route template with the given values
 * and joining the result to the site's external root.
 */
using System;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Navigation.Pages;

namespace CymeVik.Web.UI.Navigation.Mvc {

	public class AngularPageLink : PageLink {
		
		public AngularPageLink(string relativeUrl) : base(relativeUrl) {
		}

		public String GetUrl(params Object[] parameters) {
			return UrlUtils.Combine(UrlUtils.CreateExternalUrl("~"), BaseUrl.FormatMe(parameters), null);
		}
	}
}
