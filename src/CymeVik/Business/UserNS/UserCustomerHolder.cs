/*
 * Plain mutable holder for a user's login, password-policy and customer settings, with no logic of
 * its own. Nothing is validated or derived here, so callers must fill and read it consistently.
 */
using System;
using System.Data.SqlTypes;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.UserNS {
	public sealed class UserCustomerHolder {
		public int CustomerId { get; set; }

		public bool AllowDateFormatPreference { get; set; }

		public int DaysPasswordValid { get; set; }

		public int FailedLoginAttempts { get; set; }

		public int FailedLoginAttemptsAllowed { get; set; }

		public string HashedPassword { get; set; }

		public bool HideInaccessibleUniversalVariables { get; set; }

		/// <summary>
		/// SqlDateTime and SqlInt32 can hold a database null, unlike the plain DateTime and int
		/// properties here.
		/// </summary>
		public SqlDateTime LastLoginDate { get; set; }

		public DateTime LastPasswordChangeDate { get; set; }

		public string LicenseKey { get; set; }

		public string LoginName { get; set; }

		public int MinPasswordLength { get; set; }

		public int PasswordNonRepeatCount { get; set; }

		public int UserId { get; set; }

		public string UserEmail { get; set; }

		public SqlInt32 UsersSubjectId { get; set; }

		public UserType UserType { get; set; }
	}
}
