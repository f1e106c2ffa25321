/*
 * Gives each request that needs session state a Session built from a shared SessionContext, looked
 * up by the integer session id in the request's authorization token rather than by ASP.NET's own
 * session store. On AcquireRequestState the id comes from the query-string override, the
 * X-Authorization header or the X-Authorization cookie. If there is none, an anonymous session is
 * created for a portal that allows anonymous data entry, or else a signed-out item collection is
 * used. On ReleaseRequestState an abandoned session's context is dropped and the state is detached
 * from the HttpContext.
 */
using System;
using System.Web;
using System.Web.Caching;
using System.Web.SessionState;
using CymeVik.Business.Config;
using CymeVik.Business.Portals;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.Sessions;
using static CymeVik.Common.Core.Loggers;
using CymeVik.Data.Core;
using CymeVik.Web.Services.Core.Utils;
using CymeVik.Web.UI.Core.SessionManagement;
using CymeVik.Web.UI.HttpModules;
using CymeVik.Web.UI.Utils;

namespace CymeVik.Web.Services.Core
{
    public sealed class CymeVikSessionStateModule : IHttpModule
    {
        private static readonly object ThisClassesLock = new object();
        private const string SignedOutSessionKey = "CymeVikSignedOutSession:";

        private volatile bool _isInitialized;

        /// <summary>
        /// Finds the module registered under the name "Session"; the cast throws
        /// InvalidCastException if that slot holds another module type.
        /// </summary>
        public static CymeVikSessionStateModule Instance
        {
            get // SessionStateModule.Session would be ok too, but requires fiddling
            {
                return (CymeVikSessionStateModule)HttpContext.Current.ApplicationInstance.Modules["Session"];
            }
        }

        public void Dispose()
        {
        }

        public void Init(HttpApplication httpApplication)
        {
            // Double-checked flag: the second test under the lock keeps a concurrent Init on this
            // instance from attaching both handlers twice.
            if (_isInitialized) return;
            lock (ThisClassesLock)
            {
                if (_isInitialized) return;
                httpApplication.AcquireRequestState += OnAcquireRequestState;
                httpApplication.ReleaseRequestState += OnReleaseRequestState;
                _isInitialized = true;
            }
        }

        private void OnAcquireRequestState(object source, EventArgs args)
        {
            var application = (HttpApplication) source;
            var context = application.Context;

            // Handlers without IRequiresSessionState (or IReadOnlySessionState, which derives from
            // it) get no Session at all.
            if (!RequiresSessionState(context)) return;

            var sessionId = GetSessionIdFromRequest(application);

            // For use by STX App
            if (sessionId == null)
            {
                var session = CreateSessionForCustomPortalAnonymousDataEntry();
                if (session == null)
                {
                    AddSignedOutSessionToContext(context);
                    return;
                }
                sessionId = session.SessionId;
            }
            
            SessionContext sessionContext;

            var createdNewSessionContextItem = false;
            // The SessionContext is shared by every request carrying the same id, so its
            // SessionVariables outlive the per-request container built below.
            sessionContext = SessionContextManager.Instance.GetSessionContext(sessionId.Value);
            if (sessionContext == null)
            {
                // This flag becomes the container's isNewSession, so Session.IsNewSession is true
                // only on the request that created the context.
                createdNewSessionContextItem = true;
                sessionContext = new SessionContext(sessionId.Value, SessionStateUtility.GetSessionStaticObjects(context));
                SessionContextManager.Instance.AddSessionContext(sessionContext);
            }

            // The timeout is twice the orphan timeout plus one; for example, 10 minutes gives 21.
            var timeoutMinutes = ApplicationContext.CymeVikSettings.OrphanedSessionTimeoutMinutes * 2 + 1;
            var sessionStateContainer = new HttpSessionStateContainer(
                                                                            sessionId.ToString(),
                                                                            sessionContext.SessionVariables,
                                                                            sessionContext.StaticObjects,
                                                                            timeoutMinutes,
                                                                            createdNewSessionContextItem,
                                                                            HttpCookieMode.UseCookies, // never get called
                                                                            SessionStateMode.Custom, // never used
                                                                            false); // never used
            SessionStateUtility.AddHttpSessionStateToContext(context, sessionStateContainer);
        }

