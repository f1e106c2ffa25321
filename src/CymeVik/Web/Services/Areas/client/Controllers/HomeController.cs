using System.Web.Mvc;

namespace CymeVik.Web.Services.Areas.client.Controllers
{
	public class HomeController : Controller
	{
		// GET: /Index/
        [CymeVik.Web.Services.Core.CymeVikAuthorize(CymeVik.Common.Core.Enums.UserPermission.AuthenticatedUser)]
        public ActionResult Index()
		{
			// Any signed-in user gets this view without a model.
			return View();
		}
	}
}
