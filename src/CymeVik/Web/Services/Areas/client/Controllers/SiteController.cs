using System.Web.Mvc;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.Services.Core;

namespace CymeVik.Web.Services.Areas.client.Controllers
{
	public class SiteController : Controller
	{
		// GET: /Update/
		[CymeVik.Web.Services.Core.CymeVikAuthorize(UserPermission.SystemAdministration)]
		public ActionResult Update()
		{
			// Only system administrators reach this view, which is rendered without a model.
			return View();
		}
	}
}
