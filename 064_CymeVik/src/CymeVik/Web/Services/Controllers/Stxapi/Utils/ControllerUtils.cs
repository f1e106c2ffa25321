/*
 * Extension that lets a controller action demand a permission on a customer and project. The
 * project's cached settings are read first, and a project with anonymous data entry passes without
 * any principal. Otherwise the current principal's role assignments are converted to permission
 * assignments. At least one of them must grant the permission for the key, the user and the
 * session start time, or NotAuthorizedException names the controller and action.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Security.Principal;
using System.Web.Http;
using CymeVik.Business.Security;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.Services.Utils;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Core.Security;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Security;
using CymeVik.Web.UI.Utils;

namespace CymeVik.Web.Services.Controllers.Stxapi.Utils
{
	public static class ControllerUtils
	{
		public static void ValidateHybridAccess(this ApiController controller, SignificantEntityKey significantEntityKey, Permission requiredPermission)
		{
			// Both ids are required because ProjectId selects the cached project value. A missing
			// one throws a plain Exception, not a WebApiException.
			if (significantEntityKey?.CustomerId == null || significantEntityKey.ProjectId == null)
			{
				throw new Exception("Call to method ValidateHybridAccess requires customerId and projectId to be provided in the SignificantEntityKey");
			}

			var projectValue = ServiceLocator<ICacheServices>.Instance.GetProjectValue(significantEntityKey.ProjectId.Value);

			if (projectValue.AnonymousDataEntry)
			{
				return;
			}

			var principal = CymeVikPrincipal.Current;
			var securityContext = principal?.SecurityContext;
			if (securityContext == null)
			{
				throw new WebApiException(ErrorDefinition.General.UnableToAuthenticate.ToError());
			}

			var sessionStartTime = principal.Session.StartTime;

			if (!securityContext.RoleAssignments
				.ConvertToUserPermissionAssignments()
				.Any(assignment => assignment.HasPermission(requiredPermission, significantEntityKey, securityContext.UserId, sessionStartTime)))
			{
				throw new NotAuthorizedException(
					controller.GetFullName(),
					controller.GetActionName(),
					"No project role",
					requiredPermission);
			}
		}
	}
}
