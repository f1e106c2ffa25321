/*
 * Runs application-wide startup, configuration, culture and error handling for the web app.
 * Initialize loads settings from App_Data, registers services, resources and settings, and then
 * reads the database settings, which set the configuration status. Only a valid status lets it
 * start the scheduler, register transient preferences and clear stored sessions. HandleError logs
 * the last server error, stores it in session state and redirects to the configured error page,
 * where GetExceptionFromSession can read it back. The culture helpers set the current thread's
 * culture from a language and a short-date pattern.
 */
using System;
using System.ComponentModel;
using System.Configuration;
using System.Data.SqlClient;
using System.Globalization;
using System.Threading;
using System.Web;
using System.Web.Configuration;
using NLog;
using CymeVik.Business.Batch;
using CymeVik.Business.Config;
using CymeVik.Business.Data.Dao.Security;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.UserNS;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Core.Help;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Resources;
using ApplicationContext = CymeVik.Business.Config.ApplicationContext;
using CymeVikDbSettings = CymeVik.Business.Config.CymeVikDbSettings;
using CymeVikSettings = CymeVik.Business.Config.CymeVikSettings;
using Logger = NLog.Logger;

namespace CymeVik.Web.UI.Utils
{
    public static class SystemUtils
    {
        #region Static Fields

        /// <summary>
        /// Session keys that AddExceptionToSession writes; GetExceptionFromSession reads the first.
        /// </summary>
        public const string ExceptionSessionKey = "Exception";
        public const string ExceptionIsAuthenticatedSessionKey = "IsAuthenticatedDuringException";

        #endregion Static Fields

        #region Public Static Properties

        /// <summary>
        /// True while MaintenanceWindow.Instance reports that a maintenance window is in progress.
        /// </summary>
        public static bool Locked
        {
            get
            {
                var maintenanceWindow = MaintenanceWindow.Instance;
                return maintenanceWindow.IsInMaintenanceWindow;
            }
        }

        #endregion Public Static Properties

        #region Public Static Methods

        public static void ThrowIfApplicationLocked()
        {
            if (Locked)
            {
                throw new WebApiException(ErrorDefinition.General.ApplicationLocked.ToError());
            }
        }

        public static void RestartApplication()
        {
            Loggers.Application.Info("Restarting Application");
            // Unloads the current AppDomain, and ASP.NET starts it again on the next request.
            HttpRuntime.UnloadAppDomain();
        }

        /// <summary>
        /// Returns the ASP.Net executionTimeout config value.
        /// </summary>
        public static TimeSpan GetExecutionTimeout()
        {
            // Opens the root web.config on each call and reads the httpRuntime element's
            // configured value.
            var config = WebConfigurationManager.OpenWebConfiguration("~");
            var section = config.GetSectionGroup("system.web");
            return (TimeSpan)((HttpRuntimeSection)section.Sections["httpRuntime"]).ElementInformation.Properties["executionTimeout"].Value;
        }

        /// <summary>
        /// Returns the ASP.Net maxRequestLength in KB.
        /// </summary>
        public static int GetMaxRequestLength()
        {
            var config = WebConfigurationManager.OpenWebConfiguration("~");
            var section = config.GetSectionGroup("system.web");
            return (int)((HttpRuntimeSection)section.Sections["httpRuntime"]).ElementInformation.Properties["maxRequestLength"].Value;
        }

        /// <summary>
        /// The exception is stored in the session before the redirect, so the error page can show
        /// it.
        /// </summary>
        public static void HandleError()
        {
            Exception ex = HttpContext.Current.Server.GetLastError();

            LogUnhandledException(ex);

            AddExceptionToSession(ex, HttpContext.Current.Request.IsAuthenticated);
            RedirectToErrorPage();
        }

