using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Business.Batch;
using CymeVik.Business.UserNS;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Applications;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Resources;
using CymeVik.Web.UI.Scheduling;
using CymeVik.Web.UI.Navigation;

namespace CymeVik.Web.UI.Utils
{
    /// <summary>
    /// System utilities.
    /// </summary>
    public static class SystemUtils
    {
        #region methods

        /// <summary>
        /// Handles the error.
        /// </summary>
        public static void HandleError()
        {
            HttpServerUtility server = HttpContext.Current.Server;

            Exception lastException = server.GetLastError();

            // Logging runs before unwrapping, so the log gets the full outer exception while the
            // session gets only the inner one.
            LogException(lastException);

            // ASP.NET often wraps the real error in an HttpException. Only its inner exception is
            // stored for display, and only when one exists.
            if (lastException is HttpException && lastException.InnerException != null)
            {
                lastException = lastException.InnerException;
            }

            // Session may be unavailable at error time; any failure here is swallowed.
            AddExceptionToSession(lastException);
        }

        /// <summary>
        /// Initialize this application.
        /// </summary>
        public static void Initialize()
        {
            // Settings must be registered before RegisterScheduledJobs, which reads
            // ExternalServerAddress and the notification timing from CymeVikSettings.
            ApplicationContext.RegisterResourceProvider(new WebResourceProvider());
            ApplicationContext.RegisterCymeVikSettings(new CymeVikSettings(HttpContext.Current.Server.MapPath("~/App_Data/CymeVik.config")));
            ApplicationContext.RegisterUrlProvider(new CymeVikUrlProvider());
            ApplicationContext.RegisterConfigurationState(new ConfigurationStatus());
            RegisterScheduledJobs();
            RegisterTransientPreferences();
        }

        /// <summary>
        /// Registers the transient preferences.
        /// </summary>
        private static void RegisterTransientPreferences()
        {
            // These subject filter keys are registered as transient preferences.
            UserPreferences.AddTransientPreference("SubjectFilter.OnlyShowDueSubjects");
            UserPreferences.AddTransientPreference("SubjectFilter.ReferenceId");
            UserPreferences.AddTransientPreference("SubjectFilter.ProjectSpecificId");
            UserPreferences.AddTransientPreference("SubjectFilter.FirstName");
            UserPreferences.AddTransientPreference("SubjectFilter.LastName");
            UserPreferences.AddTransientPreference("SubjectFilter.FromEnrollmentDate");
            UserPreferences.AddTransientPreference("SubjectFilter.ToEnrollmentDate");
        }

        /// <summary>
        /// Restarts the application by sending a dummy HTTP request.
        /// This will cause ASP.NET to trigger it's Application_Start event and reinitialize all logic.
        /// </summary>
        public static void RestartApplication()
        {
            HttpUtils.GetPageHtml(UrlUtils.ApplicationBaseUrl);
        }

        /// <summary>
        /// Registers the scheduled jobs.
        /// </summary>
        public static void RegisterScheduledJobs()
        {
            // The emailer's base address is the configured external address followed by the
            // application's virtual path, so an application at virtual path "/st" gets "/st"
            // appended.
            var serverAddress = ApplicationContext.CymeVikSettings.ExternalServerAddress + HttpRuntime.AppDomainAppVirtualPath;

            UserNotificationEmailer emailer = new UserNotificationEmailer(serverAddress);

            // Clearing first means a repeated call leaves exactly one notification job, not a
            // duplicate.
            Scheduler.Instance.ClearJobs();
            Scheduler.Instance.AddJob(emailer.RunNotications, ApplicationContext.CymeVikSettings.UserNotificationStartTime, ApplicationContext.CymeVikSettings.UserNotificationInterval);
        }

        /// <summary>
        /// Adds the exception to session.
        /// </summary>
        /// <param name="exception">The exception.</param>
        private static void AddExceptionToSession(Exception exception)
        {
            try
            {
                HttpContext.Current.Session["Exception"] = exception;
            }
            catch
            {
                // Don't log errors in this method because we don't want them displayed; we only want the first error to be shown
            }
        }

        /// <summary>
        /// Logs the exception.
        /// </summary>
        /// <param name="exception">The exception.</param>
        private static void LogException(Exception exception)
        {
            try
            {
                Logger logger = LogFactory.GetErrorLogger(LogType.DEBUG);

                // Reading the user email needs a current session and authorization context. Any
                // failure there or in logging is swallowed, so the original error is still stored.
                if (ApplicationContext.CymeVikSettings.SendErrorsToGalriNex)
                {
                    logger.LogAndEmail(exception, ContextManager.Current.SessionManager.AuthorizationContext.UserEmail);
                }
                else
                {
                    logger.Log(exception);
                }
            }
            catch
            {
                // Don't log errors in this method because we don't want them displayed; we only want the first error to be shown
            }
        }

        #endregion
    }
}
