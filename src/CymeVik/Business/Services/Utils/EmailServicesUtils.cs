/*
 * Builds a fixed system user with id 1 for email services.
 */
using CymeVik.Business.Security;
using CymeVik.Business.UserNS;

namespace CymeVik.Business.Services.Utils
{
	public static class EmailServicesUtils
	{
		public static IUser CreateSystemUser(string emailAddress)
		{
			// A null or empty address falls back to the fixed support address.
			var userEmailAddress = !string.IsNullOrEmpty(emailAddress)
				                       ? emailAddress
				                       : "support@helpdesk.example";

			return new DisplayUser(1, "SystemUser", "System", null, "User", userEmailAddress);
		}
	}
}
