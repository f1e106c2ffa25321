/*
 * Static helpers for login: classifying login errors, checking a second authentication factor and
 * recording a device once that factor passes. A pending code is checked against the user's stored
 * code and its expiry. On success RecordUserDeviceAsAuthenticated stores a device row and deletes
 * the code. IsDeviceAuthenticated then accepts that device until its row expires.
 * RequiresSecondFactor decides whether this path applies, from the user's own flag or their
 * customers' flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using CymeVik.Business.Customers;
using CymeVik.Business.Data.Dao.Security;
using CymeVik.Business.Security;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.UserNS;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Data.Core;

namespace CymeVik.Business.Services.Utils
{
	public static class AuthenticationUtils
	{
		/// <summary>
		/// Public aliases of the legacy error definitions, so login code can compare an error's
		/// definition against them.
		/// </summary>
		public static ErrorDefinition AccountLocked = ErrorDefinition.Legacy.AccountLocked;
		public static ErrorDefinition<int> DeviceNotAuthenticated = ErrorDefinition.Legacy.DeviceNotAuthenticated;
		public static ErrorDefinition EmailAddressNotVerified = ErrorDefinition.Legacy.EmailAddressNotVerified;
		public static ErrorDefinition<string> InvalidDeviceAuthenticationCode = ErrorDefinition.Legacy.InvalidDeviceAuthenticationCode;
		public static ErrorDefinition InvalidUsernameOrPassword = ErrorDefinition.Legacy.InvalidUsernameOrPassword;
		public static ErrorDefinition NotAuthorizedToLoginSubject = ErrorDefinition.Legacy.NotAuthorizedToLoginSubject;
		public static ErrorDefinition<int> PasswordNeedsToChange = ErrorDefinition.Legacy.PasswordNeedsToChange;
		public static ErrorDefinition<object> ProjectIdRequiredForLogin = ErrorDefinition.Legacy.ProjectIdRequiredForLogin;
		public static ErrorDefinition<string> ReferenceIdNotFound = ErrorDefinition.Legacy.ReferenceIdNotFound;
		public static ErrorDefinition<string> UnauthorizedIpAddress = ErrorDefinition.Legacy.UnauthorizedIpAddress;

		/// <summary>
		/// Only locked accounts, bad device codes and bad credentials count as failures. Errors
		/// such as DeviceNotAuthenticated or PasswordNeedsToChange do not, and null Errors means no
		/// failure.
		/// </summary>
		public static bool IsLoginFailure(this LoginAttempt attempt)
		{
			var anyErrors = attempt.Errors;
			if (anyErrors == null)
				return false;

			return anyErrors.Any(e => e.ErrorDefinition == AccountLocked
			                          || e.ErrorDefinition == InvalidDeviceAuthenticationCode
			                          || e.ErrorDefinition == InvalidUsernameOrPassword);
		}

		/// <summary>
		/// Any error other than PasswordExpired maps to PasswordRulesNotMet.
		/// </summary>
		public static LoginResultReason GetReasonFromPasswordError(CymeVikError error)
		{
			return error.ErrorDefinition == ErrorDefinition.Legacy.PasswordExpired
				? LoginResultReason.PasswordExpired
				: LoginResultReason.PasswordRulesNotMet;
		}

		/// <summary>
		/// The strictest customer wins: customers with 30 and 7 days give 7. An empty sequence
		/// makes Min throw.
		/// </summary>
		public static int GetDeviceExpirationDays(IEnumerable<CustomerValue> customers)
		{
			return customers.Min(c => c.MultiFactorAuthenticationExpirationDays);
		}

		public static bool IsAuthenticationCodeValid(int userId, string authenticationCode, SqlContext sqlContext)
		{
			// A non existent authentication code is considered to be invalid
			if (String.IsNullOrEmpty(authenticationCode))
				return false;

			var pendingCode = PendingAuthenticationCodeDAO.Get(userId, sqlContext);

			// A missing row or a mismatch makes the code invalid. Expiry is inclusive against
			// DateTime.Now, so a code still passes at its exact expiration time.
			return pendingCode != null
			       // Making sure the authentication code matches the pending one
			       && pendingCode.Code == authenticationCode
			       // Making sure the code has not expired
			       && pendingCode.ExpirationDate >= DateTime.Now;
		}

		public static bool IsDeviceAuthenticated(int userId, Guid deviceId, SqlContext context)
		{
			// An empty Guid means no device was given, so it is rejected without a lookup.
			if (deviceId == default(Guid))
				return false;

			// Let's find an unexpired entry for the specified device and user
			var userDevice = UserDeviceDAO.GetForDevice(deviceId, context)
			                              ?.SingleOrDefault(a => a.UserId == userId);

			// A null lookup result gives false. SingleOrDefault throws if the user has more than
			// one row for the device.
			return userDevice != null && userDevice.ExpirationDate >= DateTime.Now;
		}

		public static UserDevice RecordUserDeviceAsAuthenticated(int userId, Guid? deviceId, int expirationDays, SqlContext sqlContext)
		{
			// Once we create a user device, it is automatically authenticated as a new user device is on record
			// until it expires
			var device = UserDevice.Create(userId, deviceId, expirationDays);
			// This row is what later makes IsDeviceAuthenticated succeed. The pending code is
			// deleted only after the row is added, so it cannot be used again.
			UserDeviceDAO.Add(device, sqlContext);

			// Now we can delete the pending authentication code, as it should not be reused
			PendingAuthenticationCodeDAO.Delete(userId, sqlContext);

			return device;
		}

		/// <summary>
		/// The user's own flag wins. Otherwise subjects follow the customers' subject flag and all
		/// other user types the user flag, and one customer is enough. With no customers and no
		/// user flag the result is false.
		/// </summary>
		public static bool RequiresSecondFactor(IUser user, IEnumerable<CustomerValue> customers)
		{
			if (user.MultiFactorAuthentication)
				return true;

			return user.UserType != UserType.Subject
				       ? customers.Any(c => c.UserMultiFactorAuthenticationRequired)
				       : customers.Any(c => c.SubjectMultiFactorAuthenticationRequired);
		}

		/// <summary>
		/// Loads the user's customers, their cached values and the user, then applies the rule
		/// above.
		/// </summary>
		public static bool RequiresSecondFactor(int userId, SqlContext context)
		{
			var customerIds = ServiceLocator<ICustomerServices>.Instance.GetCustomers(userId, context);
			var customerValues = ServiceLocator<ICacheServices>.Instance
			                                                   .GetCustomerValues(customerIds.Select(c => c.EntityId))
			                                                   .ToList();

			return RequiresSecondFactor(ServiceLocator<IUserServices>.Instance.Get(userId, false, context), customerValues);
		}
	}
}
