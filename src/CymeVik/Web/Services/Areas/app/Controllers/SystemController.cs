/*
 * Serves administrator system pages: going back in page history, starting batch jobs, showing
 * login warnings, restarting the application, and a summary of job statistics, application
 * settings and active sessions.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;
using CymeVik.Business.Config;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.App._mvc.Models.SystemConfiguration;
using CymeVik.Business.Batch;
using CymeVik.Web.UI.Core;
using CymeVik.Web.App._mvc.Models.System;
using CymeVik.Web.UI.Navigation.Pages;
using CymeVik.Web.UI.Utils;
using SystemUtils = CymeVik.Web.UI.Utils.SystemUtils;

namespace CymeVik.Web.Services.Areas.app.Controllers {
    /// <summary>
    /// System stuff that all administrators need to see
    /// </summary>
    public class SystemController : Controller {

        public ActionResult Back() {            
            // Navigation is done by the session's page history, so no action result is returned.
            ContextManager.Current.SessionManager.PageHistory.ToPreviousPage();
            return null;
        }

        public ActionResult RunJob( JobType jobType ) {
            // A job already executing is not started again, and the response returns to Summary
            // either way.
            CymeVikScheduler.Instance.StartJobIfNotExecuting( jobType );
            return this.RedirectToAction( "Summary" );
        }

        public ActionResult LoginWarning() {
            var model = new LoginWarningModel();
            model.Warnings = ApplicationContext.ConfigurationStatus.GetLoginWarnings();
            // With no login warnings the page is skipped and the user goes straight to the home
            // page.
            if ( model.Warnings.Count==0 ) {                
                PageLinks.Home.Index.UrlCreator().Redirect();
                return null;
            }
            return this.View( model );
        }

        [HttpPost]
        public ActionResult LoginWarning( LoginWarningModel model ) {
            if ( ModelState.IsValid ) {
                return this.Redirect( PageLinks.Home.Index.UrlCreator().Create() );
            }
            return this.View( model );
        }

        public ActionResult RestartApplication() {
            SystemUtils.RestartApplication();

            PageLinks.Account.Logout.UrlCreator().Redirect();
            return null;
        }

        public ActionResult Summary() {
            var model = new SystemSummaryModel();

            model.Jobs = new List<SystemSummaryModel.Job>();
            foreach ( var job in ServiceLocator<IBatchServices>.Instance.GetJobRunStatistics() ) {
                // Each job's run statistics are paired with the scheduler's start time for the
                // same job type.
                model.Jobs.Add( new SystemSummaryModel.Job( job, CymeVikScheduler.Instance.GetJob( job.JobType ).StartTime ) );
            }

            model.ApplicationStartTime = ApplicationUIContext.ApplicationStartTime;
            model.ApplicationVersion = "3.172.0054";
            model.IsSmtpConfigured = ApplicationContext.CymeVikDbSettings.SmtpConfig.IsConfigured;
            model.HostName = ApplicationContext.CymeVikDbSettings.HostName;
            model.PortalHostName = ApplicationContext.CymeVikDbSettings.PortalHostName;
            // The session list comes from ISessionServices and is shown with the jobs and host
            // settings.
            model.Sessions = ServiceLocator<ISessionServices>.Instance.GetList();

            return this.View( model );
        }
    }
}
