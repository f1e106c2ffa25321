/*
 * Declares system setup operations: creating and setting up the log directory, granting file
 * permissions to a Windows identity, reading settings, and testing mail server settings.
 */
using System.Security.Principal;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Db;

namespace CymeVik.Business.Services {
	public interface ISystemServices {
		void CreateLogDirectory(LoginContext context);
		ICymeVikSettings GetSystemSettings();
		void GrantFilePermissions(WindowsIdentity identity, LoginContext context);
		string TestSettings(string server, string domain, string username, string password, int port, string emailAddress);
		void SetupLogDirectory(WindowsIdentity identity, LoginContext getLoginContextFromSession, string directory);
	}
}
