/*
 * Process-wide singleton around ASP.NET's SessionIDManager, initialized once when the class is
 * first used. Session id creation is serialized with a lock. Reading an id first checks the
 * ST_SessionIdOverride request parameter and falls back to the standard lookup only when that
 * parameter is empty, so a request can choose its session id.
 */
using System;
using System.Web;
using System.Web.SessionState;

namespace CymeVik.Web.UI.Core.SessionManagement
{
    public sealed class CymeVikSessionIdManager
    {
        private const string SessionIdOverride = "ST_SessionIdOverride";

        private readonly object _lockObject = new object();

        private readonly ISessionIDManager _sessionIdManager;

        private static readonly CymeVikSessionIdManager _instance = new CymeVikSessionIdManager();

        public static CymeVikSessionIdManager Instance
        {
            get { return _instance; }
        }

        private CymeVikSessionIdManager()
        {
            _sessionIdManager = new SessionIDManager();
            _sessionIdManager.Initialize();
        }

        public string CreateSessionId(HttpContext context)
        {
            string sessionId;
            lock (_lockObject)
            {
                sessionId = _sessionIdManager.CreateSessionID(context);
            }

            return sessionId;
        }

        public string GetSessionId(HttpContext context)
        {
            string newSessionId = (string)ContextManager.Current.RequestParameters.Parameters[SessionIdOverride];

            if (String.IsNullOrEmpty(newSessionId))
            {
                return _sessionIdManager.GetSessionID(context);
            }
            else
            {
                return newSessionId;
            }
        }

        public void InitializeRequest(HttpContext context)
        {
            bool supportFlag;
            // Passing false leaves redirects for automatic cookie-support detection enabled; the
            // reissue-support flag is discarded.
            _sessionIdManager.InitializeRequest(context, false, out supportFlag);
        }

        public void SaveSessionId(HttpContext context, string sessionId, out bool redirected)
        {
            bool cookieAdded;
            // Whether a cookie was added is discarded; redirected tells the caller whether the
            // response was redirected to carry the id in the URL.
            _sessionIdManager.SaveSessionID(context, sessionId, out redirected, out cookieAdded);
        }
    }
}
