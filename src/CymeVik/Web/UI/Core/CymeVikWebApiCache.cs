/*
 * A process-wide singleton over HttpRuntime.Cache keeps portals, sessions and login results per id
 * for 20 seconds. Lookups check the cache first and, on a miss, load through ServiceLocator
 * services and store what they find. Keys combine the type's full name with the id, so a Session
 * and a LoginResult can share one session id. GetLoginResult depends on GetPortal and GetSession,
 * and SetLoginResult stores a session and its login result together.
 */
using CymeVik.Business.Portals;
using CymeVik.Business.Security;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.Sessions;
using CymeVik.Data.Core;

namespace CymeVik.Web.UI.Core
{
    public class CymeVikWebApiCache
    {
        /// <summary>
        /// One shared instance per application domain; the private constructor stops other
        /// instances from being made.
        /// </summary>
        public static CymeVikWebApiCache Instance = new CymeVikWebApiCache();
        private System.Web.Caching.Cache Cache { get; }
        private CymeVikWebApiCache()
        {
            Cache = System.Web.HttpRuntime.Cache;
        }
        /// <summary>
        /// Walks every entry in the application-wide cache; values that are not LoginResult give
        /// null from the as-cast and never match.
        /// </summary>
        public void ClearLoginResultCache(int userId)
        {
            foreach (System.Collections.DictionaryEntry dictionaryEntry in Cache)
            {
                if ((dictionaryEntry.Value as LoginResult)?.UserId == userId)
                {
                    Cache.Remove((string) dictionaryEntry.Key);
                }
            }
        }
        
        /// <summary>
        /// Login results are keyed by session id, not user id; for example session 42 is looked up
        /// as "…LoginResult-42" whatever userId is passed.
        /// </summary>
        public LoginResult GetLoginResult(int sessionId, int? portalId, int userId)
        {
            var result = Get<LoginResult>(sessionId);
            if (result != null) return result;
            // A null portalId leaves portal null, while a portal id that cannot be found throws
            // from GetPortal.
            var portal = portalId != null ? GetPortal(portalId.Value) : null;
            var session = GetSession(sessionId);
            // Without a known session, the current time stands in for the session start.
            result = ServiceLocator<IAuthenticationServices>.Instance.GetLoginResult(portal, userId, session?.StartTime??System.DateTime.Now);
            // The result is only cached when a session exists, because the cache key comes from
            // the session's id.
            if (result != null && session != null)
            {
                SetLoginResult(session, result);
            }
            return result;
        }

        public Portal GetPortal(int portalId)
        {
            var portal = Get<Portal>(portalId);
            if (portal == null)
            {
                portal = ServiceLocator<IPortalServices>.Instance.Get(portalId);
                if (portal == null)
                {
                    // A missing portal is an error here, unlike GetSession, which returns null.
                    throw new System.Exception($"Portal ({portalId}) not found!");
                }
                Add(portal.PortalId, portal);

            }
            return portal;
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
            RemoveFromCache<Session>(sessionId);
        }

        public void SetLoginResult(Session session,LoginResult loginResult)
        {
            Add(session.SessionId,session);
            Add(session.SessionId,loginResult);
        }







        private void Add<T>(int entityId, T data)
        {
            var key = GetCacheKey(entityId, typeof(T));
            // The expiry is absolute, so an entry drops out 20 seconds after it was added however
            // often it is read.
            var absoluteExpiration = System.DateTime.Now.AddSeconds(20);
            // Cache.Add leaves an existing entry with the same key in place rather than replacing
            // it.
            Cache.Add(key,data,null,absoluteExpiration,System.TimeSpan.Zero,System.Web.Caching.CacheItemPriority.Normal,null);
            
        }

        private T Get<T>(int entityId)
        {
            // Returns null for a missing key when T is a reference type.
            return (T)Cache[GetCacheKey(entityId,typeof(T))];
        }

        private void RemoveFromCache<T>(int entityId)
        {
            var key = GetCacheKey(entityId, typeof (T));
            Cache.Remove(key);
        }

        private static string GetCacheKey(int entityId, System.Type cacheType)
        {
            // The key joins the type name and the id, for example
            // "CymeVik.Business.Sessions.Session-42", so each type has its own id space.
            return cacheType.FullName + "-" + entityId;
        }
    }
}
