/*
 * Lists summaries of the users tied to a project for callers with CustomerAdmin.
 * IUserServices.GetForProject supplies the users, and each one is wrapped in a UserSummaryModel.
 */
#region

using System.Collections.Generic;
using System.Linq;
using System.Web.Http;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.Services.Core;
using CymeVik.Web.Services.Models;

#endregion

namespace CymeVik.Web.Services.Controllers
{
    public class UserSummariesController : ApiController
    {
		[CymeVikAuthorize(UserPermission.CustomerAdmin)]
		public IEnumerable<UserSummaryModel> GetList(int customerId, int projectId)
		{
			// Select is deferred, so each UserSummaryModel is built only when the result is
			// enumerated.
			return ServiceLocator<IUserServices>.Instance.GetForProject(customerId, projectId)
			                     .Select(v => new UserSummaryModel(v));
		}
    }
}
