/*
 * Exposes MVC actions that drive test setup from outside, such as adding roles and sites,
 * rebuilding or dropping the database, reading queued emails and rewriting encounter dates. Most
 * actions reach business services through ServiceLocator and return the plain text "success". The
 * database actions share the settings held in ApplicationContext.CymeVikSettings:
 * SetInitialCatalog rewrites and saves the connection string before DeleteDatabase or later
 * executors use it. Configuration is reloaded, or the application restarted, after such changes so
 * that later requests see them.
 */
using System;
using System.Data.SqlClient;
using System.Linq;
using System.Security.Principal;
using System.Web.Mvc;
using CymeVik.Business.Batch;
using CymeVik.Business.Config;
using CymeVik.Business.Data.Dao.Security;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Db;
using CymeVik.Common.Core.Utils;
using CymeVik.Data.Dao.Batch;
using CymeVik.Web.App._mvc.Models.SystemConfiguration;
using CymeVik.Web.UI.Utils;
using SystemUtils = CymeVik.Web.UI.Utils.SystemUtils;

namespace CymeVik.Web.Services.Areas.app.Controllers
{
    public class FunctionalTestApiController : Controller
    {
        public string AddRoleToUser(string username, CymeVik.Common.Core.Enums.UserPermission role)
        {
            // The looked-up user passes its own id twice to GetSetupUser, and the updated setup
            // user is saved through UpdateLegacy.
            var userService = ServiceLocator<IUserServices>.Instance;

            var user = userService.Get(username, false);

            var setupUser = userService.GetSetupUser(user.UserId, null, user.UserId);

            // The permission enum is cast to its integer value, mapped to a system role and
            // granted at global or system level.
            setupUser.SetGlobalOrSystemLevelRole(Common.Core.Enums.UserRole.GetSystemRole((int)role), true);

            userService.UpdateLegacy(setupUser);

            return "success";
        }

        public string AddSite(string name, string code)
        {
            // The new site is tied to the "admin" account's primary customer; .Value throws
            // InvalidOperationException if that account has no primary customer.
            var admin = ServiceLocator<IUserServices>.Instance.Get("admin", false);

            var site = new CymeVik.Business.Security.Site();
            site.CustomerId = admin.PrimaryCustomerId.Value;
            site.SiteName = name;
            site.SiteCode = code;

            ServiceLocator<ISiteServices>.Instance.Update(admin.UserId, site);

            return "success";
        }

        /// <summary>
        /// Saves the host names, administrator email address and SMTP configuration, changes the admin password, grants file permissions, and reloads the updated configuration
        /// </summary>
        public string ConfigureNewDatabase(string databaseName, string adminUsername, string adminPassword, 
            SqlLoginContextModel context, string hostName, string portalHostName,
            string systemEmailFromAddress, string newPassword)
        {
            // These assignments change only the in-memory settings until SaveCymeVikDbSettings
            // writes them to the database named by the current connection string.
            ApplicationContext.CymeVikDbSettings.HostName = hostName;
            ApplicationContext.CymeVikDbSettings.PortalHostName = portalHostName;
            ApplicationContext.CymeVikDbSettings.SystemAdministratorEmailAddress = systemEmailFromAddress;
            ApplicationContext.CymeVikDbSettings.SmtpConfig = new Common.Core.Applications.SmtpConfig("smtp.testserver.example", "testserver", "smtpuser", "<SMTP_PASSWORD>", 25, true);

            CymeVikSystemDAO.SaveCymeVikDbSettings(ApplicationContext.CymeVikSettings.DbConnectionString, ApplicationContext.CymeVikDbSettings);

            // The password change targets the "admin" login and is made by that same user.
            var adminUser = ServiceLocator<IAuthenticationServices>.Instance.GetUserLogin(null, "admin", false, null);
            ServiceLocator<IUserServices>.Instance.ChangePassword(adminUser.UserId, adminUser.UserId, newPassword, null);

            var loginContext = new LoginContext(adminUsername, adminPassword);
            // File permissions are granted to the Windows identity the request runs under, using
            // the supplied admin credentials as the login context.
            var windowsIdentity = WindowsIdentity.GetCurrent();
            ServiceLocator<ISystemServices>.Instance.GrantFilePermissions(windowsIdentity, loginContext);

            // Reloading last lets the running application pick up the settings saved above.
            SystemUtils.ReloadConfiguration();

            return "success";
        }

        /// <summary>
        /// Determines if a database with the given name exists using the given sql login context
        /// </summary>
        public bool DoesDatabaseExist(string databaseName, SqlLoginContextModel context)
        {
            var sqlExecutor = new SqlExecutor(ApplicationContext.CymeVikSettings.DbConnectionString);

            try
            {
                // The finally block clears the SQL security context even when the existence check
                // throws.
                sqlExecutor.SetSecurity(context.SqlLoginContext);
                return sqlExecutor.DoesDatabaseExist(databaseName);
            }
            finally
            {
                sqlExecutor.UnsetSecurity();
            }
        }

