/*
 * Caches logins, sessions, portals and security contexts in the ASP.NET application cache for 20
 * seconds, loading them from the session, portal and authentication services on a miss. The one
 * shared instance wraps HttpRuntime.Cache and keys each entry by its type's full name plus an id,
 * so a Session, a LoginResult and a UserSecurityContext under the same session id never collide.
 * Entries are written with Cache.Add, which leaves an existing entry in place, so repeated hits
 * never extend the 20 seconds.
 */
using System;
using System.Web;
using System.Web.Caching;
using CymeVik.Business.Portals;
using CymeVik.Business.Security;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.Sessions;
using CymeVik.Data.Core;
using CymeVik.Web.UI.Security;
using CymeVik.Web.UI.Utils;

namespace CymeVik.Web.UI.Core
{
	public class CymeVikWebApiCache
	{
		public static CymeVikWebApiCache Instance = new CymeVikWebApiCache();

		private Cache Cache { get; set; }

		private CymeVikWebApiCache()
		{
			Cache = HttpRuntime.Cache;
		}

		public LoginResult GetLoginResult(int sessionId, int? portalId, int userId)
		{
			// Lookup order is this session's cached result, then the current web session's login
			// if it belongs to the same user, then the authentication service.
			var loginResult = Get<LoginResult>(sessionId) ?? GetLoginResultFromLegacySession(userId);

			if (loginResult == null)
			{
				// GetPortal throws when the id loads no portal; a null portal id hands a null
				// portal to the service.
				var portal = portalId == null ? null : GetPortal(portalId.Value);
				loginResult = ServiceLocator<IAuthenticationServices>.Instance.GetLoginResult(portal, userId);
			}

			var session = loginResult == null ? null : GetSession(sessionId);
			if (session != null)
			{
				// Caches the result together with its session; nothing is cached if the session id no
				// longer loads a session.
				SetLoginResult(session, loginResult);
			}

			return loginResult;
		}

		public Session GetSession(int sessionId)
		{
			var session = Get<Session>(sessionId);
			if (session == null)
			{
				session = ServiceLocator<ISessionServices>.Instance.Get(sessionId);

				if (session != null)
				{
					Add(session.SessionId, session);
				}
			}
			return session;
		}

		public void RemoveSessionFromCache(int sessionId)
		{
			// Only the Session entry is dropped; a LoginResult or UserSecurityContext cached under
			// the same id stays until it expires.
			RemoveFromCache<Session>(sessionId);
		}

		public Portal GetPortal(int portalId)
		{
			var portal = Get<Portal>(portalId);

			if (portal == null)
			{
				portal = ServiceLocator<IPortalServices>.Instance.Get(portalId, false, null);
				if (portal == null)
				{
					throw new Exception(string.Format(@"Portal ({0}) not found!", portalId));
				}

				Add(portal.PortalId, portal);
			}

			return portal;
		}

		public UserSecurityContext GetUserSecurityContext(int sessionId, Portal portal, int userId)
		{
			var userSecurityContext = Get<UserSecurityContext>(sessionId);

			if (userSecurityContext == null)
			{
				var loginResult = GetLoginResultFromLegacySession(userId)
					?? ServiceLocator<IAuthenticationServices>.Instance.GetLoginResult(portal, userId);

				userSecurityContext = new UserSecurityContext(loginResult);

				Add(sessionId, userSecurityContext);
			}

			return userSecurityContext;
		}

		public void SetLoginResult(Session session, LoginResult loginResult)
		{
			Add(session.SessionId, session);
			Add(session.SessionId, loginResult);
		}

		private void Add<T>(int entityId, T data)
		{
			var cacheKey = GetCacheKey(entityId, typeof(T));
			// This is an absolute expiry with no sliding window, so an entry expires 20 seconds
			// after it was first added, however often it is read.
			var absoluteExpiration = DateTime.Now.AddSeconds(20);

			Cache.Add(cacheKey, data, null, absoluteExpiration, TimeSpan.Zero, CacheItemPriority.Normal, null);
		}

		private T Get<T>(int entityId)
		{
			return (T)Cache[GetCacheKey(entityId, typeof(T))];
		}

		private void RemoveFromCache<T>(int entityId)
		{
			var cacheKey = GetCacheKey(entityId, typeof(T));
			Cache.Remove(cacheKey);
		}

		private static string GetCacheKey(int entityId, Type cacheType)
		{
			// Example: a Portal with id 5 gets its type's full name followed by "-5".
			var cacheKey = $"{cacheType.FullName}-{entityId}";
			return cacheKey;
		}

		private static LoginResult GetLoginResultFromLegacySession(int userId)
		{
			var ctx = SessionUtils.GetSessionContext();
			var authCtx = ctx?.AuthorizationContext as AuthorizationContext;

			var result = authCtx?.LoginResult;
			// The user id check keeps a login held in the web session from being returned for a
			// different user.
			if (result != null && result.IsLoggedIn && result.UserLogin != null && result.UserId == userId)
			{
				return result;
			}

			return null;
		}
	}
}
