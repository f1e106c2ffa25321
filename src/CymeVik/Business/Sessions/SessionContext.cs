/*
 * Keeps per-session state in memory. Each SessionContext owns a SessionStateItemCollection and a
 * set of static objects, records when it was last touched, and decides when it has expired.
 * SessionContextManager is a process-wide singleton that keeps contexts in a dictionary keyed by
 * SessionId and guards every read and write with a CymeVikLock. A timer started in its private
 * constructor sweeps the dictionary every 20 seconds and removes each context whose Expired is
 * true. A context therefore survives only while something keeps calling Touch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Web;
using System.Web.SessionState;
using CymeVik.Business.Config;
using CymeVik.Business.Services;
using CymeVik.Common.Core;

namespace CymeVik.Business.Sessions
{
    public sealed class SessionContext : IComparable
    {
        public IAuthorizationContext AuthorizationContext
        {
            get
            {
                // SessionStateItemCollection returns null for a missing key, so this is null until
                // an authorization context is stored under that key.
                return (IAuthorizationContext)SessionVariables[SessionCacheKey.AuthorizationContext.ToString()];
            }
        }

        public HttpStaticObjectsCollection StaticObjects { get; set; }

        public SessionStateItemCollection SessionVariables { get; set; }

        public SessionContext(int sessionId, HttpStaticObjectsCollection staticObjects)
        {
            SessionVariables = new SessionStateItemCollection();
            SessionId = sessionId;
            StaticObjects = staticObjects;
        }

        public int SessionId { get; }

        /// <summary>
        /// Holds DateTime.MinValue until Touch is first called, so an untouched context already
        /// counts as expired at the next sweep.
        /// </summary>
        public DateTime LastAccessTime { get; private set; }

        public bool Expired
        {
            get
            {
                // Example: an admin context last touched 61 minutes ago is expired. Any other
                // context, including one with no authorization context, uses
                // OrphanedSessionTimeoutMinutes from the settings instead.
                if (AuthorizationContext?.IsWindowsAdminContext ?? false)
                    return LastAccessTime.AddMinutes(60) < DateTime.Now;

                var orphanTimeout = ApplicationContext.CymeVikSettings.OrphanedSessionTimeoutMinutes;
                return LastAccessTime.AddMinutes(orphanTimeout) < DateTime.Now;
            }
        }

        public void Touch()
        {
            LastAccessTime = DateTime.Now;
        }

        /// <summary>
        /// Orders by LastAccessTime alone, so an ascending sort puts the least recently accessed
        /// first; the argument has to be a SessionContext for the cast to succeed.
        /// </summary>
        public int CompareTo(object compareObject)
        {
            var sessionContext = (SessionContext)compareObject;
            return LastAccessTime.CompareTo(sessionContext.LastAccessTime);
        }

        public override string ToString()
        {
            return SessionId.ToString();
        }
    }

    public sealed class SessionContextManager
    {
        /// <summary>
        /// Created when the type is first used, which also starts the sweep timer.
        /// </summary>
        public static SessionContextManager Instance = new SessionContextManager();

        private const int CleanupExpiredSessionsMilliseconds = 20000;

        private readonly CymeVikLock _lock = new CymeVikLock(15000, true);
        private readonly IDictionary<int, SessionContext> _sessionContexts = new Dictionary<int, SessionContext>();
        private readonly Timer _timer;

        private SessionContextManager()
        {
            // First callback after 20 seconds and then every 20 seconds; System.Threading.Timer
            // runs it on a thread-pool thread, which is why the sweep goes through _lock.
            _timer = new Timer(
                CheckForExpiredSessionsCallback,
                null,
                CleanupExpiredSessionsMilliseconds, CleanupExpiredSessionsMilliseconds);
        }

        public void AddSessionContext(SessionContext sessionContext)
        {
            // The indexer assignment replaces any context already stored under the same SessionId
            // instead of throwing as Dictionary.Add would.
            _lock.WriteLock(() => { _sessionContexts[sessionContext.SessionId] = sessionContext; });
        }

        public SessionContext GetSessionContext(int sessionId)
        {
            SessionContext sessionContext = null;
            // Leaves sessionContext null when the id is absent, so callers get null rather than an
            // exception.
            _lock.ReadLock(() => { _sessionContexts.TryGetValue(sessionId, out sessionContext); });
            return sessionContext;
        }

        public IEnumerable<SessionContext> GetSessionContexts(int userId)
        {
            var sessionContexts = new SessionContext[0];
            _lock.ReadLock(() =>
            {
                var results = _sessionContexts.Values
                    .Where(v =>
                    {
                        var authContext = v.AuthorizationContext;
                        return authContext != null && authContext.UserId == userId;
                    });
                // ToArray runs the deferred Where while the read lock is held; returning the query
                // itself would enumerate the dictionary after the lock is released.
                sessionContexts = results.ToArray();
            });

            return sessionContexts;
        }

        public List<SessionContext> GetSessionDataList()
        {
            List<SessionContext> list = null;
            _lock.ReadLock(delegate
            {
                list = _sessionContexts.Values.ToList();
            });

            // Sorting happens outside the lock on the private copy and uses CompareTo, so the list
            // runs from least to most recently accessed.
            list?.Sort();

            return list;
        }

        public void RemoveSessionContext(int sessionId)
        {
            // Removing an id that is not present changes nothing.
            _lock.WriteLock(() => { _sessionContexts.Remove(sessionId); });
        }

        private void CheckForExpiredSessionsCallback(object state)
        {
            // Expired contexts are collected under the upgradable read lock, and the write lock is
            // entered only when at least one has expired; the list is materialized with ToList so
            // removal does not modify the dictionary while it is being enumerated.
            _lock.UpgradableReadLock(() => {
                var expiredSessionIds = _sessionContexts
                    .Where(v => v.Value.Expired)
                    .Select(v => v.Value)
                    .ToList();
                if (expiredSessionIds.Count == 0)
                    return;

                _lock.WriteLock(() => {
                    foreach (var expiredSessionId in expiredSessionIds)
                    {
                        _sessionContexts.Remove(expiredSessionId.SessionId);
                    }
                });
            });
        }
    }
}