        /// <summary>
        /// Returns the body of the email matching the given email ID
        /// </summary>
        public string GetEmailBody(int emailId)
        {
            return ServiceLocator<IEmailServices>.Instance.Get(emailId).Body;
        }

        /// <summary>
        /// Returns a comma-delimited list of email IDs filtered according to the given parameters
        /// </summary>
        public string GetEmailIds(string username = null, string subject = null, EmailTemplateType type = EmailTemplateType.NotSet, 
            EmailStatus status = EmailStatus.NotSet, DateTime? earliestCreateDate = null, DateTime? latestCreateDate = null)
        {
            var emailService = ServiceLocator<IEmailServices>.Instance;

            // Username, status and the create-date range are passed to the service; subject and
            // template type are filtered in memory afterwards.
            var emails = emailService.GetEmails(null, username, status, earliestCreateDate, latestCreateDate);

            if (!string.IsNullOrEmpty(subject))
            {
                // Subject must match exactly; a null or empty subject skips this filter.
                emails = emails.Where(v => v.Subject == subject).ToList();
            }

            if (type != EmailTemplateType.NotSet)
            {
                emails = emails.Where(v => v.TemplateType == type).ToList();
            }

            // For example, matching emails 12 and 15 give "12,15".
            return StringUtils.GetDelimitedString(emails.Select(v => v.EmailId), ",");
        }

        /// <summary>
        /// Removes file permissions, points the configuration at the given database and deletes it, sets the encryption of parameters, and restarts the application
        /// </summary>
        public string InitializeNewInstallation(string databaseName, string adminUsername, string adminPassword, 
            SqlLoginContextModel context, bool enableEncryption = true)
        {
            // Any failure is returned to the caller as the message and stack trace instead of
            // being thrown.
            try
            {
                var loginContext = new LoginContext(adminUsername, adminPassword);

                ServiceLocator<ISystemServices>.Instance.RemoveFilePermissions(WindowsIdentity.GetCurrent(), loginContext);

                // The catalog is switched first, so the executor built inside DeleteDatabase
                // connects with a connection string naming databaseName.
                SetInitialCatalog(databaseName);

                // With no SQL username supplied, the Windows admin credentials are used instead.
                if (string.IsNullOrEmpty(context.Username))
                {
                    context.UseWindowsAdminCredentials = true;
                }

                // Deletion is tried twice; only a second failure reaches the catch block.
                Attempt(2, () => DeleteDatabase(databaseName, context.SqlLoginContext));

                ApplicationContext.CymeVikSettings.EncryptParameters = enableEncryption;
                ApplicationContext.CymeVikSettings.Save();

                // The restart comes after Save, so the new application starts with the saved
                // encryption flag.
                SystemUtils.RestartApplication();
            }
            catch (Exception e)
            {
                return e.Message + "\r\n" + e.StackTrace;
            }

            return "success";
        }

        /// <summary>
        /// Deletes the given database if it exists, creates it again, and reloads the updated configuration
        /// </summary>
        public string RecreateDatabase(string databaseName, SqlLoginContextModel context)
        {
            SetInitialCatalog(databaseName);

            DeleteDatabase(databaseName, context.SqlLoginContext);

            // Pooled connections still open to the dropped database are discarded before the
            // configuration is reloaded and the database is created again.
            SqlConnection.ClearAllPools();
            SystemUtils.ReloadConfiguration();

            ServiceLocator<IDatabaseServices>.Instance.CreateDatabase(context.SqlLoginContext, ApplicationContext.CymeVikSettings.DbConnectionString, false);
            // Reloading a second time lets the services below read from the newly created
            // database.
            SystemUtils.ReloadConfiguration();

            var customer = ServiceLocator<ICustomerServices>.Instance.GetCustomer(100);
            customer.HideInaccessibleUniversalVariables = false;
            ServiceLocator<ICustomerServices>.Instance.Update(-1, customer, true);

            return "success";
        }

        /// <summary>
        /// Restarts the web application
        /// </summary>
        public string RestartApplication()
        {
            SystemUtils.RestartApplication();

            return "success";
        }

        /// <summary>
        /// Runs all notifications from the current batch of notification requests
        /// </summary>
        public string RunNotifications()
        {
            // Each pending request's portal is fetched by PortalId.Value, which throws if a
            // request has no portal id.
            var requests = NotificationLogDAO.SelectNotificationRequest();

            foreach (var request in requests)
            {
                var portal = ServiceLocator<IPortalServices>.Instance.Get(request.PortalId.Value, false, null);

                ServiceLocator<IBatchServices>.Instance.AddPendingEmailAndLogNotification(ServiceLocator<ICacheServices>.Instance.GetProjectValue(request.ProjectId), portal, request);
            }

            return "success";
        }

