/*
 * Controller for global navigation actions. Back moves to the previous page in the session's page
 * history, and RestartApplication restarts the application and redirects to logout. Both return
 * null rather than a view.
 */
using CymeVik.Common.Core.Applications;
using CymeVik.Web.UI.Navigation.Pages;
using System.Web.Mvc;
using CymeVik.Web.UI.Core;

namespace CymeVik.Web.App._mvc.Controllers
{
	public class SystemController : Controller
	{
		public ActionResult Back()
		{
			ContextManager.Current.SessionManager.PageHistory.ToPreviousPage();
			return null;
		}

		public ActionResult RestartApplication()
		{
			ApplicationContext.RestartApplication();

			PageLinks.Account.Logout.UrlCreator().Redirect();
			return null;
		}
	}
}
