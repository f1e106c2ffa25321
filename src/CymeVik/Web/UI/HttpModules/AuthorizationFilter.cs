/*
 * Enforces login and URL permissions on every request once session state is available. The handler
 * clears the thread principal and lets public URLs through. It sends login-page requests to the
 * configuration redirect when one is set. Otherwise it rebuilds the user from the X-Authorization
 * cookie. Missing users, Windows admins outside the pages allowed to them, and users without a
 * session are sent to the login page. Everyone else becomes the context and thread principal and
 * is checked against the authorization rules, which throw on denial.
 */
using System;
using System.Threading;
using System.Web;
using NLog;
using CymeVik.Business.Config;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Validation;
using CymeVik.Web.UI.Navigation.Pages;
using CymeVik.Web.UI.Security;
using CymeVik.Web.UI.Utils;
using UrlUtils = CymeVik.Common.Core.Utils.UrlUtils;

namespace CymeVik.Web.UI.HttpModules
{
    public class AuthorizationFilter : IHttpModule, System.Web.SessionState.IRequiresSessionState
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public void Dispose()
        {
        }

        public void Init(HttpApplication context)
        {
            // Hooks AcquireRequestState, which runs after session state has been acquired for the
            // request, so the principal and its session can be read.
            context.AcquireRequestState += ContextOnAcquireRequestState;
        }

        /// <summary>
        /// Throws rather than returning false, so a denied request ends in a CymeVikException that
        /// carries the Unauthorized error and an AccessDeniedToUrl validation message. The rule
        /// check uses the file path, while the log and the message use the full URL.
        /// </summary>
        private static void CheckAuthorization(HttpRequest request, CymeVikPrincipal cymevikUser, string url)
        {
            if (!CymeVikAuthorization.Instance.IsAuthorized(request.ApplicationPath, request.FilePath, cymevikUser))
            {
                Logger.Warn("User ({0}) is not authorized for URL: {1}", 
                            cymevikUser.Session.Username, 
                            url);
                CymeVikError error = ErrorDefinition.Legacy.Unauthorized.ToError();
                ValidationMessage validationMessage = new ValidationMessage("AccessDeniedToUrl",
                                                                            url);
                throw new CymeVikException("Access denied to URL: " + url, error, validationMessage);
            }
        }

        /// <summary>
        /// Returns true for every request to the login page, whether or not a redirect is issued,
        /// so the caller stops before reading the cookie. A non-null URL from the configuration
        /// status sends the browser there instead of to the login page. All other paths return
        /// false.
        /// </summary>
        private static bool RedirectToConfigManager(HttpRequest request)
        {
            if (UrlUtils.ToAbsolute(request.ApplicationPath, PageLinks.Account.Login.Url) == request.FilePath)
            {
                string urlToRedirectTo = ApplicationContext.ConfigurationStatus.GetUrlToRedirectTo();
                if (urlToRedirectTo != null)
                {
                    Logger.Info("Configuration Error, redirecting to {0}", urlToRedirectTo);
                    HttpContext.Current.Response.Redirect(urlToRedirectTo);
                    return true;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Covers the three cases that end at the login page. Returning false lets the request go
        /// on to authorization.
        /// </summary>
        private static bool RedirectToLoginPage(HttpRequest request, CymeVikPrincipal cymevikUser, string url)
        {
            if (cymevikUser == null)
            {
                Logger.Info("Not authenticated, redirecting to login page from: {0}", 
                            url);
                PageLinks.Account.Login.UrlCreator().Redirect();
                return true;
            }

            // A Windows admin principal skips the session check. It continues only to URLs the
            // rules allow for such principals, and is otherwise sent to login.
            if (cymevikUser is WindowsAdminPrincipal)
            {
                if (CymeVikAuthorization.Instance.CanBeAccessedByWindowsAdmin(request.ApplicationPath, url))
                {
                    return false;
                }

                PageLinks.Account.Login.UrlCreator().Redirect();
                return true;
            }

            // A signed-in principal whose session is gone is treated like an anonymous one.
            if (cymevikUser.Session == null)
            {
                PageLinks.Account.Login.UrlCreator().Redirect();
                return true;
            }

            return false;
        }


        private void ContextOnAcquireRequestState(object sender, EventArgs e)
        {
            HttpRequest request = HttpContext.Current.Request;
            string absoluteRequestUrl= HttpContext.Current.Request.Url.ToString();
            
            // Cleared first, so a principal left on this worker thread by an earlier request is
            // not visible while a public or redirected request is handled.
            Thread.CurrentPrincipal = null;
            if (CymeVikAuthorization.Instance.IsPublic(request.ApplicationPath, absoluteRequestUrl))
            {
                Logger.Info("Public URL request, no authorization required: {0}", 
                            absoluteRequestUrl);
                return;
            }

            if (RedirectToConfigManager(request))
            {
                return;
            }

            // A missing cookie yields a null user, which RedirectToLoginPage turns into a login
            // redirect.
            HttpCookie cookie = request.Cookies["X-Authorization"];
            CymeVikPrincipal cymevikUser = cookie == null ? null : WebApiUtils.GetPrincipal(cookie.Value);

            if (RedirectToLoginPage(request, cymevikUser, absoluteRequestUrl))
            {
                return;
            }

            //NOTE: this next bit is to assist with behind-the-scenes processes that may use this context.

            HttpContext.Current.User = cymevikUser as System.Security.Principal.IPrincipal;

            //NOTE: this next bit is to assist with behind-the-scenes processes that may use this context.

            Thread.CurrentPrincipal = cymevikUser as System.Security.Principal.IPrincipal;


            // Runs last, after both principals are set, so a denial is raised with the user
            // already attached to the context.
            CheckAuthorization(request,
                               cymevikUser,
                               absoluteRequestUrl);
        }
    }
}
