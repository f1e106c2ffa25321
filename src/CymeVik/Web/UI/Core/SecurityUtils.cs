/*
 * Static helpers handle sign-in and sign-out for the web front end. Login stores an authorization
 * token for the session in an X-Authorization cookie, clears the session cache and redirects
 * according to user type. Logout deletes the server session when a principal exists, abandons
 * ASP.NET session state and, if asked, signs out of forms authentication and expires cookies.
 * Windows-admin paths impersonate the local administrator to check the credentials, do their work,
 * and undo impersonation in a finally block.
 */
using System;
using System.Linq;
using System.Security.Principal;
using System.Threading;
using System.Web;
using System.Web.Security;
using CymeVik.Business.Security;
using CymeVik.Business.Services;
using CymeVik.Business.Sessions;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Db;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Navigation;
using CymeVik.Web.UI.Navigation.Pages;
using CymeVik.Web.UI.Security;
using CymeVik.Web.UI.Services;
using CymeVik.Web.UI.Utils;

namespace CymeVik.Web.UI.Core
{
    public static class SecurityUtils
    {
        public static void DeAuthorizeWindowsAdmin()
        {
            // Logout with removeAuthentication true, so the cookies are expired as well.
            PerformLogout(true);
        }

        /// <summary>
        /// Normal users always go to the home page. Subject users go straight to their project when
        /// they can see exactly one project, and to the project picker otherwise; for example 1
        /// project gives its subject home, while 0 or 3 give SelectProject.
        /// </summary>
        public static UrlCreator GetLoginRedirectUrlCreator(UserType userType)
        {
            UrlCreator userCreator;
            switch (userType)
            {
                case UserType.Normal:
                    userCreator = PageLinks.Home.Index.UrlCreator();
                    break;
                case UserType.Subject:
                    var principal = CymeVikPrincipal.Current;
                    // An empty permission array is passed, so project ids are gathered without any
                    // permission filter.
                    var projectIds = principal.SecurityContext.GetProjectIds(principal.Session.CustomerId, new UserPermission[] { });

                    if (projectIds.Count == 1)
                    {
                        var projectId = projectIds.First();
                        userCreator = PageLinks.SubjectHome.Index.UrlCreator(projectId);
                    }
                    else
                    {
                        userCreator = PageLinks.SubjectHome.SelectProject.UrlCreator();
                    }
                    break;
                default:
                    // Any other enum value throws instead of redirecting.
                    throw new Exception("Unknown UserType: " + userType);
            }
            return userCreator;
        }
        /// <summary>
        /// Returns the current logged in Windows Administrator's user name and password.
        /// </summary>
        public static LoginContext GetWindowsAdministratorCredentialsLoginContext()
        {
            // The cast throws if the current principal is not a WindowsAdminPrincipal.
            var principal = ((WindowsAdminPrincipal)CymeVikPrincipal.Current);
            return new LoginContext(principal.Username, principal.Password);
        }

        public static bool IsAuthenticated()
        {
            return HttpContext.Current.Request.IsAuthenticated;
        }

        /// <summary>
        /// The cookie is set and the cache cleared before any redirect, so both happen even when
        /// redirect is true.
        /// </summary>
        public static void PerformLogin(UserType userType, Session session, bool redirect = true)
        {
            SetAuthCookie(WebApiUtils.GetAuthorizationToken(session.SessionId));
            SessionCacheManager.ClearCache();
            if (redirect) 
            {
                GetLoginRedirectUrlCreator(userType).Redirect();
            }
        }

        public static void PerformLogout(bool removeAuthentication)
        {
            // Requests without a principal skip deleting the server-side session.
            if (CymeVikPrincipal.Current != null)
            {
                ServiceLocator<ISessionServices>.Instance.Delete(CymeVikPrincipal.Current.Session.SessionId,null);
            }
            HttpContext.Current.Session.Abandon();
            if (removeAuthentication)
            {
                FormsAuthentication.SignOut();
                // Each cookie is expired only if the request actually sent it, keeping the path it
                // was set with.
                RemoveCookie("X-Authorization");
                RemoveCookie(FormsAuthentication.FormsCookieName);
                RemoveCookie("ASP.NET_SessionId");
            }
        }
        /// <summary>
        /// Returns null on success and an error otherwise. An impersonation failure returns before
        /// the try block, so Unimpersonate is not called for it.
        /// </summary>
        public static CymeVikError PerformWindowsAdminLogin(string username, string password)
        {
            var impersonationHelper = new ImpersonationHelper(username, password);
            var impersonateResult = impersonationHelper.ImpersonateLocalAdministrator();
            if (impersonateResult != null)
            {
                return impersonateResult;
            }
            try
            {
                // Authorization runs only when there is no security context yet, so an already
                // signed-in admin is left as is.
                if (CymeVikPrincipal.Current?.SecurityContext == null)
                {
                    AuthorizeWindowsAdmin(username, password);
                }
                return null;
            }
            catch (Exception ex)
            {
                // Any exception from authorizing is converted into an error value instead of being
                // thrown.
                return ErrorDefinition.General.UnhandledException.ToError(ex);
            }
            finally
            {
                impersonationHelper.Unimpersonate();
            }
        }

        /// <summary>
        /// Unlike PerformWindowsAdminLogin, a failed check throws WebApiException, and no principal
        /// or cookie is set; it only returns the token.
        /// </summary>
        public static string VerifyWindowsAdminCredentialsAndGetAuthorizationToken(string username, string password)
        {
            var impersonationHelper = new ImpersonationHelper(username, password);
            var impersonateResult = impersonationHelper.ImpersonateLocalAdministrator();
            //impersonate returns an error if the login was unsuccessful.
            if (impersonateResult != null)
            {
                throw new WebApiException(impersonateResult);
            }
            try
            {
                return WebApiUtils.GetWindowsAdminAuthorizationToken(username,password);
            }
            finally
            {
                impersonationHelper.Unimpersonate();
            }
        }

        /// <summary>
        /// Sets the thread principal so the rest of this request sees the admin, and sets the
        /// cookie so later requests carry the token.
        /// </summary>
        private static void AuthorizeWindowsAdmin(String username, String password)
        {
            String token = WebApiUtils.GetWindowsAdminAuthorizationToken(username, password);
            var principal = WebApiUtils.GetPrincipal(token);
            Thread.CurrentPrincipal = (IPrincipal)principal;
            SetAuthCookie(token);
        }
        private static void SetAuthCookie(string authorizationToken)
        {
            HttpCookie cookieAuth = new HttpCookie("X-Authorization", authorizationToken);
            // Scoping the cookie to the application path means logout must expire it with that
            // same path.
            cookieAuth.Path = HttpContext.Current.Request.ApplicationPath;
            HttpContext.Current.Response.Cookies.Add(cookieAuth); 
        }

        private static void RemoveCookie(string cookieName)
        {
            var request = HttpContext.Current.Request;
            var response = HttpContext.Current.Response;

            var cookie = request.Cookies[cookieName];
            if (cookie != null)
            {
                var c = new HttpCookie(cookieName, "");
                // Expiring the cookie in the past only removes it from the browser when the path
                // matches the original, so the path the cookie was set with is used.
                c.Expires = DateTime.Now.AddYears(-1);
                // Cookies on an incoming request carry no path, so cookie.Path here is the
                // default; the auth cookie therefore uses ApplicationPath to match SetAuthCookie.
                c.Path = cookieName == "X-Authorization" ? request.ApplicationPath : cookie.Path;
                response.Cookies.Add(c);
            }
        }
    }
}
