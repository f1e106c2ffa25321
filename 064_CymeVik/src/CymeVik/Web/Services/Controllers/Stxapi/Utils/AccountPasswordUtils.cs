/*
 * Checks the credentials presented for a password reset or a second authentication factor.
 * ValidateResetPasswordAuthToken returns false only for a null or empty token and throws
 * WebApiException for every other failure. ValidateMultiFactorAuthentication returns silently when
 * a valid code or an authenticated device is presented. Otherwise it throws only if the user
 * requires a second factor, choosing the error by whether a code was sent.
 */
using System;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.Services.Utils;
using CymeVik.Common.Core.Encryption;
using CymeVik.Common.Core.Errors;
using CymeVik.Data.Core;

namespace CymeVik.Web.Services.Controllers.Stxapi.Utils
{
	public static class AccountPasswordUtils
	{
		public static bool ValidateResetPasswordAuthToken(int userId, string authToken)
		{
			if (string.IsNullOrEmpty(authToken))
			{
				return false;
			}

			ExpiringSecurityToken securityToken = new ExpiringSecurityToken(authToken, SecurityTokenType.ExpiringWebToken);

			// Expiry is tested before validity and ownership, so an expired token reports
			// ExpiredToken even when it also belongs to another user.
			if (securityToken.Timeout < DateTime.Now)
			{
				throw new WebApiException(ErrorDefinition.Legacy.ExpiredToken.ToError());
			}

			if (!securityToken.Valid || securityToken.UserId != userId)
			{
				throw new WebApiException(ErrorDefinition.Legacy.InvalidToken.ToError());
			}

			return true;
		}

		public static void ValidateMultiFactorAuthentication(int userId, string deviceAuthenticationCode, Guid? deviceId, SqlContext context)
		{
			var hasDeviceAuthenticationCode = !string.IsNullOrEmpty(deviceAuthenticationCode);

			if (hasDeviceAuthenticationCode && AuthenticationUtils.IsAuthenticationCodeValid(userId, deviceAuthenticationCode, context))
			{
				return;
			}

			if (AuthenticationUtils.IsDeviceAuthenticated(userId, deviceId ?? Guid.Empty, context))
			{
				return;
			}

			if (AuthenticationUtils.RequiresSecondFactor(userId, context))
			{
				if (hasDeviceAuthenticationCode)
				{
					throw new WebApiException(ErrorDefinition.Legacy.InvalidDeviceAuthenticationCode.ToError(deviceAuthenticationCode));
				}

				throw new WebApiException(ErrorDefinition.Legacy.DeviceNotAuthenticated.ToError(-1));
			}
		}
	}
}
