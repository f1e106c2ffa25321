using System.Web.Mvc;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.Services.Core;

namespace CymeVik.Web.Services.Areas.client.Controllers
{
	public class SiteController : Controller
	{
		// GET: /Update/
		[CymeVik.Web.Services.Core.CymeVikAuthorize(UserRole.Site)]
		public ActionResult Update()
		{
			// Only the Site role reaches this view, which is rendered without a model.
			return View();
		}
	}
}
