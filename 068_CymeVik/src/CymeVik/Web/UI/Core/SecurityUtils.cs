/*
 * Session-level login and logout helpers built on forms authentication and the session's
 * AuthorizationContext. PerformLogin sets the auth cookie, stores a new AuthorizationContext2 and
 * redirects according to the user type. PerformLogout clears the session and signs out.
 * IsAuthenticated requires both a stored context and an authenticated request. BypassSecurity logs
 * in the configured development user and runs only in DEBUG builds.
 */
using System;
using System.Diagnostics;
using System.Linq;
using CymeVik.Business.Security;
using CymeVik.Common.Core.Applications;
using CymeVik.Web.UI.Navigation.Pages;

namespace CymeVik.Web.UI.Core
{
    public static class SecurityUtils
    {
        #region Methods (4) 

        // Public Methods (4) 

        [Conditional("DEBUG")]
        public static void BypassSecurity()
        {
            // Because of the Conditional attribute, calls to this method are dropped from builds
            // without the DEBUG symbol.
            string password = ApplicationContext.CymeVikSettings.DevelopmentPassword;
            string loginName = ApplicationContext.CymeVikSettings.DevelopmentUser;

            // Logs in only once per session; later calls just refresh the auth cookie.
            if (ContextManager.Current.SessionManager.AuthorizationContext == null)
            {
                LoginResult result = SecurityManager.GetLoginInformation(loginName, password);
                if (result.LoginError != LoginError.None)
                {
                    // On a failed automatic login, security is switched back on and the session is
                    // cleared and signed out before throwing.
                    ApplicationContext.CymeVikSettings.IsSecurityOn = true;

                    System.Web.HttpContext.Current.Session.Clear();
                    System.Web.Security.FormsAuthentication.SignOut();

                    throw new Exception("Security has been turned on because an error occurred during auto login: " + result.LoginError);
                }
                else
                {
                    ContextManager.Current.SessionManager.AuthorizationContext = new AuthorizationContext2(result);
                }
            }

            // Needed in BasePage
            System.Web.Security.FormsAuthentication.SetAuthCookie(ContextManager.Current.SessionManager.AuthorizationContext.LoginName, false);
        }

        public static bool IsAuthenticated()
        {
            // Checks the session first because HttpContext.Current.Session is null in requests
            // without session state.
            if (System.Web.HttpContext.Current.Session == null ||
                ContextManager.Current.SessionManager.AuthorizationContext == null)
            {
                return false;
            }

            return System.Web.HttpContext.Current.Request.IsAuthenticated;
        }

        public static void PerformLogout()
        {
            ApplicationContext.CymeVikSettings.IsSecurityOn = true;

            System.Web.HttpContext.Current.Session.Clear();
            // SignOut removes the forms authentication cookie; clearing the session alone would
            // leave the request authenticated next time.
            System.Web.Security.FormsAuthentication.SignOut();
        }

        public static void PerformLogin(LoginResult result)
        {
            // The cookie is not persistent, so it lasts only for the browser session.
            System.Web.Security.FormsAuthentication.SetAuthCookie(result.LoginName, false);
            ContextManager.Current.SessionManager.AuthorizationContext = new AuthorizationContext2(result);

            if (result.UserType == Common.Core.Enums.UserType.Customer)
            {
                if (ContextManager.Current.SessionManager.UserPreference.ShowWelcomeScreen)
                {
                    PageLinks.Home.FirstTime.UrlCreator().Redirect();
                }
                else
                {
                    PageLinks.Home.Index.UrlCreator().Redirect();
                }
            }
            else if (result.UserType == Common.Core.Enums.UserType.Subject)
            {
                // A subject with no projects gets no redirect; the method returns and the caller
                // decides what to show.
                if (ContextManager.Current.SessionManager.AuthorizationContext.Projects.Count == 0)
                {
                    return;
                }
                else if (ContextManager.Current.SessionManager.AuthorizationContext.Projects.Count == 1)
                {
                    // With exactly one project, its id comes from the first entry of
                    // LoginResult.Projects.
                    int projectId = ContextManager.Current.SessionManager.AuthorizationContext.LoginResult.Projects.Values.First().ProjectId;
                    PageLinks.SubjectHome.Index.UrlCreator(projectId).Redirect();
                }
                else
                {
                    PageLinks.SubjectHome.SelectProject.UrlCreator().Redirect();
                }
            }
            else
            {
                // Any user type other than Customer or Subject is rejected after the cookie and
                // context have already been set.
                throw new Exception("Unknown UserType: " + result.UserType);
            }
        }

        #endregion Methods 
    }
}
