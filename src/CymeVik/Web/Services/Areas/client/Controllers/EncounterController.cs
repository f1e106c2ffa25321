using System.Web.Mvc;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.Services.Core;

namespace CymeVik.Web.Services.Areas.client.Controllers
{
	public class EncounterController : Controller
	{
		// GET: /Update/
        [CymeVik.Web.Services.Core.CymeVikAuthorize(UserPermission.AuthenticatedUser)]
		public ActionResult Update()
		{
			// The view gets no model; any signed-in user reaches it.
			return View();
		}
	}
}