        private static Business.Sessions.Session CreateSessionForCustomPortalAnonymousDataEntry()
        {
            // for use with STX App

            Portal portal;

            portal = PortalPageRequestContext.Current?.Portal;
            // A null portal makes the comparison null != true, which returns null, the same as a
            // portal that forbids anonymous entry.
            if (portal?.AllowAnonymousDataEntry != true) return null;
            
            var project = ServiceLocator<ICacheServices>.Instance.GetProjectValue(portal.ProjectId);
            var customer = ServiceLocator<ICacheServices>.Instance.GetCustomerValue(project.CustomerId);
            // The session is scoped to the portal's project and that project's customer.
            var session = ServiceLocator<ISessionServices>.Instance.Create(customer.CustomerId, 1, null, DateTime.Now, null, portal.ProjectId, portal.PortalId, new[] {customer}, null);

            // The new id reaches the client only through this cookie, so later requests find it
            // through GetSessionIdFromRequest.
            SecurityUtils.SetAuthCookieOnAspxPageThatWillBeDeleted(session.SessionId);

            return session;
        }

        /// <summary>
        /// A signed-out request (the sign-in page, the error pages and the error handling read Session) keeps its
        /// items under ASP.NET's session cookie, in the application cache, as long as a signed-in session lives.
        /// </summary>
        private static void AddSignedOutSessionToContext(HttpContext context)
        {
            var idManager = CymeVikSessionIdManager.Instance;
            idManager.InitializeRequest(context);
            var id = idManager.GetSessionId(context);
            // Without a session cookie the id is null, and the cache lookup is skipped.
            var items = id == null ? null : HttpRuntime.Cache[SignedOutSessionKey + id] as SessionStateItemCollection;
            var timeoutMinutes = ApplicationContext.CymeVikSettings.OrphanedSessionTimeoutMinutes * 2 + 1;
            // A missing id or an expired cache entry both lead to a new id and an empty
            // collection, so the old cookie value is replaced.
            if (items == null)
            {
                id = idManager.CreateSessionId(context);
                idManager.SaveSessionId(context, id, out _);
                items = new SessionStateItemCollection();
                // The expiration is sliding, so each request that reads the entry restarts its
                // timeout.
                HttpRuntime.Cache.Insert(SignedOutSessionKey + id, items, null, Cache.NoAbsoluteExpiration, TimeSpan.FromMinutes(timeoutMinutes));
            }
            SessionStateUtility.AddHttpSessionStateToContext(context, new HttpSessionStateContainer(id, items, null, timeoutMinutes, false, HttpCookieMode.UseCookies, SessionStateMode.Custom, false));
        }

        private void OnReleaseRequestState(object source, EventArgs args)
        {
            var application = (HttpApplication) source;
            var context = application.Context;

            if (!RequiresSessionState(context)) return;

            var sessionId = GetSessionIdFromRequest(application);

            // Requests given a signed-out or newly created anonymous session usually reach this
            // point without an id in the request, and return here.
            if (sessionId == null) return; // no session ID means no need to do anything

            var sessionState = (HttpSessionStateContainer) SessionStateUtility.GetHttpSessionStateFromContext(context);

            if (sessionState.IsAbandoned)
            {
                // Removing the context makes the next request with this id start with an empty
                // SessionContext and IsNewSession true.
                SessionContextManager.Instance.RemoveSessionContext(sessionId.Value);
            }

            SessionStateUtility.RemoveHttpSessionStateFromContext(context);
        }

        private static int? GetSessionIdFromRequest(HttpApplication application)
        {
            try
            {
                // Allow a query string for STX and Jasper to override the session context
                // we do this instead of the Cookie on IIS since we will much more info in an existing session v a new one
                // The override carries the session's authorization token, as the header and the cookie do, not its bare id
                var sessionIdOverride = application.Request.QueryString["ST_SessionIdOverride"];
                // An override that yields no id falls through to the header and the cookie.
                if (!string.IsNullOrEmpty(sessionIdOverride))
                {
                    var sessionId = WebApiUtils.GetSessionIdFromAuthorizationToken(sessionIdOverride);
                    if (sessionId.HasValue)
                    {
                        return sessionId;
                    }
                }

                var authHeader = application.Request.Headers["X-Authorization"];
                if (authHeader != null)
                {
                    // Once the header is present its result is returned even when it is null, and
                    // the cookie is not consulted.
                    return WebApiUtils.GetSessionIdFromAuthorizationToken(authHeader);
                }

                var authCookie = application.Request.Cookies["X-Authorization"];
                if (authCookie != null)
                {
                    return WebApiUtils.GetSessionIdFromAuthorizationToken(authCookie.Value);
                }
            }
            catch (Exception ex)
            {
                // Any exception while parsing a token is logged and treated as if no id was
                // supplied, which sends OnAcquireRequestState down the anonymous or signed-out
                // path.
                Error.Error(ex, "Exception trying to get SessionId from request");
            }

            return null;
        }

        private static bool RequiresSessionState(HttpContext context)
        {
            return (context.Handler is IRequiresSessionState);
        }
    }
}
