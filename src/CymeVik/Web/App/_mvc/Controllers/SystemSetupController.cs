/*
 * Controller for the system setup page. It shows a SystemSetupModel view and a partial list of the
 * Normal-type users returned for customer id 100.
 */
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.App._mvc.Models;
using System;
using System.Linq;
using System.Web.Mvc;

namespace CymeVik.Web.App._mvc.Controllers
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
			var users = ServiceLocator<IUserServices>.Instance.GetForCustomer(100).Where(u => u.UserType == UserType.Normal).ToList();
			return PartialView(users);
		}
	}
}
