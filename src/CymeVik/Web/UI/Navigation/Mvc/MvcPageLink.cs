/*
 * Describes a page served by an MVC controller action. The URL is the controller and action placed
 * in the "~/app/{0}/{1}" template, so ("Account", "ChangePassword") gives
 * "~/app/Account/ChangePassword". UrlCreator pairs a URL built from the given values with a page
 * id made of controller, dot, action and the optional suffix.
 */
using CymeVik.Common.Core;
using CymeVik.Web.UI.Navigation.Pages;

namespace CymeVik.Web.UI.Navigation.Mvc {

	// Example: MvcPageLink pageLink = new MvcPageLink("Account", "ChangePassword");
	//          url = pageLink.Url
	//          pageId = pageLink.PageId

	public class MvcPageLink : PageLink {
		private const string UrlTemplate = "~/app/{0}/{1}";
		private readonly string _idSuffix;

		public string Action { get; set; }
		public string Controller { get; set; }

		public MvcPageLink(string controller, string action) : base(string.Format(UrlTemplate, controller, action)) {
			Controller = controller;
			Action = action;
		}

		public MvcPageLink(string controller, string action, string idSuffix) : this(controller, action) {
			_idSuffix = idSuffix;
		}

		protected UrlCreator UrlCreator(params object[] parameters) {
		    var url = GetUrl(parameters);
            // Controller and Action are read at call time, so setting them later changes this id
            // but not the URL fixed by the constructor. With no suffix, C# concatenation treats
            // the null as empty, giving ids such as "Account.ChangePassword".
            return new MvcUrlCreator( Controller + "." + Action + _idSuffix, url);
		}
    }
}
