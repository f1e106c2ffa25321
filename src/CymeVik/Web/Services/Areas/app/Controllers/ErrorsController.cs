/*
 * Renders the default view for the IeVersionUnsupported action, with no model.
 */
namespace CymeVik.Web.Services.Areas.app.Controllers {
	using System.Web.Mvc;

	public class ErrorsController : Controller {

		public ActionResult IeVersionUnsupported() => View();
	}
}
