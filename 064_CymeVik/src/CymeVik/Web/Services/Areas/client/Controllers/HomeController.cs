using System.Web.Mvc;

namespace CymeVik.Web.Services.Areas.client.Controllers
{
	public class HomeController : Controller
	{
		// GET: /Index/
        [CymeVik.Web.Services.Core.CymeVikAuthorize(CymeVik.Common.Core.Enums.UserRole.Users)]
        public ActionResult Index()
		{
			// Any user holding the Users role gets this view without a model.
			return View();
		}
	}
}
