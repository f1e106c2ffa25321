/*
 * Holds a per-portal forms-authentication ticket that is kept in a cookie named after the portal's
 * code. Create builds the ticket from a completed login attempt: the signed-in user's details are
 * serialized into the ticket's user data, and the ticket expires after the configured timeout.
 * FromCurrentRequest does the reverse. It reads the portal's cookie, decrypts it and parses the
 * user details back. Save re-issues and encrypts the ticket and writes it to both the response and
 * the request cookie collections, and Remove expires the cookie. Save reads the existing Ticket,
 * so it follows Create or a successful read.
 */
using System;
using System.Web;
using System.Web.Security;
using CymeVik.Business.Config;
using CymeVik.Business.Portals;
using CymeVik.Business.Security;
using CymeVik.Web.UI.HttpModules;

namespace CymeVik.Web.UI.CustomPortal
{
    public class PortalAuthenticationCookie
    {
        /// <summary>
        /// True only when a ticket was decrypted and had not expired. UserInfo is a separate,
        /// settable property and is not checked here.
        /// </summary>
        public bool Authenticated { get { return Ticket != null; } }
        public Portal Portal { get; private set; }
        public CustomPortalAuthenticatedUserInfo UserInfo { get; set; }
        private FormsAuthenticationTicket Ticket { get; set; }
        
        public static PortalAuthenticationCookie Create(LoginAttempt attempt)
        {
            // The portal comes from the current page request context, so both factory methods need
            // a live portal request.
            var portal = PortalPageRequestContext.Current.Portal;
            return new PortalAuthenticationCookie(attempt, portal);
        }

        private PortalAuthenticationCookie(LoginAttempt attempt, Portal portal)
        {
            var loginResult = attempt.SubjectLoginResult;
            Portal = portal;
            var userLogin = loginResult.UserLogin;
            UserInfo = new CustomPortalAuthenticatedUserInfo(
                userLogin.CustomerId, userLogin.UserId, userLogin.UsersSubjectId, userLogin.Username, attempt.Session.SessionId);
            
            // For example, a 20-minute setting and a sign-in at 10:00 give an expiry of 10:20. The
            // ticket is marked non-persistent.
            int timeoutMinutes = ApplicationContext.CymeVikDbSettings.TimeoutMinutes;
            var expireDate = DateTime.Now.AddMinutes(timeoutMinutes);
            Ticket = new FormsAuthenticationTicket(1, UserInfo.Username, DateTime.Now, expireDate, false, UserInfo.ToString());
        }

        public static PortalAuthenticationCookie FromCurrentRequest()
        {
            var portal = PortalPageRequestContext.Current.Portal;
            var request = HttpContext.Current.Request;
            var cookie = request.Cookies[GetCookieName(portal)];
            if (cookie == null)
            {
                // An empty value leaves Ticket and UserInfo null, so the result reports not
                // authenticated.
                return new PortalAuthenticationCookie("", portal);
            }
            return new PortalAuthenticationCookie(cookie.Value, portal);
        }

        private PortalAuthenticationCookie(string cookieValue, Portal portal)
        {
            Portal = portal;
            if (!string.IsNullOrEmpty(cookieValue))
            {
                Ticket = GetTicket(cookieValue);
                if (Ticket == null)
                {
                    // A value that cannot be decrypted, or a ticket that has expired, also gives
                    // an unauthenticated object with null UserInfo and no exception.
                    return;
                }
                try
                {
                    UserInfo = CustomPortalAuthenticatedUserInfo.Parse(Ticket.UserData);
                }
                catch (Exception)
                {
                    // If the user data cannot be parsed, the cookie is expired before the
                    // exception is rethrown, so later requests do not keep failing on the same
                    // cookie.
                    Remove();
                    throw;
                }
            }
        }

        private static string GetCookieName(Portal portal)
        {
            // Each portal gets its own cookie because the name is the portal code. Portals that
            // share a code share one cookie.
            return portal.Code;
        }

        private static FormsAuthenticationTicket GetTicket(string cookieValue)
        {
            FormsAuthenticationTicket ticket;
            try
            {
                ticket = FormsAuthentication.Decrypt(cookieValue);
            }
            catch (Exception)
            {
                return null;
            }
            
            // Decrypt can return null or throw for a tampered or malformed value; that case is
            // treated as no ticket.
            if (ticket == null || ticket.Expired)
            {
                return null;
            }
            
            return ticket;
        }

        public void Remove()
        {
            var cookieName = GetCookieName(Portal);
            var cookie = HttpContext.Current.Response.Cookies[cookieName];
            if (cookie == null)
            {
                return;
            }

            // An expiry of DateTime.MinValue tells the browser to drop the cookie. Removing it
            // from the request collection stops later reads in this request from seeing it.
            cookie.Expires = DateTime.MinValue;
            HttpContext.Current.Request.Cookies.Remove(cookieName);
        }

        public void Save()
        {
            SaveCookie(HttpContext.Current.Request, HttpContext.Current.Response);
        }

        public void SaveCookie(HttpRequest request, HttpResponse response)
        {
            var cookieName = GetCookieName(Portal);
            // The ticket is issued again from UserInfo, so a changed username is stored; its dates
            // stay those of the sign-in.
            Ticket = new FormsAuthenticationTicket(Ticket.Version, UserInfo.Username, Ticket.IssueDate, Ticket.Expiration, Ticket.IsPersistent, UserInfo.ToString());
            var cookieOut = response.Cookies[cookieName];
            // The cookie is marked Secure when the configuration requires SSL or the current
            // connection is already HTTPS.
            var secure = FormsAuthentication.RequireSSL || request.IsSecureConnection;
            cookieOut.Value = FormsAuthentication.Encrypt(Ticket);
            cookieOut.Secure = secure;
            // The incoming request cookie is updated as well, so FromCurrentRequest later in the
            // same request decodes the new ticket.
            var cookie = request.Cookies[cookieName];
            cookie.Value = FormsAuthentication.Encrypt(Ticket);
            cookie.Secure = secure;
        }
    }
}
