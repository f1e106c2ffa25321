/*
 * Provides system-wide helpers: settings and database time lookups, best-effort user activity
 * logging, an SMTP settings test, and granting or revoking Modify rights on the log and temp
 * directories. The two permission methods impersonate a local administrator built from the login
 * context's credentials. They act only on the directories whose writability flag calls for it, and
 * end the impersonation in a finally block even when a step throws.
 */
using System;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Web;
using CymeVik.Business.Config;
using CymeVik.Business.Data.Dao.Users;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Db;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Core.Utils;
using CymeVik.Data.Core;
using CymeVik.Data.Dao;
using ApplicationContext = CymeVik.Business.Config.ApplicationContext;

namespace CymeVik.Business.Services.Impl
{
    /// <summary>
    ///     This class contains general system services which are available to any part of the system.
    /// </summary>
    public class SystemServices : ISystemServices
    {
        #region ISystemServices Members

        /// <summary>
        ///     Returns the application-specific settings for CymeVik which are in the Web.config file for web
        ///     related system functions and the definitions XML file for data access.  This method should not be used
        ///     for web SSO login, web cookie crypto keys or SMTP login details (as these are external to the application).
        /// </summary>
        public CymeVikSettings GetSystemSettings()
        {
            return ApplicationContext.CymeVikSettings;
        }

        public DateTime GetDatabaseTime(SqlContext context)
        {
            return SecurityDAO.GetDatabaseTime(context);
        }

        /// <summary>
        ///     Returns the application-specific settings for CymeVik which are in the Connections files for
        ///     data access.
        /// </summary>
        public CymeVikDbSettings GetDbSettings()
        {
            return ApplicationContext.CymeVikDbSettings;
        }

        public void RecordUserActivity(int userId, int customerId, int projectId,
            string description, int? id1 = null, int? id2 = null, int? id3 = null, int? id4 = null)
        {
            // Failures are logged and swallowed, so a failed activity write never interrupts the
            // caller's operation.
            try
            {
                UserActivityDAO.Add(userId, customerId, projectId, description, id1, id2, id3, id4);
            }
            catch (Exception e)
            {
                Loggers.Error.Error(e, "Exception recording user activity");
            }
        }

        public void GrantFilePermissions(WindowsIdentity identity, LoginContext context)
        {
            // Impersonation uses the credentials from the login context; if it fails, the error is
            // thrown as a WebApiException and nothing is granted, while Unimpersonate still runs
            // in the finally block.
            var ih = new ImpersonationHelper(context.Username, context.Password);
            try
            {
                CymeVikError impersonationError = ih.ImpersonateLocalAdministrator();
                if (impersonationError != null)
                {
                    throw new WebApiException(impersonationError);
                }

                // A directory gets Modify rights only when the configuration status reports it as
                // not writable; for example, a writable log directory and an unwritable temp
                // directory lead to a single grant, on the temp directory.
                if (ApplicationContext.ConfigurationStatus.LogDirectoryWritable == false)
                {
                    FileUtils.GrantFileSecurity(identity,
                        ApplicationContext.CymeVikDbSettings.PhysicalLogDirectory,
                        FileSystemRights.Modify,
                        AccessControlType.Allow);
                }

                if (ApplicationContext.ConfigurationStatus.TempDirectoryWritable == false)
                {
                    FileUtils.GrantFileSecurity(identity,
                        ApplicationContext.CymeVikDbSettings.PhysicalTempDirectory,
                        FileSystemRights.Modify,
                        AccessControlType.Allow);
                }
            }
            finally
            {
                ih.Unimpersonate();
            }
        }

        public void RemoveFilePermissions(WindowsIdentity identity, LoginContext context)
        {
            // Same impersonation and error handling as the grant method.
            var ih = new ImpersonationHelper(context.Username, context.Password);
            try
            {
                CymeVikError impersonationError = ih.ImpersonateLocalAdministrator();
                if (impersonationError != null)
                {
                    throw new WebApiException(impersonationError);
                }

                // Mirror of the grant: rights are revoked only where the status reports the
                // directory as writable.
                if (ApplicationContext.ConfigurationStatus.LogDirectoryWritable)
                {
                    FileUtils.RevokeFileSecurity(identity,
                        ApplicationContext.CymeVikDbSettings.PhysicalLogDirectory,
                        FileSystemRights.Modify,
                        AccessControlType.Allow);
                }

                if (ApplicationContext.ConfigurationStatus.TempDirectoryWritable)
                {
                    FileUtils.RevokeFileSecurity(identity,
                        ApplicationContext.CymeVikDbSettings.PhysicalTempDirectory,
                        FileSystemRights.Modify,
                        AccessControlType.Allow);
                }
            }
            finally
            {
                ih.Unimpersonate();
            }
        }

        public string TestSmtpSettings(string server, string domain, string username,
            string password, int port, bool enableSsl)
        {
            // The test timeout, in seconds, comes from application settings; the test uses a fixed
            // sender address and returns SmtpConfig's string result to the caller unchanged.
            int timeout = ApplicationContext.CymeVikSettings.SmtpConfigurationTestTimeoutSeconds;
            return SmtpConfig.TestSettings(
                server, domain, username,
                password, port, enableSsl,
                "no-reply@mailhost.example", timeout);
        }

        #endregion
    }
}
