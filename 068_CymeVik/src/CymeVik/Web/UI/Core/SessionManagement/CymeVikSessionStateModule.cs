/*
 * Provides session state from the shared CymeVikSessionStateStore and CymeVikSessionIdManager
 * singletons instead of the built-in store. Once Init hooks the application's request events, each
 * request whose handler needs session state gets a session container built from the stored data at
 * AcquireRequestState. At ReleaseRequestState, an abandoned session is removed from the store and
 * the container is detached from the context. Instance and SessionManagementUtils find the module
 * by the module name "Session", so it must be registered under that name.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.SessionState;

namespace CymeVik.Web.UI.Core.SessionManagement
{
    public sealed class CymeVikSessionStateModule : IHttpModule, IDisposable
    {
        private readonly CymeVikSessionStateStore _dataStore = CymeVikSessionStateStore.Instance;
        private volatile bool _isInitialized;
        private static readonly object ThisClassesLock = new object();

        /// <summary>
        /// Returns the current instance of CymeVikSessionStateModule
        /// </summary>
        public static CymeVikSessionStateModule Instance
        {
            get
            {
                IHttpModule module = HttpContext.Current.ApplicationInstance.Modules["Session"];
                return (CymeVikSessionStateModule)module;
            }
        }

        public int TimeOut
        {
            get
            {
                return _dataStore.TimeOut;
            }
        }

        private static CymeVikSessionIdManager SessionIdManager
        {
            get { return CymeVikSessionIdManager.Instance; }
        }

        public void Dispose()
        {
            // do nothing
        }

        /// <summary>
        /// Returns a collection of all the SessionStateDetails.
        /// </summary>
        /// <returns>List collection of SessionStateDetails</returns>
        public List<SessionStateDetails> GetSessionDetailsList()
        {
            return _dataStore.GetSessionDetailsList();
        }

        public void Init(HttpApplication httpApplication)
        {
            // The flag is checked before and after taking the lock, so concurrent Init calls
            // subscribe the handlers only once per instance.
            if (_isInitialized)
            {
                return;
            }
            lock (ThisClassesLock)
            {
                if (_isInitialized)
                {
                    return;
                }
                httpApplication.AcquireRequestState += OnAcquireRequestState;
                httpApplication.ReleaseRequestState += OnReleaseRequestState;
                _isInitialized = true;
            }
        }

        public void RemoveSession(HttpContext context)
        {
            // Takes the id from the id manager rather than from the Session object that
            // SetLogoutTime uses.
            string sessionId = SessionIdManager.GetSessionId(context);
            _dataStore.RemoveSession(sessionId);
        }

        public void SetLogoutTime(DateTime logoutTime)
        {
            string sessionId = HttpContext.Current.Session.SessionID;
            // Expects the current session to have data in the store; the logout time is written
            // onto that stored record.
            SessionStateData data = _dataStore.GetSessionData(sessionId);
            data.Details.LogoutTime = logoutTime;
        }

        private static bool RequiresSessionState(HttpContext context)
        {
            return context.Handler is IRequiresSessionState;
        }

        private void OnAcquireRequestState(object source, EventArgs args)
        {
            HttpApplication application = (HttpApplication)source;
            HttpContext context = application.Context;

            // Handlers that do not implement IRequiresSessionState get no session container.
            if (!RequiresSessionState(context))
            {
                return;
            }
            bool isNew = false;
            SessionStateData data = null;

            SessionIdManager.InitializeRequest(context);

            string id = SessionIdManager.GetSessionId(context);
            if (id == null)
            {
                // A request without an id gets a new one; if saving it redirects the request, no
                // state is attached on this pass.
                id = SessionIdManager.CreateSessionId(context);

                bool redirected;
                SessionIdManager.SaveSessionId(context, id, out redirected);
                if (redirected)
                {
                    return;
                }
            }
            else
            {
                data = _dataStore.GetSessionData(id);
            }

            // Reached both for a new id and for an id the store no longer holds, which then starts
            // over with empty items under the same id.
            if (data == null)
            {
                isNew = true;
                data = new SessionStateData(new SessionStateItemCollection(), SessionStateUtility.GetSessionStaticObjects(context));
                _dataStore.AddSessionStateData(id, data);
            }

            //need this even if time is set to 0 because the IsNewSession prop
            //needs to be in there
            HttpSessionStateContainer stateProvider;
            // The last argument marks the container as not read-only.
            stateProvider = new HttpSessionStateContainer(id,
                                                          data.Items,
                                                          data.StaticObjects,
                                                          TimeOut,
                                                          isNew,
                                                          _dataStore.CookieMode,
                                                          SessionStateMode.Custom, false
                );

            SessionStateUtility.AddHttpSessionStateToContext(context, stateProvider);
        }

        private void OnReleaseRequestState(object source, EventArgs args)
        {
            HttpApplication application = (HttpApplication)source;
            HttpContext context = application.Context;

            if (!RequiresSessionState(context))
            {
                return;
            }

            //we don't have to do both the logout and expired conditions separatly
            //since in our case when someone logs out we end the session and
            //remove it from the store. It simply gets recreated later as a new session.

            var stateWrapper = (HttpSessionStateContainer)SessionStateUtility.GetHttpSessionStateFromContext(context);
            // Abandoned sessions are dropped from the store, so the next request with that id
            // starts a new, empty session.
            if (stateWrapper.IsAbandoned)
            {
                RemoveSession(context);
            }
            else
            {
                _dataStore.GetSessionData(stateWrapper.SessionID);
            }

            // Detaching the container ends its use for this request; the session data stays in the
            // store.
            SessionStateUtility.RemoveHttpSessionStateFromContext(context);
        }
    }
}
