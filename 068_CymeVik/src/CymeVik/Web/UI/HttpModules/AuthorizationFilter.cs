/*
 * Enforces login and URL authorization for each request once session state is available, by
 * hooking AcquireRequestState in Init. Requests without a session are left alone. Authenticated
 * requests, and requests whose URL carries the session override marker, are checked for an expired
 * session and then for URL access. Anonymous requests for URLs not marked insecure are redirected
 * to the login page.
 */
using System;
using System.Web;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Navigation.Pages;
using CymeVik.Web.UI.Security;
using System.Web.Security;
using System.Web.SessionState;

namespace CymeVik.Web.UI.HttpModules
{
    public class AuthorizationFilter : IHttpModule
    {
        #region IHttpModule Members

        public void Dispose()
        {
            //No code, but must implement the interface
        }

        public void Init(HttpApplication context)
        {
            context.AcquireRequestState += HttpContext_AcquireRequestState;
        }

        #endregion

        /// <summary>
        /// FilePath is used, so the query string plays no part in the access check; a refusal is
        /// raised as a CymeVikException carrying the AccessDeniedToUrl message key.
        /// </summary>
        private static void HandleAuthorization(HttpRequest request)
        {
            string url = request.FilePath;

            SessionManager sessionManager = ContextManager.Current.SessionManager;
            //This will throw an exception if the user is not authorized for this request
            if (!CymeVikAuthorization.IsAuthorized(url, sessionManager.AuthorizationContext))
            {
                throw new CymeVikException(string.Format("Access denied to URL: {0}", url),
                    new CymeVik.Common.Core.Validation.ValidationMessage("AccessDeniedToUrl", new object[] { url }));
            }
        }

        private static void HandleExpiredSession()
        {
            SessionManager manager = ContextManager.Current.SessionManager;
            // A null authorization context is treated as an expired session: the forms ticket is
            // cleared before the user is sent to the login page.
            if (manager.AuthorizationContext == null)
            {
                FormsAuthentication.SignOut();
                PageLinks.Account.Login.UrlCreator().Redirect();
            }
        }

        private void HttpContext_AcquireRequestState(object sender, EventArgs e)
        {
            var request = HttpContext.Current.Request;
            var session = HttpContext.Current.Session;

            bool isSessionOverrideRequest = request.Url.ToString().Contains("ST_SessionIdOverride");

            if (session != null)
            {
                _ = ContextManager.Current.SessionManager;
                if (SecurityUtils.IsAuthenticated() || isSessionOverrideRequest)
                {
                    HandleExpiredSession();

                    HandleAuthorization(request);
                }
                else if (CymeVikAuthorization.IsInsecureUrl(request.Url.ToString()) == false)
                {
                    var url = PageLinks.Account.Login.UrlCreator();

                    // The redirect is skipped when the request already targets the login page, so
                    // the login page never redirects to itself.
                    if (VirtualPathUtility.ToAbsolute(url.Url) != request.FilePath)
                    {
                        url.Redirect();
                    }
                }
            }
        }
    }
}
