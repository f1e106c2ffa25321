/*
 * Holds the outcome of a login: the user, the session start time, role assignments and which
 * customers give the user a workspace. It also answers per-customer questions such as the date
 * format and whether the password has expired, reading customer settings from the customer cache.
 */
using CymeVik.Business.UserNS;
using System.Collections.Generic;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.Customers;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Security;
using CymeVik.Common.Core.Encryption;
using System;
using System.Linq;
using CymeVik.Core.Caches;

namespace CymeVik.Business.Security {
	/// <summary>
	/// Holds the final result of an attempt to log in, after we've decided what "user" the login is for.
	/// </summary>
	public sealed class LoginResult {
		private HashSet<int> CustomersWithWorkspaces { get; set; }
		public bool IsUserAssignedToAnyWorkspace(int customerId) {
			// Returns false until SetCustomersWithWorkspaces has supplied a set.
			return CustomersWithWorkspaces?.Contains(customerId) ?? false;
		}

		public string GetUsersDateFormat(int customerId) => CustomerCache.GetValue(customerId).DefaultDateFormat ?? "";

		public void SetCustomersWithWorkspaces(HashSet<int> value) {
			CustomersWithWorkspaces = value;
		}

		public bool IsPasswordExpired {
			get {
				// Combines the password rules of all customers the services return for this user;
				// a negative DaysIsValid means no expiry. With 90 days and a last change 90 or
				// more whole days ago the password counts as expired, while at 89 days it does
				// not.
				var expirationDays = PasswordRules.Aggregate(CustomerCache.GetValues(ServiceLocator<ICustomerServices>.Instance.GetCustomers(UserId).Select(v => v.EntityId))
					.Select(c => c.PasswordRules)).DaysIsValid;
				if (expirationDays >= 0) {
					var lastPasswordChange = UserLogin.LastPasswordChangeDate;
					if ((DateTime.Now - lastPasswordChange).Days >= expirationDays) {
						return true; // The Password has expired.
					}
				}
				return false;
			}
		}

		public System.DateTime SessionStartTime { get; } // This is, effectively, when the user logged in.

		public string Username { get; set; }
		public bool Success { get; set; } = true;
		public string UserEmailAddress => UserLogin.EmailAddress;
		public UserLogin UserLogin { get; }
		public int UserId => UserLogin.UserId;
		public IList<UserRoleAssignment> UserRoles { get; set; }
		public int? UsersSubjectId => UserLogin.SubjectId;
		public UserType UserType => UserLogin.UserType;

		/// <summary>
		/// Defaults to an empty username, a new UserLogin and the current time when no start time
		/// is given.
		/// </summary>
		internal LoginResult(DateTime? sessionStartTime = null, UserLogin userLogin = null) {
			Username = "";
			UserLogin = userLogin ?? new UserLogin();
			SessionStartTime = sessionStartTime ?? DateTime.Now;
		}
		public LoginResult(string username, DateTime sessionStartTime, UserLogin userLogin) {
			Username = username;
			UserLogin = userLogin;
			SessionStartTime = sessionStartTime;
		}

	}

	public class SecurityToken
	{
		public int Id { get; set; }
		public int UserId { get; set; }
		public SecurityTokenType Type { get; set; }
		public DateTime ExpirationDate { get; set; }
	}
}
