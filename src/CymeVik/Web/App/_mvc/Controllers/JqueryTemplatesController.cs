using System.Web.Mvc;

namespace CymeVik.Web.App._mvc.Controllers
{
    /// <summary>
    /// Centralizes fetching of jquery templates as partials.
    /// </summary>
    public class JqueryTemplatesController : Controller
    {
        /// <summary>
        /// Gets a partial by name.
        /// </summary>
        public ActionResult Get(string name)
        {
            // The name comes from the request and is resolved as a partial view. An unknown name
            // makes rendering throw.
            return PartialView(name);
        }
    }
}
