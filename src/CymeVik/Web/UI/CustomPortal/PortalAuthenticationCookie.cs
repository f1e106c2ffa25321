/*
 * Wraps the encrypted forms-authentication ticket that holds a portal user's sign-in, stored in a
 * cookie named after the portal code. Create builds a fresh ticket from a login attempt.
 * FromCurrentRequest decrypts the current request's cookie, leaving no ticket when it is missing,
 * unreadable or expired. UserInfo is parsed from, or written to, the ticket's user data. Save
 * reissues and encrypts the ticket into the response and request cookies, and Remove clears them.
 */
using System;
using System.Web;
using System.Web.Security;
using CymeVik.Business.Portals;
using CymeVik.Business.Security;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Web.UI.HttpModules;

namespace CymeVik.Web.UI.CustomPortal
{
    public class PortalAuthenticationCookie
    {
        public Portal Portal { get; }

        public CustomPortalAuthenticatedUserInfo UserInfo { get; set; }

        private FormsAuthenticationTicket Ticket { get; }

        /// <summary>
        /// True only for a decrypted, unexpired ticket or one built at sign-in.
        /// </summary>
        public bool Authenticated => this.Ticket != null;

        private PortalAuthenticationCookie(string cookieValue, Portal portal)
        {
            this.Portal = portal;

            // An empty value leaves Ticket and UserInfo null, which is how a missing cookie reads.
            if (!string.IsNullOrEmpty(cookieValue))
            {
                this.Ticket = GetTicket(cookieValue);

                try
                {
                    this.UserInfo = this.Ticket == null ? null : CustomPortalAuthenticatedUserInfo.Parse(this.Ticket.UserData);
                }
                catch (Exception ex)
                {
                    // Remove runs before the wrapped exception is raised, so the request's copy of
                    // the bad cookie is dropped too.
                    Remove();
                    throw new Exception("Exception parsing Ticket UserData", ex);
                }
            }
        }

        private PortalAuthenticationCookie(LoginAttempt attempt, Portal portal)
        {
            LoginResult loginResult = attempt.SubjectLoginResult;
            this.Portal = portal;
            var user = loginResult.UserLogin;

            // A login without a session stores session id 0 in the user info.
            int sessionId = attempt.Session?.SessionId ?? 0;

            this.UserInfo = new CustomPortalAuthenticatedUserInfo(user.PrimaryCustomerId, user.UserId, user.SubjectId, user.Username, sessionId);

            // The ticket lifetime is the customer's session timeout, or 30 minutes when no
            // customer value is cached. With 20 minutes, a sign-in at 10:00 expires at 10:20. The
            // ticket is version 1 and not persistent.
            int sessionTimeoutMinutes = ServiceLocator<ICacheServices>.Instance.GetCustomerValue(user.PrimaryCustomerId)?.SessionTimeoutMinutes ?? 30;
            DateTime expiryTime = DateTime.Now.AddMinutes(sessionTimeoutMinutes);

            this.Ticket = new FormsAuthenticationTicket(1, this.UserInfo.Username, DateTime.Now, expiryTime, false, this.UserInfo.ToString());
        }

        public static PortalAuthenticationCookie Create(LoginAttempt attempt)
        {
            // Both factories take the portal from the current portal page request context, so they
            // need one to exist.
            Portal portal = PortalPageRequestContext.Current.Portal;
            return new PortalAuthenticationCookie(attempt, portal);
        }

        public static PortalAuthenticationCookie FromCurrentRequest()
        {
            Portal portal = PortalPageRequestContext.Current.Portal;
            var context = HttpContext.Current;
            // The cookie is looked up by the portal's code, so each portal keeps its own sign-in.
            var cookie = context.Request.Cookies[GetCookieName(portal)];
            if (cookie == null)
            {
                return new PortalAuthenticationCookie("", portal);
            }

            return new PortalAuthenticationCookie(cookie.Value, portal);
        }

        public void Remove()
        {
            string cookieName = GetCookieName(this.Portal);
            // Expires is set on the response cookie and the request copy is removed, so later
            // reads in this request find no cookie.
            var cookie = HttpContext.Current.Response.Cookies[cookieName];
            if (cookie == null)
            {
                return;
            }
            cookie.Expires = DateTime.MinValue;
            HttpContext.Current.Request.Cookies.Remove(cookieName);
        }

        public void Save()
        {
            // Save needs both Ticket and UserInfo, because it reuses the ticket's version, dates
            // and persistence. It suits a created cookie or one read with a valid ticket.
            this.SaveCookie(HttpContext.Current.Request, HttpContext.Current.Response);
        }

        private void SaveCookie(HttpRequest request, HttpResponse response)
        {
            string cookieName = GetCookieName(this.Portal);
            // The ticket is issued again from UserInfo, so a changed username is stored; its
            // dates stay those of the sign-in.
            var ticket = new FormsAuthenticationTicket(this.Ticket.Version, this.UserInfo.Username, this.Ticket.IssueDate, this.Ticket.Expiration, this.Ticket.IsPersistent, this.UserInfo.ToString());
            var encryptedTicket = FormsAuthentication.Encrypt(ticket);

            // The cookie is marked secure when forms authentication requires SSL or the request
            // came over HTTPS, and it is always HttpOnly.
            bool secure = FormsAuthentication.RequireSSL || request.IsSecureConnection;

            HttpCookie c = response.Cookies[cookieName];
            if (c != null)
            {
                c.Value = encryptedTicket;
                c.Secure = secure;
                c.HttpOnly = true;
            }

            // The request copy is updated too, so a FromCurrentRequest later in the same request
            // reads the new ticket.
            c = request.Cookies[cookieName];
            if (c != null)
            {
                c.Value = encryptedTicket;
                c.Secure = secure;
                c.HttpOnly = true;
            }
        }

        private static string GetCookieName(Portal portal)
        {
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
                // A malformed or altered value counts as no ticket.
                return null;
            }

            // An expired ticket is treated like a missing one, so Authenticated is false and
            // UserInfo stays null.
            if (ticket == null || ticket.Expired)
            {
                return null;
            }

            return ticket;
        }
    }
}
