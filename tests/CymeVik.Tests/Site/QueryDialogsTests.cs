/*
 * Tests how the query dialog builds a new query and how UIServices renews a session.
 * SignedInRequest builds a real HttpContext with an in-process session state. It sets
 * HttpContext.Current and a principal carrying session 9 for user 4, and both tests rely on those
 * ids. The renewal test swaps the static ServiceFactory.Instance for an empty factory holding a
 * recording ISessionServices, and restores the previous instance in finally.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Web;
using System.Web.SessionState;
using CymeVik.Business.Customers;
using CymeVik.Business.QueryNS;
using CymeVik.Business.Security;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.Sessions;
using CymeVik.Business.SubjectsNS;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Security;
using CymeVik.Data.Core;
using CymeVik.Tests.WebUI;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Security;
using Xunit;

namespace CymeVik.Tests.Site
{
    public class QueryDialogsTests
    {
        // A signed-in user (id 4, session 9) on a request with the given query string; the data-entry page that
        // opens the dialogs has cached its project and subject in the session's DataCache.
        private static void SignedInRequest(string query)
        {
            WebHost.Request();
            // The query string passed in is what the dialog later reads request values from.
            var context = new HttpContext(new HttpRequest("", "http://127.0.0.1/", query), new HttpResponse(new StringWriter()));
            // Attaches session state so code that reaches the session through the context has one
            // to use.
            SessionStateUtility.AddHttpSessionStateToContext(context, new HttpSessionStateContainer("session1", new SessionStateItemCollection(),
                new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
            HttpContext.Current = context;
            // Session id 9 and user id 4 reappear as the expected renewal record and the query's
            // issuer.
            var session = new Session(9, 4, 1, null, System.DateTime.Now, 20, System.DateTime.Now, System.DateTime.Now, "127.0.0.1", null);
            Thread.CurrentPrincipal = new CymeVikPrincipal(session, new UserSecurityContext(4, UserType.Normal, "jdoe", new List<UserRoleAssignment>(), null));
        }

        [Fact]
        public void UpdateQueryDialogStartsAnOpenedQueryOnTheRequestedVariableOfTheCachedSubject()
        {
            SignedInRequest("VariableId=7");
            var cache = ContextManager.Current.SessionManager.DataCache;
            // Project 5 and subject 30 are what the data-entry page would have cached; the dialog
            // is expected to take both from here.
            cache.Parameters["projectId"] = 5;
            cache.AddCachedObject(SubjectsDataLoaders.SubjectWithProjectData, new Subject(1, 4) { SubjectId = 30 });

            var dialog = new Queries_UpdateQueryDialog();
            // What ASP.NET does when the dialog's request starts: the page gets the request's context.
            typeof(System.Web.UI.Page).GetField("_context", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(dialog, HttpContext.Current);
            typeof(System.Web.UI.Page).GetField("_request", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(dialog, HttpContext.Current.Request);

            var query = (Query)typeof(Queries_UpdateQueryDialog).GetMethod("GetEntity", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(dialog, null);

            // No encounter id is in the query string, so EncounterId stays null; VariableId 7
            // comes from the request.
            Assert.Equal(new object[] { 4, 5, 30, null, 7, QueryStatus.Opened },
                new object[] { query.IssuerUserId, query.ProjectId, query.SubjectId, query.EncounterId, query.VariableId, query.Status });
            // The new query is also cached under the key "Query", as the very same instance that
            // was returned.
            Assert.Same(query, cache.GetCachedObject<Query>("Query"));
        }

        private class SessionServicesFactory : ServiceFactory
        {
            /// <summary>
            /// Registers nothing, so only instances added for testing can be resolved.
            /// </summary>
            protected override void Initialize()
            {
            }
        }

        // Records the expiration update the service asks for; nothing else is called.
        private class RecordingSessionServices : ISessionServices
        {
            internal string Updated;

            /// <summary>
            /// Records the call as "sessionId:seconds", for example "9:600".
            /// </summary>
            public void UpdateExpiration(int sessionId, int remainingSeconds, SqlContext context = null) => Updated = sessionId + ":" + remainingSeconds;
            /// <summary>
            /// Every other member throws, so any unexpected call fails the test.
            /// </summary>
            public Session Create(int customerId, int userId, int? subjectId, System.DateTime sessionStartTime, string ipAddress, int? authorizedProjectId, int? portalId,
                IEnumerable<CustomerValue> customers, SqlContext context = null) => throw new System.NotSupportedException();
            public void Delete(int sessionId, SqlContext context = null) => throw new System.NotSupportedException();
            public void DeleteAllSessions(bool ignoreStandardPortalSessions, SqlContext context) => throw new System.NotSupportedException();
            public Session Get(int sessionId, SqlContext context = null) => throw new System.NotSupportedException();
            public List<Session> GetList() => throw new System.NotSupportedException();
            public void UpdateNew(Session session, SqlContext sqlContext = null) => throw new System.NotSupportedException();
        }

        [Fact]
        public void UIServicesRenewSessionMovesTheSignedInSessionsExpirationByTheGivenSeconds()
        {
            SignedInRequest("");
            var sessions = new RecordingSessionServices();
            var previous = ServiceFactory.Instance;
            ServiceFactory.Instance = new SessionServicesFactory();
            ServiceFactory.Instance.AddInstanceForTesting<ISessionServices>(sessions);
            try
            {
                // RenewSession is expected to return null when renewal succeeds here.
                Assert.Null(new UIServices().RenewSession(600));
            }
            finally
            {
                ServiceFactory.Instance = previous;
            }

            // Checked after the factory is restored: the id comes from the principal's session,
            // and the seconds are the ones passed in.
            Assert.Equal("9:600", sessions.Updated);
        }
    }
}
