using System;
using System.Collections;
using System.Data.SqlTypes;

using CymeVik.Business.Email;
using CymeVik.Common.Core.Configuration;
using CymeVik.Common.Core.Encryption;
using CymeVik.Common.Core.Email;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Dao;
using CymeVik.Data.Facade;
using CymeVik.Data.Xsd;

namespace CymeVik.Business.Users
{
	/// <summary>
	/// Static user operations over the data layer; never instantiated.
	/// </summary>
	public sealed class UserManager
	{
		#region Constants

		/// <summary>
		/// Template for the reset password email
		/// {0} - is the user name
		/// {1} - place for the URL
		/// {2} is the number of hours this created URL is valid for
		/// </summary>
		private const string RESET_PASSWORD_TEMPLATE =
			"Dear {0},\r\n\r\n" +
			"A request to reset your password has been made.  You may use the " +
			"following URL to login and reset your password.\r\n\r\n{1}\r\n" +
			"(this link is valid for {2})\r\n\r\n" +
			"No changes have been made to your account at this point, so if you " +
			"do not wish to reset your password, or you did not request to reset " +
			"your password just disregard this message.\r\n\r\n" +
			"Please permanently delete this email when you are done.\r\n";

		#endregion

		#region Public Methods

		/// <summary>
		/// Gets user customer data given a either userId or a loginName.  If both are submitted the
		/// userId will be used.
		/// </summary>
		/// <param name="userId"></param>
		/// <param name="loginName"></param>
		/// <param name="activeUsersOnly"></param>
		/// <returns></returns>
		/// <seealso cref="UserCustomerHolder"/>
		public static UserCustomerHolder GetUserCustomer(SqlInt32 userId, string loginName, bool activeUsersOnly)
		{
			return SecurityDAO.GetUserCustomer(userId, loginName, activeUsersOnly);
		}

		/// <summary>
		/// </summary>
		/// <param name="projectId"></param>
		/// <param name="role"></param>
		/// <returns>
		/// A key,value (int, string) pair of userId, and loginName for a project where role Id equals inputted role.
		/// </returns>
		public static IDictionary SelectUserInProjectPickListData(int projectId,
			UserRoleEnum role)
		{
			return UserDAO.SelectUserInProjectPickListData((SqlInt32) projectId, role);
		}

		public static UserListDataSet SelectListData(int customerId,
			SqlInt32 projectId, UserType userType)
		{
			return UserDAO.SelectListData(customerId, projectId, userType);
		}

	   
		/// <summary>
		/// </summary>
		/// <param name="userId"></param>
		/// <param name="projectId"></param>
		/// <param name="userIdBeingManaged">Used to set UserWasActiveBeforeManagement </param>
		/// <returns></returns>
		public static User SelectSetupData(int userId, SqlInt32 projectId, int userIdBeingManaged)
		{
			return UserFacade.SelectSetupData(userId, projectId, userIdBeingManaged);
		}

		public static User SelectSetupDataByLoginName(int userId,
			SqlInt32 projectId, string loginName)
		{
			return UserFacade.SelectSetupDataByLoginName(userId, projectId, loginName);
		}

