/*
 * Changes a user's password. The service returns null on success; any message it returns is turned
 * into a WebApiException, so the caller gets an error.
 */
using System.Web.Http;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Constants;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Validation;
using CymeVik.Web.Services.Core;
using CymeVik.Web.UI.Security;

namespace CymeVik.Web.Services.Controllers
{
	public class PasswordController : ApiController
	{
		[CymeVik.Web.Services.Core.CymeVikAuthorize(UserRole.Users, UserRole.Lockout, UserRole.Site)]
		public void Post(int customerId, int userId, string oldPassword, string newPassword)
		{
			// A non-null result means the change was refused. Its resource key and parameters feed
			// a WebApiException constructor, which maps known keys to specific error codes.
			var message = ServiceLocator<IUserServices>.Instance.ChangePassword(userId, oldPassword, newPassword);
			if (message != null)
				throw new WebApiException(message.RawResourceKey, message.Parameters);
		}
	}
}
