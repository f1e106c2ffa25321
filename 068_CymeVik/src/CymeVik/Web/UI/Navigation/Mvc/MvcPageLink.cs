/*
 * Points a page link at "~/app/{controller}/{action}", fixed when constructed, so ("Account",
 * "Logout") gives "~/app/Account/Logout". It also wraps generated urls in a creator whose id is
 * built from the controller and action.
 */
using CymeVik.Business.Config;
using CymeVik.Common.Core;

namespace CymeVik.Web.UI.Navigation.Mvc
{
	/// <summary> Creates an Mvc compatible link, <br />
	/// This is of the format: ~/app/{0}/{1} </summary>
	public class MvcPageLink : PageLink
	{
		private const string UrlTemplate = "~/app/{0}/{1}";

		private readonly string _idSuffix;

		/// <summary>
		/// Changing Controller or Action after construction alters only the UrlCreator id, not
		/// BaseUrl.
		/// </summary>
		public string Action { get; set; }

		public string Controller { get; set; }

		public MvcPageLink(string controller, string action)
			: base(string.Format(UrlTemplate, controller, action))
		{
			Controller = controller;
			Action = action;
		}

		public MvcPageLink(string controller, string action, string idSuffix) : this(controller, action)
		{
			_idSuffix = idSuffix;
		}

		protected UrlCreator UrlCreator(params object[] parameters)
		{
			string url = GetUrl(parameters);
			// The id is Controller.Action plus any suffix, for example "Account.Logout"; a null
			// suffix adds nothing.
			return new MvcUrlCreator(Controller + "." + Action + _idSuffix, url);
		}
	}
}
