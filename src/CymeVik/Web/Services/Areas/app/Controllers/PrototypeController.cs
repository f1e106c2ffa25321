/*
 * Controller that returns prototype views with no model, apart from a numbered subject overview.
 */
using System.Web.Mvc;

namespace CymeVik.Web.Services.Areas.app.Controllers
{
    public class PrototypeController : Controller
    {
        public ActionResult Index()
        {
            return View();
        }

        /// <summary>
        /// The id is appended to the view name, so id 3 renders SubjectOverview3 and an omitted id
        /// renders SubjectOverview1.
        /// </summary>
        public ActionResult SubjectOverview(int id = 1)
        {
            return View("SubjectOverview" + id);
        }

        public ActionResult Timeline()
        {
            return View();
        }
    }
}
