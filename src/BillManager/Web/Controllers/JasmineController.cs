/*
 * MVC controller whose Run action renders the view named SpecRunner.
 */
using System.Web.Mvc;

namespace BillManager.Web.Controllers
{
	public class JasmineController : Controller
	{
		public ViewResult Run() {
			return View("SpecRunner");
		}
	}
}
