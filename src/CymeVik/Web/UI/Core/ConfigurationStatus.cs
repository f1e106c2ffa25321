/*
 * Runs a set of installation checks (database status, the log, temp and remote documents
 * directories, the maintenance window file, the script engine, SMTP settings and both host names)
 * and keeps each result in a property. The constructor or Refresh calls Initialize, which wraps
 * InitializeInternal. InitializeInternal refreshes the database status, stops early when the
 * database settings cannot be read, and otherwise runs each Check method in turn against the
 * settings from ApplicationContext. IsValid and Errors only combine the stored results, so they
 * reflect the last run. GetUrlToRedirectTo uses IsValid to decide whether a request goes to a
 * configuration page. GetLoginWarnings works separately, from two access timestamps and from job
 * run statistics.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Principal;
using System.Web;
using NLog;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Constants;
using CymeVik.Common.Core.Utils;
using CymeVik.Business.Config;
using ApplicationContext = CymeVik.Business.Config.ApplicationContext;
using CymeVik.Business.Data.Dao.Security;
using CymeVik.Business.ExpressionEvaluation;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Validation;
using CymeVik.Web.UI.Navigation.Pages;
using CymeVik.Web.UI.Security;

namespace CymeVik.Web.UI.Core
{
    public class ConfigurationStatus : IConfigurationStatus
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Starts at construction time. The host name URL therefore counts as working until
        /// UrlConfigurationWarningSeconds pass without a call to UpdateLastHostNameUrlAccessTime.
        /// </summary>
        private DateTime _lastHostNameUrlAccess = DateTime.Now;

        /// <summary>
        /// Same scheme as the host name timestamp, but for the portal URL. It is updated by
        /// UpdateLastPortalSubdomainAccessTime and read by IsPortalBaseUrlWorking.
        /// </summary>
        private DateTime _lastPortalSubdomainAccess = DateTime.Now;

        /// <summary>
        /// Last term of IsValid: setting it false makes IsValid false whatever the other checks
        /// say. Both constructors set it true.
        /// </summary>
        internal bool IsValidForTesting { get; set; }

        /// <summary>
        /// Sets only the test flag. No checks run and DatabaseConfigurationStatus is not assigned,
        /// so every check property keeps its default value.
        /// </summary>
        public ConfigurationStatus()
        {
            IsValidForTesting = true;
        }

        /// <summary>
        /// Passing false for initializeDatabaseStatus skips the Refresh of the given database
        /// status, so the checks run against that status as it already stands.
        /// </summary>
        public ConfigurationStatus(IDatabaseConfigurationStatus databaseConfigurationStatus, bool initializeDatabaseStatus = true)
        {
            DatabaseConfigurationStatus = databaseConfigurationStatus;
            IsValidForTesting = true;

            Initialize(initializeDatabaseStatus);
        }

        /// <summary>
        /// Gives the Windows identity name of the running process, which appears in the directory
        /// permission messages. Any exception yields a fixed placeholder text instead of
        /// propagating.
        /// </summary>
        public static string GetCurrentUsername()
        {
            try
            {
                return WindowsIdentity.GetCurrent().Name;
            }
            catch
            {
                return "Current WindowsIdentity not found";
            }
        }

        /// <summary>
        /// Any exception from the checks is logged, not thrown. Properties assigned before the
        /// failure keep their new values; the rest keep the values from the previous run.
        /// </summary>
        public void Initialize(bool initializeDatabaseStatus)
        {
            try
            {
                InitializeInternal(initializeDatabaseStatus);
            }
            catch (Exception e)
            {
                Logger.Error(e, "CONFIGURATION: Error initializing configuration");
            }
        }

        /// <summary>
        /// Probes the script engine by evaluating a one-line JavaScript statement. It returns null
        /// when that works, otherwise the exception message followed by its stack trace.
        /// </summary>
        private static string GetMsScriptControlError()
        {
            try
            {
                using (var evaluator = new ScriptEvaluator(Common.Core.Enums.ScriptLanguage.JavaScript, "var test = 1;", ""))
                {
                    evaluator.Evaluate();
                }
            }
            catch (Exception e)
            {
                return e.Message + "\r\n\r\nStackTrace\r\n" + e.StackTrace;
            }

            return null;
        }

        private void InitializeInternal(bool initializeDatabaseStatus)
        {
            Logger.Trace("CONFIGURATION: Begin configuration initialize");

            if (initializeDatabaseStatus)
            {
                // Refreshing first means the CanGetCymeVikDbSettings test below sees the current
                // database state, not the one from construction.
                DatabaseConfigurationStatus.Refresh();
            }

            // can't continue if database is not configured
            if (!DatabaseConfigurationStatus.CanGetCymeVikDbSettings)
            {
                Logger.Error("Database is not configured correctly.");
                // Returning here leaves every check property as the previous run left it (defaults
                // on the first run). IsValid still fails, because it also requires the Ready
                // status.
                return;
            }

            // Read after the early return because CanGetCymeVikDbSettings is true only for Ready
            // or VersionMismatch.
            var cymeVikDbSettings = ApplicationContext.CymeVikDbSettings;

            // Each check writes only its own properties and none reads another's result, so the
            // order only affects the order of log entries.
            CheckLogDirectory(cymeVikDbSettings);
            CheckTempDirectory(cymeVikDbSettings);
            CheckRemoteDocumentsDirectory(cymeVikDbSettings);
            CheckMaintenanceWindow();
            CheckMsScriptControl();
            CheckSmtpSettings(cymeVikDbSettings);
            CheckHostName(cymeVikDbSettings);
            CheckPortalHostName(cymeVikDbSettings);

            Logger.Trace("CONFIGURATION: End configuration initialize");
        }

        private void CheckLogDirectory(CymeVikDbSettings settings)
        {
            Logger.Trace("CONFIGURATION: Checking log directory");

            // Assumed true, then cleared for a null or empty path or for a directory that does not
            // exist.
            LogDirectoryExists = true;
            if (string.IsNullOrEmpty(settings.PhysicalLogDirectory) || !Directory.Exists(settings.PhysicalLogDirectory))
            {
                LogDirectoryExists = false;
                Logger.Error("CONFIGURATION: The log directory ({0}) does not exist.", settings.PhysicalLogDirectory);
            }

            LogDirectoryWritable = false;
            // Writability is tested only for an existing directory, so a missing log directory
            // reports both flags false.
            if (LogDirectoryExists)
            {
                LogDirectoryWritable = FileUtils.IsDirectoryWritable(settings.PhysicalLogDirectory);
                if (!LogDirectoryWritable)
                {
                    Logger.Error("CONFIGURATION: The log directory ({0}) is not writable for service account ({1}).", settings.PhysicalLogDirectory, GetCurrentUsername());
                }
            }
        }

        private void CheckTempDirectory(CymeVikDbSettings settings)
        {
            Logger.Trace("CONFIGURATION: Checking temp directory");

            // An empty path counts as not writable without touching the disk. There is no separate
            // existence check here; IsDirectoryWritable alone decides.
            TempDirectoryWritable = !string.IsNullOrEmpty(settings.PhysicalTempDirectory);
            if (TempDirectoryWritable)
            {
                TempDirectoryWritable = FileUtils.IsDirectoryWritable(settings.PhysicalTempDirectory);
            }

            if (!TempDirectoryWritable)
            {
                Logger.Error("CONFIGURATION: The temp directory ({0}) is not writable for service account ({1}).", settings.PhysicalTempDirectory, GetCurrentUsername());
            }
        }

        private void CheckRemoteDocumentsDirectory(CymeVikDbSettings settings)
        {
            Logger.Trace("CONFIGURATION: Checking remote documents directory");

            // The remote documents path is optional: an empty path leaves Exists false and logs
            // nothing. IsValid accepts a missing directory and fails only when it exists but is
            // not writable.
            RemoteDocumentsDirectoryExists = false;
            if (!string.IsNullOrEmpty(settings.RemoteDocumentPath))
            {
                if (Directory.Exists(settings.RemoteDocumentPath))
                {
                    RemoteDocumentsDirectoryExists = true;
                }
                else
                {
                    Logger.Error("CONFIGURATION: The remote documents directory ({0}) does not exist.", settings.RemoteDocumentPath);
                }
            }

            RemoteDocumentsDirectoryWritable = false;
            if (RemoteDocumentsDirectoryExists)
            {
                RemoteDocumentsDirectoryWritable = FileUtils.IsDirectoryWritable(settings.RemoteDocumentPath);
                if (!RemoteDocumentsDirectoryWritable)
                {
                    Logger.Error("CONFIGURATION: The remote documents directory ({0}) is not writable for service account ({1}).", settings.RemoteDocumentPath, GetCurrentUsername());
                }
            }
        }

        private void CheckMaintenanceWindow()
        {
            Logger.Trace("CONFIGURATION: Checking Maintenance Window file: " + Path.Combine(MaintenanceWindow.Instance.Directory, "maintenanceWindow.json"));
            // MaintenanceWindowError is assigned only when the file is invalid; a valid file
            // leaves the current value in place.
            if (!MaintenanceWindow.Instance.Valid)
            {
                MaintenanceWindowError = MaintenanceWindow.Instance.InvalidReason;
                Logger.Error("CONFIGURATION: MaintenanceWindow file not valid: " + MaintenanceWindow.Instance.InvalidReason);
            }
        }

        private void CheckMsScriptControl()
        {
            Logger.Trace("CONFIGURATION: Checking MS Script Control");

            MsScriptControlError = GetMsScriptControlError();
            if (MsScriptControlError != null)
            {
                Logger.Error("CONFIGURATION: The MSScriptControl failed with the following error:\r\n\r\n{0}", MsScriptControlError);
            }
        }

        private void CheckSmtpSettings(CymeVikDbSettings settings)
        {
            Logger.Trace("CONFIGURATION: Checking SMTP configuration");

            // Passes when the stored SMTP settings are valid or when IgnoreInvalidSmtpSettings is
            // set. For example, incomplete settings with that flag on still give ValidSmtpServer
            // true.
            ValidSmtpServer = settings.SmtpConfig.AreSettingsValid || settings.SmtpConfig.IgnoreInvalidSmtpSettings;
            if (!ValidSmtpServer)
            {
                Logger.Error("CONFIGURATION: SMTP Server not configured correctly");
            }
        }

        private void CheckHostName(CymeVikDbSettings settings)
        {
            // Only an empty value counts as not set; the host name's format is not checked.
            HostNameNotSet = string.IsNullOrEmpty(settings.HostName);
            if (HostNameNotSet)
            {
                Logger.Error("CONFIGURATION: Host Name is not set.");
            }
        }

        private void CheckPortalHostName(CymeVikDbSettings settings)
        {
            PortalHostNameNotSet = string.IsNullOrEmpty(settings.PortalHostName);
            if (PortalHostNameNotSet)
            {
                Logger.Error("CONFIGURATION: Portal Host Name is not set.");
            }
        }

        private bool IsHostNameUrlWorking()
        {
            // True while the last recorded access is at most UrlConfigurationWarningSeconds old.
            // With a 600 second setting, an access 601 seconds ago gives false and produces a
            // login warning.
            return (DateTime.Now - _lastHostNameUrlAccess).TotalSeconds <= ApplicationContext.CymeVikSettings.UrlConfigurationWarningSeconds;
        }

        private bool IsPortalBaseUrlWorking()
        {
            return (DateTime.Now - _lastPortalSubdomainAccess).TotalSeconds <= ApplicationContext.CymeVikSettings.UrlConfigurationWarningSeconds;
        }

        private bool IsSmtpServerWorking()
        {
            // The IgnoreInvalidSmtpServer setting short-circuits before any job statistics are
            // fetched.
            if (ApplicationContext.CymeVikSettings.IgnoreInvalidSmtpServer)
            {
                return true;
            }

            var emailerJobStatus = ServiceLocator<Business.Services.IJobServices>.Instance.GetJobRunStatistics(Business.Batch.JobType.Emailer);
            var smtpMonitorStatus = ServiceLocator<Business.Services.IJobServices>.Instance.GetJobRunStatistics(Business.Batch.JobType.SmtpMonitor);
            var seconds = ApplicationContext.CymeVikSettings.SmtpConfigurationWarningSeconds;

            // Both the Emailer and the SmtpMonitor jobs must be working within
            // SmtpConfigurationWarningSeconds; one of them failing is enough for a warning.
            return emailerJobStatus.IsWorking(seconds) && smtpMonitorStatus.IsWorking(seconds);
        }

        /// <summary>
        /// Lists path prefixes (error pages, test APIs, system and system configuration pages) that
        /// are served even when the configuration is invalid, so those pages stay reachable. The
        /// comparison is a case-sensitive StartsWith on the current request path, so it needs an
        /// active HttpContext.
        /// </summary>
        private static bool IsUrlAllowed()
        {
            var path = HttpContext.Current.Request.Path;
            return path.StartsWith(VirtualPathUtility.ToAbsolute("~/Areas/app/WebForms/Errors")) ||
                   path.StartsWith(VirtualPathUtility.ToAbsolute("~/app/TestApi")) ||
				   path.StartsWith(VirtualPathUtility.ToAbsolute("~/app/FunctionalTestApi")) ||
                   path.StartsWith(VirtualPathUtility.ToAbsolute("~/app/System")) ||
                   path.StartsWith(VirtualPathUtility.ToAbsolute(PageLinks.SystemConfiguration.SystemTools.Url)) ||
                   path.StartsWith(VirtualPathUtility.ToAbsolute("~/app/SystemConfiguration")) ||
                   path.StartsWith(VirtualPathUtility.ToAbsolute("~/Areas/app/WebForms/SystemConfiguration"));
        }

        #region IConfigurationStatus

        public IDatabaseConfigurationStatus DatabaseConfigurationStatus { get; }

        /// <summary>
        /// Null means the maintenance window file was valid or has not been checked yet.
        /// </summary>
        public string MaintenanceWindowError { get; private set; }

        public string MsScriptControlError { get; private set; }

        public bool LogDirectoryExists { get; private set; }

        public bool LogDirectoryWritable { get; private set; }

        public bool RemoteDocumentsDirectoryExists { get; private set; }

        public bool RemoteDocumentsDirectoryWritable { get; private set; }

        public bool TempDirectoryWritable { get; private set; }

        public bool HostNameNotSet { get; private set; }

        public bool PortalHostNameNotSet { get; private set; }

        public bool ValidSmtpServer { get; private set; }

        /// <summary>
        /// Builds a comma-terminated list of failing checks, or an empty string when all pass. For
        /// example, a missing log directory plus an unset host name (other checks passing) give
        /// "LogDirectoryExists,LogDirectoryWritable,HostNameNotSet,". When the database status is
        /// not Ready, only the status name is listed.
        /// </summary>
        public string Errors
        {
            get
            {
                var errors = "";
                if (DatabaseConfigurationStatus.Status == DatabaseStatus.Ready)
                {
                    errors += LogDirectoryExists ? "" : "LogDirectoryExists,";
                    // The service account name is added only when neither the log nor the temp
                    // directory is writable.
                    errors += LogDirectoryWritable || TempDirectoryWritable ?
                        "" : "User (" + GetCurrentUsername() + "),";
                    errors += LogDirectoryWritable ? "" : "LogDirectoryWritable,";
                    // Matches IsValid: a remote documents directory that does not exist is not
                    // reported.
                    errors += (RemoteDocumentsDirectoryExists && !RemoteDocumentsDirectoryWritable) ? "RemoteDocumentsDirectoryWritable," : "";
                    errors += TempDirectoryWritable ? "" : "TempDirectoryWritable,";
                    errors += ValidSmtpServer ? "" : "ValidSmtpServer,";
                    errors += MaintenanceWindowError == null ? "" : MaintenanceWindowError + ",";
                    errors += MsScriptControlError == null ? "" : MsScriptControlError + ",";
                    errors += HostNameNotSet ? "HostNameNotSet," : "";
                    errors += PortalHostNameNotSet ? "PortalHostNameNotSet," : "";
                    // A 64-bit process is listed as an error, and IsValid likewise requires a
                    // process that is not 64-bit.
                    errors += Environment.Is64BitProcess ? "Is64BitProcess," : "";
                }
                else
                {
                    errors += DatabaseConfigurationStatus.Status + ",";
                }
                return errors;
            }
        }

        /// <summary>
        /// A maintenance window error appears in Errors but does not make IsValid false. A missing
        /// log directory is covered through LogDirectoryWritable, which is false in that case.
        /// </summary>
        public bool IsValid =>
            LogDirectoryWritable
            && TempDirectoryWritable
            && ((RemoteDocumentsDirectoryExists && RemoteDocumentsDirectoryWritable) || !RemoteDocumentsDirectoryExists)
            && ValidSmtpServer
            && DatabaseConfigurationStatus.Status == DatabaseStatus.Ready
            && MsScriptControlError == null
            && !HostNameNotSet
            && !PortalHostNameNotSet
            && !Environment.Is64BitProcess
            && IsValidForTesting;

        public virtual string GetConfigUrl()
        {
            // Windows admin users get the configuration wizard. Everyone else gets the general
            // configuration error page, including when there is no principal or no security
            // context.
            var url = (CymeVikPrincipal.Current?.SecurityContext?.WindowsAdminUser == true)
                ? PageLinks.SystemConfiguration.Wizard.UrlCreator().Create()
                : PageLinks.Errors.GeneralConfigurationError.UrlCreator().Create();

            Logger.Error("Redirecting to {0}", url);

            return url;
        }

        /// <summary>
        /// Returns null when no redirect is needed. If the last database check recorded a
        /// connection error, it first retries the database, so a database that has come back clears
        /// the redirect without a restart.
        /// </summary>
        public virtual string GetUrlToRedirectTo()
        {
            if (string.IsNullOrEmpty(DatabaseConfigurationStatus.DatabaseServerConnectionError) == false)
            {
                DatabaseConfigurationStatus.Refresh();
                if (DatabaseConfigurationStatus.Status == DatabaseStatus.Ready)
                {
                    var dbSettings = CymeVikSystemDAO.GetCymeVikDbSettings(ApplicationContext.CymeVikSettings.DbConnectionString);
                    // The settings must be registered before Refresh, because InitializeInternal
                    // reads them from ApplicationContext. Refresh also refreshes the database
                    // status once more.
                    ApplicationContext.RegisterCymeVikDbSettings(dbSettings);
                    Refresh();
                }
            }

            // IsValid is tested first, so a valid configuration returns before IsUrlAllowed reads
            // the request path.
            if (IsValid || IsUrlAllowed())
            {
                return null;
            }

            return GetConfigUrl();
        }

        /// <summary>
        /// Reruns every check, including a database status refresh.
        /// </summary>
        public void Refresh() => Initialize(true);
        public void UpdateLastPortalSubdomainAccessTime() => _lastPortalSubdomainAccess = DateTime.Now;
        public void UpdateLastHostNameUrlAccessTime() => _lastHostNameUrlAccess = DateTime.Now;

        /// <summary>
        /// Collects up to three warnings from the access timestamps and job statistics, not from
        /// the stored check results.
        /// </summary>
        public IList<ValidationMessage> GetLoginWarnings()
        {
            var messages = new List<ValidationMessage>();

            if (!IsHostNameUrlWorking())
            {
                messages.Add(new ValidationMessage(ErrorCode.HostNameNotConfiguredCorrectly, ApplicationContext.CymeVikDbSettings.ExternalServerUrl));
            }
            if (!IsPortalBaseUrlWorking())
            {
                messages.Add(new ValidationMessage(ErrorCode.PortalHostNameNotConfiguredCorrectly, ApplicationContext.CymeVikDbSettings.PortalHostName));
            }
            if (!IsSmtpServerWorking())
            {
                messages.Add(new ValidationMessage(ErrorCode.SmtpServerNotConfiguredCorrectly));
            }

            return messages;
        }

        #endregion
    }
}
