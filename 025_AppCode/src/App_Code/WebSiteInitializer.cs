/*
 * Runs on each request once session state is acquired and asks the application's configuration
 * status to handle errors. Pages under ~/Errors are skipped, and so is the configuration wizard
 * page when the request is local. Any exception from that call is logged and, when the settings
 * ask for it, emailed with the signed-in user's email; it is not rethrown, so the request goes on.
 */
using System;
using System.Web;
using System.Web.SessionState;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Applications;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Navigation.Pages;
using CymeVik.Web.UI.Utils;

namespace App_Code
{
    public class WebSiteInitializer : IHttpModule
    {
        #region IHttpModule Members

        public void Init(HttpApplication context)
        {
            // Session state is available only from this event on, and the handler does nothing
            // when the request has no session.
            context.AcquireRequestState += context_AcquireRequestState;
        }

        #endregion

        private void context_AcquireRequestState(object sender, EventArgs e)
        {
            HttpSessionState session = HttpContext.Current.Session;
            if (session != null)
            {
                string path = HttpContext.Current.Request.Path;
                bool isDbTransferStepPage = path == PageLinks.SystemConfiguration.Wizard.UrlCreator().CreateNoParameters() && HttpUtils.IsLocalhost();
                bool isError = path.StartsWith(VirtualPathUtility.ToAbsolute("~/Errors"));
                if (!isDbTransferStepPage && !isError)
                {
                    try
                    {
                        ApplicationContext.ConfigurationStatus.HandleErrors();
                    }
                    catch (Exception ex)
                    {
                        Logger log = LogFactory.GetErrorLogger(LogType.Default);
                        AuthorizationContext2 authorization = ContextManager.Current.SessionManager.AuthorizationContext;

                        if (ApplicationContext.CymeVikSettings.SendErrorsToGalriNex)
                        {
                            // Uses "notSet" when there is no authorization context, so errors can
                            // still be emailed before anyone signs in.
                            string userEmail = authorization == null ? "notSet" : authorization.UserEmail;
                            log.LogAndEmail(ex, userEmail);
                        }
                        else
                        {
                            log.Log(ex);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Nothing to release, because the module holds no resources.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
