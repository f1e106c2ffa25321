using System.Web.Mvc;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.Services.Core;
using CymeVik.Web.Services.Models.Import;

namespace CymeVik.Web.Services.Areas.portal.Controllers
{
	public class PortalController : Controller
	{
		// GET: /Import/
        [CymeVik.Web.Services.Core.CymeVikAuthorize(UserPermission.ProjectManagement)]
		public ActionResult Import()
		{
			// Import page for project managers only; the view receives no model.
			return View();
		}
	}
}
