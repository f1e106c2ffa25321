/*
 * Keeps every live SessionContext in one process-wide dictionary keyed by SessionContext.Key,
 * guarded by a reader/writer lock. Callers add, look up, remove, or list contexts. A timer sweeps
 * out expired contexts every 20 seconds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using CymeVik.Business.Portals;
using CymeVik.Common.Core;

namespace CymeVik.Business.Sessions
{
    public sealed class SessionContextManager
    {
        /// <summary>
        /// Created with the type, and the timer starts in the constructor. The first sweep runs 20
        /// seconds after first use, then one runs every 20 seconds.
        /// </summary>
        public static SessionContextManager Instance = new SessionContextManager();

        private const int CleanupExpiredSessionsMilleseconds = 20000;

        private readonly Timer _timer;
        private readonly CymeVikLock _lock = new CymeVikLock(15000, true);

        private readonly IDictionary<String, SessionContext> _sessionContexts = new Dictionary<String, SessionContext>();

        private SessionContextManager()
        {
            _timer = new Timer(CheckForExpiredSessionsCallback, null, CleanupExpiredSessionsMilleseconds, CleanupExpiredSessionsMilleseconds);
        }

        public void AddSessionContext(SessionContext sessionContext)
        {
            _lock.WriteLock(() =>
            {
                // Uses the indexer, so adding a context whose key already exists replaces the old
                // one instead of throwing.
                _sessionContexts[sessionContext.Key] = sessionContext;
            });
        }

        public SessionContext GetSessionContext(string sessionId, Portal portal)
        {
            SessionContext sessionContext = null;
            _lock.ReadLock(() =>
            {
                // Builds the same key as SessionContext.Key, so a lookup needs the same session id
                // and portal name used when the context was added. A miss returns null.
                _sessionContexts.TryGetValue(SessionContext.CreateKey(sessionId, portal), out sessionContext);
            });

            return sessionContext;
        }

        public List<SessionContext> GetSessionDataList()
        {
            List<SessionContext> sessionList = null;

            // The values are copied under the read lock, then sorted outside it by last access
            // time, oldest first.
            _lock.ReadLock(() => { sessionList = _sessionContexts.Values.ToList(); });

            if (sessionList != null)
            {
                sessionList.Sort();
            }

            return sessionList;
        }

        public void RemoveSessionContext(String sessionId, Portal portal)
        {
            _lock.WriteLock(() =>
            {
                _sessionContexts.Remove(SessionContext.CreateKey(sessionId, portal));
            });
        }

        /// <summary>
        /// Runs on a thread-pool thread. Expiry is judged by the current time at the moment of each
        /// sweep.
        /// </summary>
        private void CheckForExpiredSessionsCallback(object state)
        {
            _lock.UpgradableReadLock(() =>
            {
                // Expired contexts are found under the upgradable read lock, so readers can
                // continue while the scan runs.
                var expiredSessionIds = _sessionContexts.Where(v => v.Value.Expired).Select(v => v.Value).ToList();

                if (expiredSessionIds.Count == 0)
                {
                    return;
                }

                // The write lock is taken only when there is something to remove. Removal uses
                // each context's key again.
                _lock.WriteLock(() =>
                {
                    foreach (var expiredSession in expiredSessionIds)
                    {
                        _sessionContexts.Remove(expiredSession.Key);
                    }
                }
                  );
            });
        }
    }
}
