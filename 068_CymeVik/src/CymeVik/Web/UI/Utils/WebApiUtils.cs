namespace CymeVik.Web.UI.Utils
{
    using System;
    using System.Linq;
    using System.Net.Http;
    using System.Threading;
    using CymeVik.Business.Portals;
    using CymeVik.Business.Security;
    using CymeVik.Business.Sessions;
    using CymeVik.Common.Core;
    using CymeVik.Common.Core.Encryption;
    using CymeVik.Common.Core.Utils;
    using CymeVik.Web.UI.Core;
    using CymeVik.Web.UI.HttpModules;
    using CymeVik.Web.UI.Security;

	using NLog;

	public static class WebApiUtils
	{
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

		/// <summary>
		/// Authenticates the current http request and sets the current principal.
		/// If the request cannot be authenticated, then return false.
		/// </summary>
		public static bool Authenticate(HttpRequestMessage request)
		{
			//parse the query string first.  start with "X-Authorization"
			var xAuthorization = (from v in request.GetQueryNameValuePairs()
								 where v.Key.Equals("X-Authorization", StringComparison.OrdinalIgnoreCase)
								 select v.Value).FirstOrDefault();

			// Sources are tried in order: query string, then header, then cookie. The first one
			// present decides, even if its token fails, and later sources are not tried.
			if (!string.IsNullOrEmpty(xAuthorization))
			{
				//replace any spaces with plus characters since some clients will do this in place of + characters.
				xAuthorization = xAuthorization.Replace(" ", "+");
               Thread.CurrentPrincipal = GetPrincipal(xAuthorization);
			}
			//now look for the X-Authorization header
			else if (request.Headers.TryGetValues("X-Authorization", out var values))
			{
				var list = values.ToList();

				if (list.Count == 0)
				{
					//Shouldn't even be possible for this to happen.
					return false;
				}
				// Only the first header value is used.
				var accessTokenStr = list[0];

                Thread.CurrentPrincipal = GetPrincipal(accessTokenStr);
			}
			//now look for the X-Authorization cookie
			else if (request.Headers.TryGetValues("Cookie", out values))
			{
				var cookieString = values.FirstOrDefault();
				// Duplicate cookies are only logged, not rejected.
				if (StringUtils.GetOccurrenceCount(cookieString, "X-Authorization") > 1)
				{
					Logger.Warn("{0} authorization cookie was found multiple times.", "X-Authorization");
				}

				var cookies = new ParameterCollection(cookieString, false);

				var xAuth = cookies.Get("X-Authorization");
				if (!string.IsNullOrEmpty(xAuth))
				{
					//replace any spaces with plus characters since some clients will do this in place of + characters.
					xAuth = xAuth.Replace(" ", "+");
				}
                // With no cookie token the principal is set to null, so the check below fails.
                Thread.CurrentPrincipal = string.IsNullOrEmpty(xAuth) ? null : GetPrincipal(xAuth);
			}

			// Success requires a CymeVikPrincipal on the thread; a null from GetPrincipal fails.
			return Thread.CurrentPrincipal is CymeVikPrincipal;
		}

		public static string GetAuthorizationToken(int sessionId)
		{
			// The token's plaintext is the session id in invariant culture, e.g. 42 becomes "42".
			// GetSessionIdFromAuthorizationToken reads it back as the first ';' piece.
			return EncryptionUtils.EncryptAccessToken(sessionId.ToString(System.Globalization.CultureInfo.InvariantCulture));
		}

		public static string GetWindowsAdminAuthorizationToken(string username, string password)
		{
			// Plaintext is "0;username;password". The leading 0 is the session id that
			// GetPrincipal treats as this token format.
			return EncryptionUtils.EncryptAccessToken(0 + ";" + username + ";" + password);
		}

		public static Portal GetPortal(HttpRequestMessage request)
		{
			// The current page request context wins over the one stored in request properties
			// under "CymeVikRequestContext". The result is null when neither exists.
			if (PortalPageRequestContext.Current != null)
			{
				return PortalPageRequestContext.Current.Portal;
			}
			if (request.Properties.ContainsKey("CymeVikRequestContext"))
			{
				var context = ((PortalPageRequestContext)request.Properties["CymeVikRequestContext"]);
				return context.Portal;
			}			
			return null;
		}

        /// <summary>
        /// Get the <see cref="CymeVikPrincipal"/> from the given <paramref name="authorization"/> token.  The
        /// <paramref name="authorization"/> token is the encrypted session object that is then validated
        /// to make sure it is valid.  This method will return null if one of the following situations occur: 
        /// <list type="numbered">
        /// <item>The cachedSession found in the session cache doesn't exist.</item>
        /// <item>The cachedSession found is no longer valid (because of timeout or it was invalidated through
        /// SessionContext.Update())</item>
        /// <item>An exception occurred while trying to create the CymeVikPrincipal object.</item>
        /// </list>
        /// </summary>
        /// <param name="authorization">The authorization encrypted token.</param>
        /// <returns>the valid <see cref="CymeVikPrincipal"/> if the given authorization is valid -- otherwise null.</returns>
        public static CymeVikPrincipal GetPrincipal(string authorization)
        {
            int sessionId;
            try
            {
                // A token that fails to decrypt or parse yields null rather than throwing.
                sessionId = GetSessionIdFromAuthorizationToken(authorization);
            }
            catch (Exception)
            {
                return null;
            }

            // Session id 0 marks the format built by GetWindowsAdminAuthorizationToken: pieces[1]
            // is the user name and pieces[2] the password.
            if (sessionId == 0)
            {
                var s = EncryptionUtils.DecryptAccessToken(authorization);
                var pieces = s.Split(';');
                var username = pieces[1];
                Logger.Info("Windows Admin User Authorized: {0}", username);
                Common.Core.Loggers.Application.Info("Windows Admin User Authorized: {0}", username);
                return new WindowsAdminPrincipal(username, pieces[2]);
            }

            var session = CymeVikWebApiCache.Instance.GetSession(sessionId);

            // Sessions absent from the cache, or with RemainingSeconds at or below zero, are
            // rejected.
            if (session == null || session.RemainingSeconds <= 0)
            {
                return null;
            }

            Portal portal = session.PortalId == null ? null : CymeVikWebApiCache.Instance.GetPortal((int) session.PortalId);

            try
            {
                return new CymeVikPrincipal(session, portal);
            }
            catch (Exception ex)
            {
                Logger.ErrorException("An unhandled exception occurred while trying to create the CymeVikPrincipal", ex);
            }

            return null;
        }

        public static object GetRouteValue(System.Web.Http.Routing.IHttpRouteData data, string value)
        {
            data.Values.TryGetValue(value, out var routeValue);
            return routeValue;
        }

        public static int GetSessionIdFromAuthorizationToken(string authorizationToken)
        {
            var s = EncryptionUtils.DecryptAccessToken(authorizationToken);
            var pieces = s.Split(';');
            // Only the first ';' piece is read, so both token formats yield their session id.
            return TypeConvert.ChangeType<int>(pieces[0]);
		}

		public static bool IsApiRequest(System.Web.HttpRequest request)
		{
			// Ensures one trailing slash: "/app" becomes "/app/" and "/" stays "/". Then
			// "/app/api/..." matches case-insensitively.
			var basePath = request.ApplicationPath;
			if (!basePath.EndsWith("/"))
			{
				basePath += "/";
			}

			return request.FilePath.StartsWith(basePath + "api/", StringComparison.OrdinalIgnoreCase);
		}
	}
}
