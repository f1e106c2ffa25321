/*
 * Exposes three password-change endpoints. Two let a user or project administrator, or a
 * data-entry role, change a user's password by id. The third is anonymous and identifies the user
 * by portal, username and current password. Each endpoint passes the change to the user services
 * from the service locator. Any errors that come back are thrown as a WebApiException, so a normal
 * void return means the change succeeded.
 */
using System;
using System.Net.Http;
using System.Web;
using System.Web.Http;
using CymeVik.Business.Portals;
using CymeVik.Business.Security;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Web.Services.Core;

namespace CymeVik.Web.Services.Controllers.Api
{
	[RouteBase("api")]
	public class ApiPasswordController : ApiController
	{
		[CymeVik.Web.Services.Core.CymeVikAuthorize(CymeVik.Common.Core.Enums.UserRole.UserAdmin, CymeVik.Common.Core.Enums.UserRole.ProjectAdmin, CymeVik.Common.Core.Enums.UserRole.DataEntry)]
		[Route("customers/{customerId:int}/users/{userId:int}/password")]
		public void Post(int customerId, int userId, ApiPasswordChangeModel model)
		{
			var errors = ServiceLocator<IUserServices>.Instance.ChangePassword(userId, model.OldPassword, model.NewPassword);
			// ChangePassword reports failure through the returned error collection, not by
			// throwing. An empty collection means the password was changed, and the exception
			// passes on every error at once.
			if (errors.Count > 0)
			{
				throw new WebApiException(errors);
			}
		}

		[Obsolete("There are problems with certain characters due to the fact that the new password is part of the URL and therefore, Post should be used instead.")]
		[CymeVik.Web.Services.Core.CymeVikAuthorize(CymeVik.Common.Core.Enums.UserRole.UserAdmin, CymeVik.Common.Core.Enums.UserRole.ProjectAdmin, CymeVik.Common.Core.Enums.UserRole.DataEntry)]
		[Route("customers/{customerId:int}/users/{userId:int}/password/{newPassword}/")]
		public void PostObsolete(int customerId, int userId, string oldPassword, string newPassword)
		{
			var errors = ServiceLocator<IUserServices>.Instance.ChangePassword(userId, oldPassword, newPassword);
			if (errors.Count > 0)
			{
				throw new WebApiException(errors);
			}
		}

		[CymeVik.Web.Services.Core.CymeVikAuthorize(false, true)] // This is anonymous access endpoint, so requires session to be established with a valid portal!
		[Route("portals/{portalCode}/users/password")]
		public void PostWithUsername(string portalCode, ApiPasswordWithUsernameChangeModel model)
		{
			var ipAddress = ApiAuthorizationController.GetIpAddress(base.Request);
			var portal = ServiceLocator<IPortalServices>.Instance.GetByCode(portalCode);
			var credentials = ServiceLocator<IAuthenticationServices>.Instance.Login(model.Username, model.Password, ipAddress, true, null, portal, true);
			// An expired password is the only login error let through, so a user who is blocked
			// only by expiry can still set a new password here. Any other error, such as a wrong
			// password or unknown user, stops the request before any change.
			if ((credentials.Error != null) && (credentials.Error.ErrorDefinition != ErrorDefinition.Legacy.PasswordExpired))
			{
				throw new WebApiException(credentials.Error);
			}
			var userId = credentials.UserId.Value;
			// The current password is not passed again, because the Login call above already
			// checked model.Password. This overload takes the user id in both of its first two
			// arguments.
			var errors = ServiceLocator<IUserServices>.Instance.ChangePassword(userId, userId, model.NewPassword);
			if (errors.Count > 0)
			{
				throw new WebApiException(errors);
			}
		}
	}

	/// <summary>
	/// Body for the id-based Post, which sends both the old and the new password in the request
	/// body.
	/// </summary>
	public class ApiPasswordChangeModel
	{
		public string NewPassword
		{
			get; set;
		}

		public string OldPassword
		{
			get; set;
		}
	}

	public class ApiPasswordWithUsernameChangeModel
	{
		public string Username { get; set; }

		public string NewPassword
		{
			get; set;
		}

		public string Password
		{
			get; set;
		}
	}
}