        public static void LogUnhandledException(Exception exception)
        {
            //get rid of the stupid view store information.
            if ((exception is HttpException) && (exception.InnerException != null))
            {
                // Only one level of HttpException wrapping is removed.
                exception = exception.InnerException;
            }

            var databaseException = ExceptionUtils.GetDatabaseError(exception);
            if (databaseException != null)
            {
                // Errors whose definition is SqlDatabaseError go to the high-priority logger and
                // skip the fatal entry; all other exceptions are logged as fatal.
                if (databaseException.CymeVikError?.ErrorDefinition == ErrorDefinition.Legacy.SqlDatabaseError)
                {
                    Loggers.HighPriority.Error(exception, databaseException.Message);
                    return;
                }
            }
            Logger.Fatal(exception, exception.Message);
        }

        /// <summary>
        /// Redirects to the error page configured in web.config.  Use if you don't want the application to redirect to the error aspx page.
        /// </summary>
        /// <example>
        ///     <customErrors mode="On" defaultRedirect="~/Error.aspx">
        ///         <error statusCode="500" redirect="~/Error.aspx" />
        ///         <error statusCode="404" redirect="~/Error.aspx" />
        ///     </customErrors>
        /// </example>
        private static void RedirectToErrorPage()
        {
            var applicationPath = HttpContext.Current.Request.ApplicationPath;

            var section = WebConfigurationManager.OpenWebConfiguration(applicationPath).GetSection("system.web/customErrors") as CustomErrorsSection;

            // Only Mode On redirects; with Off or RemoteOnly, the error is left to ASP.NET's own
            // handling. ClearError stops ASP.NET from also processing the error, and backslashes
            // in the configured path are turned into slashes for the URL.
            if (section != null && section.Mode == CustomErrorsMode.On)
            {
                HttpContext.Current.ClearError();
                string redirect = section.DefaultRedirect.Replace(@"\", "/");
                HttpContext.Current.Response.Redirect(UrlUtils.Combine(applicationPath, redirect));
            }
        }

        /// <summary>
        /// The order matters here. InitializeCommonActions registers the settings and the database
        /// status, which must exist before ConfigurationStatus.IsValid is read below.
        /// </summary>
        public static void Initialize()
        {
            Loggers.Application.Info("Application is starting up");
            CymeVikSettings cymeVikSettings = new CymeVikSettings(FileUtils.MapPath("~/App_Data/CymeVik.config"));

            InitializeCommonActions(cymeVikSettings);

            ApplicationContext.CymeVikSettings.PropertyChanged += CymeVikSettings_PropertyChanged;

            if (ApplicationContext.ConfigurationStatus.IsValid)
            {
                if (CymeVikScheduler.Enabled)
                {
                    // The scheduler starts only with valid configuration and when it is enabled;
                    // the overdue-run check follows at once.
                    CymeVikScheduler.Instance.Start();
                    CheckForSchedulerNotRunning();
                }
                RegisterTransientPreferences();
            }

            // Without ReloadSession, stored sessions are deleted on every start, so users must
            // sign in again; with no reachable database there are none to delete, and startup goes on.
            if (!ApplicationContext.CymeVikSettings.ReloadSession && ApplicationContext.ConfigurationStatus.IsValid)
            {
                ServiceLocator<ISessionServices>.Instance.DeleteAllSessions(true, null);
            }
        }

        /// <summary>
        /// Sets up services, resources and settings as Initialize does, but does not start the
        /// scheduler, register preferences or delete sessions.
        /// </summary>
        public static void InitializeForWebApiTest(CymeVikSettings cymeVikSettings)
        {
            InitializeCommonActions(cymeVikSettings);
        }

        public static void ReloadConfiguration()
        {
            Loggers.Application.Info("Reloading Configuration.");
            // Reads the same settings file again and registers it together with fresh database
            // settings.
            RegisterSettings(new CymeVikSettings(ApplicationContext.CymeVikSettings.SettingsFilePath));
        }

        public static void SetCulture(string language)
        {
            if (ApplicationContext.CymeVikSettings.AllowCulturePreference)
            {
                // An empty language or "Default" keeps the current culture. An unknown culture
                // name makes the CultureInfo constructor throw.
                if (!string.IsNullOrEmpty(language) && language != "Default")
                {
                    Thread.CurrentThread.CurrentCulture = new CultureInfo(language);
                    Thread.CurrentThread.CurrentUICulture = Thread.CurrentThread.CurrentCulture;
                }
            }
        }

        public static void SetDateFormat(string usersPreferenceDateFormat, bool allowDateFormatPreference, string defaultDateFormat)
        {
            var effectiveCulture = GetEffectiveCulture(usersPreferenceDateFormat, allowDateFormatPreference, defaultDateFormat);
            Thread.CurrentThread.CurrentCulture = effectiveCulture;
            Thread.CurrentThread.CurrentUICulture = Thread.CurrentThread.CurrentCulture;
        }

        /// <summary>
        /// The language is set first because GetEffectiveCulture clones the current culture, so the
        /// date pattern is laid over the chosen language.
        /// </summary>
        public static void InitializeCultures(string language, string usersPreferenceDateFormat, bool allowDateFormatPreference, string defaultDateFormat)
        {
            SetCulture(language);
            SetDateFormat(usersPreferenceDateFormat, allowDateFormatPreference, defaultDateFormat);
        }

        /// <summary>
        /// The user's pattern wins when preferences are allowed and the pattern is set, and the
        /// default pattern is used otherwise. For example, allow true with "dd/MM/yyyy" gives that
        /// pattern, while allow false with a default of "yyyy-MM-dd" gives the default. With
        /// neither pattern set, it returns the current UI culture unchanged.
        /// </summary>
        public static CultureInfo GetEffectiveCulture(string usersPreferenceDateFormat, bool allowDateFormatPreference, string defaultDateFormat)
        {
            var shouldUsePrefRuleApplies = allowDateFormatPreference && !string.IsNullOrEmpty(usersPreferenceDateFormat);
            var shouldUseDefaultRuleApplies = !string.IsNullOrEmpty(defaultDateFormat);

            if (!shouldUsePrefRuleApplies && !shouldUseDefaultRuleApplies)
                return Thread.CurrentThread.CurrentUICulture;

            var dateFormat = shouldUsePrefRuleApplies ? usersPreferenceDateFormat : defaultDateFormat;

            // The culture is cloned because the clone can be written to, which lets its short-date
            // pattern be changed.
            var effectiveCulture = (CultureInfo)Thread.CurrentThread.CurrentCulture.Clone();
            effectiveCulture.DateTimeFormat.ShortDatePattern = dateFormat;
            return effectiveCulture;
        }

        /// <summary>
        /// Any failure, such as having no session state, is swallowed, so error handling goes on
        /// without it.
        /// </summary>
        public static void AddExceptionToSession(Exception exception, bool isAuthenticated)
        {
            try
            {
                var session = HttpContext.Current.Session;
                session[ExceptionSessionKey] = exception;
                session[ExceptionIsAuthenticatedSessionKey] = isAuthenticated;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns null when no exception has been stored.
        /// </summary>
        public static Exception GetExceptionFromSession()
        {
            return (Exception)HttpContext.Current.Session[ExceptionSessionKey];
        }

        #endregion Public Static Methods

        #region Non-Public Static Methods

        /// <summary>
        /// The tolerance is 1 day 12 hours, that is 36 hours: a last Emailer run 40 hours ago sends
        /// the scheduler-not-running email and logs an error. With no last run time, the difference
        /// has no value and the scheduler counts as running. The check time is then saved to the
        /// database settings in either case.
        /// </summary>
        private static void CheckForSchedulerNotRunning()
        {
            var settings = ApplicationContext.CymeVikDbSettings;
            JobLastRunTime status = ServiceLocator<IBatchServices>.Instance.GetJobRunStatistics(JobType.Emailer);
            var timeSpanTolerance = new TimeSpan(1, 12, 0, 0);   //1 day, 12 hours
            TimeSpan? timeSinceLastBatchRun = DateTime.Now - status.LastRunTime;
            TimeSpan tolerance = timeSpanTolerance;
            if (timeSinceLastBatchRun.HasValue ? timeSinceLastBatchRun.GetValueOrDefault() > tolerance : false)
            {
                ServiceLocator<IEmailServices>.Instance.SendSchedulerNotRunningEmail();
                Loggers.Application.Error("Scheduler has not run since {0}", status.LastRunTime);
            }
            else
            {
                Loggers.Application.Info("Scheduler is running correctly.");
            }
            settings.LastBatchNotRunningCheckTime = DateTime.Now;
            CymeVikSystemDAO.SaveCymeVikDbSettings(ApplicationContext.CymeVikSettings.DbConnectionString, settings);
        }

        /// <summary>
        /// The service locator is set first, so that the database lookups in RegisterSettings can
        /// use it.
        /// </summary>
        private static void InitializeCommonActions(CymeVikSettings cymeVikSettings)
        {
            ServiceFactory.Instance = new CymeVik.Web.UI.Services.DatabaseServiceLocator();
            ResourceContext.RegisterResourceProvider(new WebResourceProvider());
            ResourceContext.RegisterUrlProvider(new CymeVik.Web.UI.Navigation.CymeVikUrlProvider());
            RegisterSettings(cymeVikSettings);
        }

        private static void RegisterSettings(CymeVikSettings cymeVikSettings)
        {
            ApplicationContext.RegisterCymeVikSettings(cymeVikSettings);
            RegisterCymeVikDbSettings(cymeVikSettings.DbConnectionString);
        }

        /// <summary>
        /// The steps run in this order: clear the pools, probe the database, load its settings or
        /// fall back to defaults, and register them. The help map is then built from the settings'
        /// help URL and a CSV file, and the configuration status is registered last.
        /// </summary>
        internal static void RegisterCymeVikDbSettings(string connectionString)
        {
            // The connection pool cache holds on to bad connections and doesn't check if the current setting is the same as the last one.
            // This clears out the connection pools whenever the connection string has changed.
            Loggers.Application.Info("Clearing SQL Connection Pools.");
            SqlConnection.ClearAllPools();

            var newDatabaseStatus = new DatabaseConfigurationStatus();
            // When the database settings can't be read, a new default CymeVikDbSettings is
            // registered instead.
            var dbSettings = newDatabaseStatus.CanGetCymeVikDbSettings ? CymeVikSystemDAO.GetCymeVikDbSettings(connectionString) : new CymeVikDbSettings();

            ApplicationContext.RegisterCymeVikDbSettings(dbSettings);
            var helpUrlMap = FileUtils.MapPath("~/_content/QuickHelp/CymeVikHelpMap.csv");
            ApplicationUIContext.RegisterHelpUrlMap(new ConfluenceHelpUrlMap(dbSettings.ApplicationHelpUrl, helpUrlMap));
            ApplicationContext.RegisterConfigurationState(new ConfigurationStatus(newDatabaseStatus, false));
        }

        /// <summary>
        /// Registers the nine subject-filter preference keys as transient; this runs only when the
        /// configuration is valid.
        /// </summary>
        private static void RegisterTransientPreferences()
        {
            UserPreferences.AddTransientPreference("SubjectFilter.SiteId");
            UserPreferences.AddTransientPreference("SubjectFilter.SubjectSearchType");
            UserPreferences.AddTransientPreference("SubjectFilter.ReferenceId");
            UserPreferences.AddTransientPreference("SubjectFilter.ProjectSpecificId");
            UserPreferences.AddTransientPreference("SubjectFilter.FirstName");
            UserPreferences.AddTransientPreference("SubjectFilter.LastName");
            UserPreferences.AddTransientPreference("SubjectFilter.FromEnrollmentDate");
            UserPreferences.AddTransientPreference("SubjectFilter.ToEnrollmentDate");
            UserPreferences.AddTransientPreference("SubjectFilter.PerformSearch");
        }

        #endregion Non-Public Static Methods

        #region Events

        private static void CymeVikSettings_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        #endregion Events

        #region Private Static Fields

        /// <summary>
        /// Used for the fatal entries in LogUnhandledException.
        /// </summary>
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        #endregion Private Static Fields
    }
}
