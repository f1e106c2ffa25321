/*
 * Serves a query update view; both the GET action and the post-handling action render the Update
 * view with a new QueryModel.
 */
using System.Web.Mvc;
using CymeVik.Web.App._mvc.Models;

namespace CymeVik.Web.App._mvc.Controllers
{
    public class QueryController : Controller
    {
        public ActionResult Update(int id)
        {
            return View(new QueryModel());
        }

        public bool NameAvailable(string name)
        {
            return false;
        }

        public ActionResult ProcessUpdate(QueryModel query)
        {

            return View("Update", new QueryModel());
        }

    }
}
