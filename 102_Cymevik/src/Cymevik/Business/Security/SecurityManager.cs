using System.Collections.Generic;
using CymeVik.Business.UserNS;
using CymeVik.Common.Core.Encryption;
using CymeVik.Data.Dao;
using CymeVik.Data.Facade;

namespace CymeVik.Business.Security
{
	/// <summary>
	/// Busines layer class used to check a users login credentials.
	/// </summary>
	public static class SecurityManager
	{
		/// <summary>
		/// Checks user's login credentials.
		/// </summary>
		/// <param name="loginName">The user's login name.</param>
		/// <param name="password">The user's password.</param>
		/// <returns>Login result.</returns>
		public static LoginResult GetLoginInformation(string loginName, string password)
		{
			// encrypt the user's entered password
			string hashedPassword = EncryptionUtils.HashPassword(password);

			// get the login information from the database based upon user's login name
			UserLogin userInfo = UserManager.GetUserCustomer(null, loginName, true);

			// Set Login result properties
			LoginResult loginResult = new LoginResult(loginName, userInfo, hashedPassword);

			// Roles and rights are loaded only for a successful login.
			if (loginResult.LoginError == LoginError.Success)
			{
				// populate the login result object with values from authorization tables
				SecurityFacade.SelectAuthorizationData(loginResult);
			}

			return loginResult;
		}

		public static LoginResult GetLoginInformation(int userId)
		{
			// get the login information from the database based upon user's id
			UserLogin userInfo = UserManager.GetUserCustomer(userId, null, true);

			// Set Login result properties
			LoginResult loginResult = new LoginResult(userInfo == null ? null : userInfo.LoginName, userInfo, userInfo == null ? null : userInfo.HashedPassword);

			if (loginResult.LoginError == LoginError.Success)
			{
				// populate the login result object with values from authorization tables
				SecurityFacade.SelectAuthorizationData(loginResult);
			}

			return loginResult;
		}

		public static List<int> SelectGlobalAndSystemRoleCodes(int userId)
		{
			// Returns the user's global and system role codes from the data layer.
			return UserRoleDAO.SelectGlobalAndSystemRoleCodes(userId);
		}
	}
}
