/*
 * Signs portal users in and out through a per-portal forms-authentication cookie and keeps the
 * server session's expiry in step with it. The static Instance can be replaced within the
 * assembly, and the virtual methods can be overridden. Sign-in creates and saves the cookie, then
 * pushes the session expiry. Sign-out deletes the session named in the cookie, then removes the
 * cookie and runs the general logout.
 */
using CymeVik.Business.Security;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Web.UI.Core;

namespace CymeVik.Web.UI.CustomPortal
{
    public class PortalAuthentication
    {
        private static PortalAuthentication _instance = new PortalAuthentication();

        public static PortalAuthentication Instance
        {
            get { return _instance; }
            internal set { _instance = value; }
        }

        public virtual void SetAuthCookie(LoginAttempt attempt)
        {
            // The session expiry is updated only after the cookie is saved, using the default
            // remaining time derived from the customer's timeout.
            PortalAuthenticationCookie cookie = PortalAuthenticationCookie.Create(attempt);
            cookie.Save();
            UpdateLogoutTime(cookie, attempt.SubjectLoginResult.UserLogin.EmailAddress);
        }

        /// <summary>
        /// Replaces only the username in the existing ticket. The expiry and other user info are
        /// written back unchanged. Without a sign-in cookie there is no ticket, and nothing changes.
        /// </summary>
        public virtual void SetAuthUsername(string userName)
        {
            PortalAuthenticationCookie cookie = PortalAuthenticationCookie.FromCurrentRequest();
            if (cookie.UserInfo == null)
            {
                return;
            }
            cookie.UserInfo.Username = userName;
            cookie.Save();
        }

        public virtual void SignOut()
        {
            // The session id comes from the cookie, so the session is deleted only when a readable
            // ticket is present. The cookie removal and logout run in every case.
            PortalAuthenticationCookie cookie = PortalAuthenticationCookie.FromCurrentRequest();
            if (cookie.UserInfo != null)
            {
                ServiceLocator<ISessionServices>.Instance.Delete(cookie.UserInfo.SessionId, null);
            }
            cookie.Remove();
            SecurityUtils.PerformLogout(false);
        }

        public void UpdateLogoutTime(PortalAuthenticationCookie cookie, string emailAddress, int remainingSeconds = -1)
        {
            // Returns without change when there is no user info or the session no longer exists.
            if (cookie.UserInfo == null)
            {
                return;
            }

            var session = ServiceLocator<ISessionServices>.Instance.Get(cookie.UserInfo.SessionId, null);
            if (session == null)
            {
                return;
            }

            // A negative value, such as the default -1, means use the customer's session timeout,
            // or 30 minutes when none is cached; for example, 20 minutes gives 1200 seconds. Zero
            // or more is used as given.
            if (remainingSeconds < 0f)
            {
                remainingSeconds = (ServiceLocator<ICacheServices>.Instance.GetCustomerValue(session.CustomerId)?.SessionTimeoutMinutes ?? 30) * 60;
            }

            ServiceLocator<ISessionServices>.Instance.UpdateExpiration(session.SessionId, remainingSeconds, null);
        }
    }
}
