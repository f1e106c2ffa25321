/*
 * Renders a partial list of users whose UserType is Normal. The users come either from one
 * customer through IUserServices or from the whole system through UsersDAO.
 */
using CymeVik.Business.Security;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Enums;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace CymeVik.Web.App._mvc.Controllers
{
	public class UserController : Controller
	{
		public ActionResult List(int? customerId)
		{
			// Without a customer, every user in the system is listed.
			var users = (customerId.HasValue
				? ServiceLocator<IUserServices>.Instance.GetForCustomer(customerId.Value)
				: CymeVik.Business.Data.Dao.Security.UsersDAO.GetAllUsersInSystem()).Where(u => u.UserType == UserType.Normal).ToList();
			return PartialView(users);
		}
	}
}