		/// <summary>
		/// Makes sure the password meets the rules and returns an error if not
		/// </summary>
		/// <param name="userIdToCheckPasswordFor">The user who is changing their password</param>
		/// <param name="userIdToGetCustomerInfoFor">
		/// The user who we will get the customer info for.  This is typically
		/// an administrator who set this user up.
		/// </param>
		/// <param name="newPassword">the new password</param>
		/// <param name="originalPasswordHash">
		/// The original password hash so we check that the new password
		/// is the same as it
		/// </param>
		/// <returns></returns>
		public static string VerifyPasswordRules(int userIdToCheckPasswordFor,
			int userIdToGetCustomerInfoFor, string newPassword, string originalPasswordHash)
		{
			// The new password is hashed first so it can be compared with the stored hash without
			// the original plain text.
			string newPasswordHash = EncryptionUtils.HashPassword(newPassword);

			//make sure they aren't changing it to what is was
			if (newPasswordHash == originalPasswordHash)
			{
				return "You must enter a password that is different than the " +
					"original password.";
			}

			//get the customer data for this user
			UserCustomerHolder holder = GetUserCustomer(userIdToGetCustomerInfoFor, null, true);

			// The minimum length comes from the customer of the second user, which may differ from
			// the user whose password is being set.
			int minPasswordLength = holder.MinPasswordLength;

			if (newPassword.Length < minPasswordLength)
			{
				return string.Format("You must enter a password that is at least {0} characters long.",
					minPasswordLength);
			}

			// Rules beyond "differs from the current one" and the length check are left to the
			// data layer, which gets only the hash.
			return UserDAO.VerifyPasswordRules(userIdToCheckPasswordFor, newPasswordHash);
		}

		public static bool DoesLoginNameExist(string loginName)
		{
			return UserDAO.DoesLoginNameExist(loginName);
		}

		public static bool DoesEmailExist(string email)
		{
			return UserDAO.DoesEmailExist(email);
		}

		public static void IncrementFailedLoginAttempts(int userId)
		{
			UserDAO.IncrementFailedLoginAttempts(userId);
		}

		public static void ResetFailedLoginAttempts(int userId, bool resetLastLoginDate)
		{
			UserDAO.ResetFailedLoginAttempts(userId, resetLastLoginDate);
		}

		/// <summary>
		/// Sends the user a notification with a URL to reset their password.
		/// </summary>
		/// <param name="user"></param>
		/// <param name="resetPasswordUrl"></param>
		public static void ResetPassword(User user, string resetPasswordUrl)
		{
			CymeVikWebConfigManager config =
				CymeVikWebConfigPropertiesFactory.GetApplicationInstance();

			// Only scheme and host are taken from the login URL, so any port or path in it is
			// dropped; resetPasswordUrl must begin with "/".
			Uri uri = new Uri(config.LoginUrl);

			string url = uri.Scheme + "://" + uri.Host + resetPasswordUrl;

			// Pluralised only above one, so a value of 1 gives "1 hour" and 0 gives "0 hour".
			string validHours = config.ResetPasswordValidHours.ToString() + " hour";
			
			if (config.ResetPasswordValidHours > 1)
			{
				validHours += "s";
			}
	
			//populate the "{0}" in the template with the URL
			string template = string.Format(RESET_PASSWORD_TEMPLATE,
				user.LoginName,
				"{0}",
				validHours);

			EmailMessage emailMessage = new EmailMessage();

			emailMessage.TextBody = string.Format(template, url);

			//anchor the url
			string hrefUrl = string.Format("<a href='{0}'>Reset Password</a>", url);

			//convert the \r\n to br's
			emailMessage.HtmlBody =
				string.Format(template, hrefUrl).Replace("\r\n", "<br>");

			emailMessage.From = config.UserNotificationFromEmailAddress;
			emailMessage.To = user.Email;
			emailMessage.Subject = "CymeVik Password Reset";

			EmailManager.SendMessage(emailMessage);
		}

		/// <summary>
		/// Updates the user account data.
		/// </summary>
		/// <param name="user"></param>
		/// <returns>
		///		Throws CymeVikDuplicateKeyException if the UserAccount has a unique index on the column 
		///		that does not allow duplicates, and we are inserting a duplicate.
		/// </returns>
		public static void UpdateData(User user)
		{
			UserFacade.UpdateData(user);
		}

		/// <summary>
		/// </summary>
		/// <param name="userId"></param>
		/// <exception>
		/// CymeVikIntegrityException
		/// </exception>
		public static void Delete(int userId)
		{
			UserDAO.Delete(userId);
		}

		#endregion

		private UserManager()
		{}
	}
}
