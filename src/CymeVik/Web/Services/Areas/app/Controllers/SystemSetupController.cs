/*
 * Renders the system setup page with a new model, and a partial view of users loaded through the
 * service locator.
 */
using System.Collections.Generic;
using System.Web.Mvc;
using CymeVik.Business.Security;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.App._mvc.Models;

namespace CymeVik.Web.Services.Areas.app.Controllers
{
    public class SystemSetupController : Controller
    {
        public ActionResult Index()
        {
            var model = new SystemSetupModel();
            return View(model);
        }

        public ActionResult UserList(string sortColumn)
        {
            // The user service is resolved through ServiceLocator inside the action, and
            // GetForCustomer is called with the fixed argument 100.
            IList<User> users = ServiceLocator<IUserServices>.Instance.GetForCustomer(100);
            return PartialView(users);
        }
    }
}
