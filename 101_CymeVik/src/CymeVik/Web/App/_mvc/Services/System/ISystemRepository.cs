using System.Security.Principal;

using CymeVik.Common.Core.Db;

#pragma warning disable 1591

namespace CymeVik.Web.App._mvc.Services.System
{
    public interface ISystemRepository
    {
        #region Methods (4) 

        // Public Methods (4) 

        /// <summary>
        /// Creates an empty log directory that we can write messages to...
        /// </summary>
        void CreateLogDirectory(LoginContext context);

        /// <summary>
        /// Grants full control on the log and temp folders only where they are not yet writable.
        /// </summary>
        void GrantFilePermissions(WindowsIdentity identity, LoginContext context);

        /// <summary>
        /// Returns the test result message.
        /// </summary>
        string TestSettings(string server, string domain, string username, string password, int port, string emailAddress);

        /// <summary>
        /// Creates the given folder if it is missing, then grants the identity rights on the
        /// configured log and temp folders.
        /// </summary>
        void SetupLogDirectory(WindowsIdentity identity, LoginContext getLoginContextFromSession, string directory);

        #endregion Methods 
    }
}
