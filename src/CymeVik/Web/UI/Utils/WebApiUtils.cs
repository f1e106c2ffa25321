/*
 * Authenticates Web API and ASP.NET requests from an encrypted access token and provides related
 * request helpers. The token is looked for in the query string, then the X-Authorization header,
 * then a cookie. It decrypts to semicolon-separated text whose first part is a session id.
 * GetPrincipal turns that id into a principal: id 0 marks a Windows admin token built by
 * GetWindowsAdminAuthorizationToken, and any other id is looked up in the Web API session cache.
 * The Authenticate overloads store the result on the current thread, and the HttpRequestMessage
 * overload also sets HttpContext.User.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using System.Web.Http;
using System.Web.Http.Controllers;
using System.Web.Http.Routing;
using NLog;
using CymeVik.Business.Portals;
using CymeVik.Business.Sessions;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Encryption;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.HttpModules;
using CymeVik.Web.UI.Security;
using Logger = NLog.Logger;

namespace CymeVik.Web.UI.Utils
{
    public static class WebApiUtils
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Matches a versioned segment such as /api/v2/ anywhere in a path, ignoring case.
        /// IsPortalApiRequest uses it to exclude those paths.
        /// </summary>
        private static readonly Regex PublicApiRegex = new Regex("/api/v\\d+/", RegexOptions.IgnoreCase);

        public static bool Authenticate(HttpRequestMessage request)
        {
            string authorization = GetAuthorizationToken(request);
            if (String.IsNullOrEmpty(authorization))
            {
                return false;
            }

            CymeVikPrincipal principal = GetPrincipal(authorization);
            // The principal is assigned even when it is null, so a failed lookup replaces any
            // principal previously set on the thread with null.
            Thread.CurrentPrincipal = principal;
            if (System.Web.HttpContext.Current != null)
            {
                System.Web.HttpContext.Current.User = principal;
            }
            return (principal != null);
        }

        /// <summary>
        /// Unlike the HttpRequestMessage overload, this one sets only Thread.CurrentPrincipal and
        /// leaves HttpContext.User unchanged.
        /// </summary>
        public static bool Authenticate(HttpRequest request)
        {
            string authorization = GetAuthorizationToken(request);
            if (String.IsNullOrEmpty(authorization))
            {
                return false;
            }

            CymeVikPrincipal principal = GetPrincipal(authorization);
            Thread.CurrentPrincipal = principal;
            return (principal != null);
        }

        public static string GetAuthorizationToken(HttpRequestMessage request)
        {
            // Try Query String
            string val = request.GetQueryNameValuePairs().Where(v => v.Key.Equals("X-Authorization", StringComparison.OrdinalIgnoreCase)).Select(v => v.Value).FirstOrDefault();
            if (!String.IsNullOrEmpty(val))
            {
                // A '+' in a query string value is decoded as a space, so spaces are turned back
                // into '+' before the token is used. Header values are returned as sent.
                val = val.Replace(" ", "+");
                return val;
            }

            // Try HTTP Headers
            val = GetAuthenticationTokenFromHeaders(request);
            if (!String.IsNullOrEmpty(val))
            {
                return val;
            }

            // Try Cookie
            val = GetValueFromCookie(request, "X-Authorization");
            return val;
        }

        /// <summary>
        /// Only the first X-Authorization header value is used. A missing header or an empty value
        /// list gives null.
        /// </summary>
        public static string GetAuthenticationTokenFromHeaders(HttpRequestMessage request)
        {
            IEnumerable<string> optionsValues;
            bool found = request.Headers.TryGetValues("X-Authorization", out optionsValues);
            if (found)
            {
                List<string> list = optionsValues.ToList();
                if (list.Count > 0)
                    return list[0];
                else
                    return null;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Example: session 42 encrypts the text "42", which GetSessionIdFromAuthorizationToken
        /// decrypts back to 42.
        /// </summary>
        public static string GetAuthorizationToken(int sessionId)
        {
            return EncryptionUtils.EncryptAccessToken(sessionId.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        public static string GetControllerFullName(HttpActionContext actionContext)
        {
            return actionContext.ControllerContext.Controller.GetType().FullName;
        }

        public static string GetWindowsAdminAuthorizationToken(string username, string password)
        {
            // GetPrincipal treats a first part of 0 as a Windows admin token, with the username
            // and password as the second and third parts.
            string tokenData = (0).ToString() + ";" + username + ";" + password;
            return EncryptionUtils.EncryptAccessToken(tokenData);
        }

        public static Portal GetPortal(HttpRequestMessage request)
        {
            // The current portal page request context wins. The request property is consulted only
            // when there is no current context, and if neither supplies a portal the result is
            // null.
            if (PortalPageRequestContext.Current != null)
            {
                return PortalPageRequestContext.Current.Portal;
            }
            if (request.Properties.ContainsKey("CymeVikRequestContext"))
            {
                return ((PortalPageRequestContext)request.Properties["CymeVikRequestContext"]).Portal;
            }
            return null;
        }

        public static CymeVikPrincipal GetPrincipal(string authorization)
        {
            int? sessionId = GetSessionIdFromAuthorizationToken(authorization);
            if (!sessionId.HasValue)
            {
                Logger.Error("Could convert Authorization Token to SessionId");
                return null;
            }

            // Id 0 is never looked up as a session. Instead, the token is decrypted again, and its
            // second and third parts become the Windows admin principal's name and password.
            if (sessionId.Value == 0)
            {
                string decryptedToken = EncryptionUtils.DecryptAccessToken(authorization);
                string[] splittedParts = decryptedToken.Split(';');
                string username = splittedParts[1];
                Logger.Info("Windows Admin User Authorized: {0}", username);
                Loggers.Application.Info("Windows Admin User Authorized: {0}", username);
                return new WindowsAdminPrincipal(username, splittedParts[2]);
            }

            Session session = CymeVikWebApiCache.Instance.GetSession(sessionId.Value);
            if (session == null)
            {
                return null;
            }
            // A failure while building the principal is logged and reported as null, the same
            // result as an unknown session.
            try
            {
                return new CymeVikPrincipal(session, session.PortalId);
            }
            catch (Exception exception)
            {
                Logger.Error(exception, "An unhandled exception occurred while trying to create the CymeVikPrincipal");
                return null;
            }
        }

        public static object GetRouteValue(IHttpRouteData data, string value)
        {
            object result;
            ((IDictionary<string, object>)(data.Values)).TryGetValue(value, out result);
            return result;
        }

        public static Session GetSession(string authorizationToken)
        {
            int? sessionId = GetSessionIdFromAuthorizationToken(authorizationToken);
            // Unlike GetPrincipal, this method throws a WebApiException for an undecodable token
            // instead of returning null.
            if (!sessionId.HasValue)
                throw new WebApiException(ErrorDefinition.General.UnableToAuthenticate.ToError());
            return CymeVikWebApiCache.Instance.GetSession(sessionId.Value);
        }

        public static int? GetSessionId(HttpRequestMessage request)
        {
            string authorization = GetAuthorizationToken(request);
            if (String.IsNullOrEmpty(authorization))
            {
                return null;
            }

            return GetSessionIdFromAuthorizationToken(authorization);
        }

        /// <summary>
        /// Any failure in decrypting, splitting or converting the first part returns null rather
        /// than throwing. Example: the text "42;x" gives 42, while "abc" gives null.
        /// </summary>
        public static int? GetSessionIdFromAuthorizationToken(string authorizationToken)
        {
            try
            {
                string decryptedToken = EncryptionUtils.DecryptAccessToken(authorizationToken);
                string[] splittedParts = decryptedToken.Split(';');
                string sessionIdString = splittedParts[0];
                return TypeConvert.ChangeType<int>(sessionIdString);
            }
            catch
            {
                // Ignore problem decrypting.
            }
            return null;
        }

        public static bool IsPortalApiRequest(HttpRequest request)
        {
            // Example: ApplicationPath /app becomes /app/, so FilePath /app/api/subjects is a
            // portal API request. /app/api/v1/subjects is not, because it matches the public
            // versioned pattern. The prefix check ignores case.
            string applicationPath = request.ApplicationPath ?? "";
            if (!applicationPath.EndsWith("/"))
                applicationPath = applicationPath + "/";
            string filePath = request.FilePath;
            return (filePath.StartsWith(applicationPath + "api/", StringComparison.OrdinalIgnoreCase) && !IsPublicApiPath(filePath));
        }

        public static bool IsPublicApiPath(string path)
        {
            return PublicApiRegex.IsMatch(path);
        }

        public static string GetValueFromCookie(HttpRequestMessage request, string cookieName)
        {
            var cookiesWithName = request.Headers.GetCookies(cookieName);
            // GetCookies returns the cookie headers that contain the name. When several do, a
            // warning is logged and the first one's value is used; when none do, the result is
            // null.
            if (cookiesWithName.Count > 1)
            {
                Loggers.WebApi.Warn("Cookie '{0}' was found multiple times.", cookieName);
            }
            return cookiesWithName.FirstOrDefault()?[cookieName].Value;
        }

        private static string GetAuthorizationToken(HttpRequest request)
        {
            // Try Query String
            string val = request.QueryString["X-Authorization"];
            if (!String.IsNullOrEmpty(val))
            {
                val = val.Replace(" ", "+");
                return val;
            }

            // Try HTTP Headers
            val = request.Headers["X-Authorization"];
            if (!String.IsNullOrEmpty(val))
            {
                return val;
            }

            // Try Cookie
            return GetAuthorizationFromCookie(request.Headers["Cookie"]);
        }

        /// <summary>
        /// The raw Cookie header is parsed by ParameterCollection. The occurrence count only
        /// decides whether a warning is logged, and spaces in the found value are turned back into
        /// '+' as with the query string.
        /// </summary>
        private static string GetAuthorizationFromCookie(string cookieValue)
        {
            var fullCookieText = cookieValue;

            if (StringUtils.GetOccurrenceCount(fullCookieText, "X-Authorization") > 1)
            {
                // This is likely caused by some problem on the client, but we can still prefer the value we're looking for in another way, so just a warning.
                Logger.Warn("{0} authorization cookie was found multiple times.", "X-Authorization");
            }

            var collection = new ParameterCollection(fullCookieText, false);
            
            var authorization = collection.Get<string>("X-Authorization");

            if (!String.IsNullOrEmpty(authorization))
            {
                authorization = authorization.Replace(" ", "+");
            }

            return authorization;
        }
    }
}
