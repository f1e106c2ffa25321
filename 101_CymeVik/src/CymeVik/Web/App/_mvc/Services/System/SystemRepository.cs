/*
 * Creates the log directory, grants access to the log and temp directories, and tests mail
 * settings. The three directory methods share one pattern: impersonate the account from the given
 * LoginContext, work on the file system under that account only if Impersonate returned null, and
 * revert in a finally block so impersonation does not outlive the call. Directory paths come from
 * ApplicationContext.CymeVikDbSettings. The writable flags read from
 * ApplicationContext.ConfigurationStatus decide which grants are made, and two of the methods call
 * Refresh afterwards so later reads see the new state.
 */
#region Imports

using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Web.SessionState;

using CymeVik.Common.Core;
using CymeVik.Common.Core.Db;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Core.Batch;

#endregion

namespace CymeVik.Web.App._mvc.Services.System
{
    /// <summary>
    /// Domain methods pertaining to the file system and mail settings.
    /// </summary>
    public class SystemRepository : ISystemRepository
    {
        #region Methods (4) 

        // Public Methods (4) 

        public void CreateLogDirectory(LoginContext context)
        {
            var helper = new ImpersonationHelper(context.Username, context.Password);

            try
            {
                // Create the directory
                string error = helper.Impersonate();

                // A non-null error string skips all file work, and the caller gets no indication
                // of it.
                if (error == null)
                {
                    string directory = ApplicationContext.CymeVikDbSettings.LogDirectory;

                    string logDirectory = directory;
                    Directory.CreateDirectory(logDirectory);

                    // Reverts before refreshing the configuration status, so the refresh runs
                    // without impersonation.
                    helper.Unimpersonate();

                    ApplicationContext.ConfigurationStatus.Refresh();
                }
            }
            finally
            {
                helper.Unimpersonate();
            }
        }

        public void GrantFilePermissions(WindowsIdentity identity, LoginContext context)
        {
            var helper = new ImpersonationHelper(context.Username, context.Password);

            try
            {
                // Grant permissions to the directory...
                string error = helper.Impersonate();

                if (error == null)
                {
                    // Grants FullControl to the given identity only for directories the status
                    // reports as not writable. The status is not refreshed here, so it reflects
                    // its last Refresh.
                    if (!ApplicationContext.ConfigurationStatus.LogDirectoryWritable)
                    {
                        FileUtils.GrantFileSecurity(identity, ApplicationContext.CymeVikDbSettings.LogDirectory, FileSystemRights.FullControl, AccessControlType.Allow);
                    }

                    if (!ApplicationContext.ConfigurationStatus.TempDirectoryWritable)
                    {
                        FileUtils.GrantFileSecurity(identity, ApplicationContext.CymeVikDbSettings.PhysicalTempDirectory, FileSystemRights.FullControl, AccessControlType.Allow);
                    }
                }
            }
            finally
            {
                helper.Unimpersonate();
            }
        }

        /// <summary>
        /// Tests the given mail server settings.
        /// </summary>
        public string TestSettings(string server, string domain, string username, string password, int port, string emailAddress)
        {
            // Passes straight through to SmtpConfig.TestSettings and returns its string unchanged.
            return SmtpConfig.TestSettings(server, domain, username, password, port, emailAddress);
        }


        public void SetupLogDirectory(WindowsIdentity identity, LoginContext getLoginContextFromSession, string directory)
        {
            var helper = new ImpersonationHelper(getLoginContextFromSession.Username, getLoginContextFromSession.Password);

            try
            {
                // Create the directory
                string error = helper.Impersonate();

                if (error == null)
                {
                    // Unlike CreateLogDirectory, this creates the directory passed in, not the
                    // configured LogDirectory, while the grants below still target the configured
                    // log and temp paths.
                    if (!Directory.Exists(directory))
                    {
                        //create the physical folder
                        Directory.CreateDirectory(directory);    
                    }

                    //Grant access to all the folder to the application pool user
                    if (!ApplicationContext.ConfigurationStatus.LogDirectoryWritable)
                    {
                        FileUtils.GrantFileSecurity(identity, ApplicationContext.CymeVikDbSettings.LogDirectory, FileSystemRights.FullControl, AccessControlType.Allow);
                    }

                    //Grant access to all the folder to the application pool user
                    if (!ApplicationContext.ConfigurationStatus.TempDirectoryWritable)
                    {
                        FileUtils.GrantFileSecurity(identity, ApplicationContext.CymeVikDbSettings.PhysicalTempDirectory, FileSystemRights.FullControl, AccessControlType.Allow);
                    }

                    // Runs while impersonation is still active, unlike the refresh in
                    // CreateLogDirectory.
                    ApplicationContext.ConfigurationStatus.Refresh();
                }
            }
            finally
            {
                helper.Unimpersonate();
            }
        }





        #endregion Methods 
    }
}