        /// <summary>
        /// Sets the create date of an encounter for the subject of the user matching the given username
        /// </summary>
        public string SetEncounterCreateDate(string username, DateTime encounterDate, DateTime createDate)
        {
            var sqlExecutor = new SqlExecutor(ApplicationContext.CymeVikSettings.DbConnectionString);

            // The values are placed inside quoted SQL literals by string.Format, so the dates are
            // written with the current culture's default DateTime text.
            var sql = @"
UPDATE dbo.Encounter
SET CreateDate = '{0}'
WHERE EncounterDate = '{1}'
AND SubjectId = (SELECT SubjectId FROM dbo.Users WHERE Username = '{2}')
";

            sql = string.Format(sql, createDate, encounterDate, EscapeSqlLiteral(username));

            sqlExecutor.ExecuteNonQuery(sql);

            return "success";
        }

        /// <summary>
        /// Sets the create date of an encounter for the subject matching the given reference ID
        /// </summary>
        public string SetEncounterCreateDateByReferenceId(string referenceId, DateTime encounterDate, DateTime createDate)
        {
            var sqlExecutor = new SqlExecutor(ApplicationContext.CymeVikSettings.DbConnectionString);

            var sql = @"
UPDATE dbo.Encounter
SET CreateDate = '{0}'
WHERE EncounterDate = '{1}'
AND SubjectId = (SELECT SubjectId FROM dbo.Subject WHERE ReferenceId = '{2}')
";

            sql = string.Format(sql, createDate, encounterDate, EscapeSqlLiteral(referenceId));

            sqlExecutor.ExecuteNonQuery(sql);

            return "success";
        }

        /// <summary>
        /// Sets the number of seconds between URL pings, and the number of seconds between redundant URL configuration warnings
        /// </summary>
        public string SetUrlCymeVikSettings(int pingSeconds, int warningSeconds)
        {
            // Both values are stored before a single Save persists them together.
            ApplicationContext.CymeVikSettings.UrlConfigurationWarningSeconds = warningSeconds;
            ApplicationContext.CymeVikSettings.UrlPingSeconds = pingSeconds;
            ApplicationContext.CymeVikSettings.Save();

            return "success";
        }

        /// <summary>
        /// Doubles each single quote so the value stays inside a quoted T-SQL literal, e.g. O'Brien
        /// becomes O''Brien; null stays null and string.Format renders it as empty text.
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Runs the action up to retryTimes times and stops at the first success. With 2, a first
        /// failure is swallowed and attempts becomes 1, and a second failure is rethrown with its
        /// original stack. With 0 or fewer, the action never runs.
        /// </summary>
        private void Attempt(int retryTimes, Action action)
        {
            var attempts = 0;
            while (attempts < retryTimes)
            {
                try
                {
                    action();
                    return;
                }
                catch
                {
                    // Only the failure of the final allowed attempt escapes; earlier failures fall
                    // through to attempts++.
                    if (attempts == retryTimes - 1)
                    {
                        throw;
                    }
                }
                attempts++;
            }
        }

        private static void DeleteDatabase(string databaseName, SqlLoginContext loginContext)
        {
            var sqlExecutor = new SqlExecutor(ApplicationContext.CymeVikSettings.DbConnectionString);
            // Security is set before any query so that clearing, checking and dropping all run
            // under the given login.
            sqlExecutor.SetSecurity(loginContext);

            // Exception possible if not authorized
            try
            {
                sqlExecutor.ClearAllDatabaseProcesses(databaseName);
            }
            catch
            {
            }

            // DropDatabase receives no name; both callers point the connection string's initial
            // catalog at databaseName beforehand.
            if (sqlExecutor.DoesDatabaseExist(databaseName))
            {
                    try
                    {
                        sqlExecutor.DropDatabase();
                    }
                    finally
                    {
                        // Security is cleared whether the drop succeeds or throws.
                        sqlExecutor.UnsetSecurity();
                    }                                    
            }
            else
            {
                sqlExecutor.UnsetSecurity();
            }
        }

        /// <summary>
        /// Parses the stored connection string, replaces only its initial catalog and saves the
        /// result, so that every SqlExecutor built afterwards from DbConnectionString targets
        /// databaseName.
        /// </summary>
        private static void SetInitialCatalog(string databaseName)
        {
            var connectionStringManager = new SqlServerConnectionStringManager(ApplicationContext.CymeVikSettings.DbConnectionString);

            connectionStringManager.InitialCatalog = databaseName;

            ApplicationContext.CymeVikSettings.DbConnectionString = connectionStringManager.ConnectionString;
            ApplicationContext.CymeVikSettings.Save();
        }
    }
}
