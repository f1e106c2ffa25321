/*
 * Gives per-request access to the current project, the user's roles in it, the parsed request
 * parameters, a session manager and a set of global variables. Objects are cached in
 * HttpContext.Items, so each is built at most once per request. Current returns the request's
 * ContextManager. The project members derive from CurrentProjectId, which prefers a project
 * selector on the page handler over the ProjectId request parameter. Only PerformSubjectSearch is
 * kept in session state and so outlasts the request.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Security;
using CymeVik.Common.Core.Utils;
using CymeVik.Business.Config;
using CymeVik.Core.Caches;
using CymeVik.Core.Value;
using CymeVik.Web.UI.Controls.Input.DataBound;
using CymeVik.Web.UI.Security;

namespace CymeVik.Web.UI.Core
{
    public class ContextManager
    {
        /// <summary>
        /// The httpcontext unique identifier of the session manager
        /// </summary>
        public const string SessionManagerKey = "SessionManager";

        /// <summary>
        /// Created on first use and stored under "ContextManager" in HttpContext.Items, so all
        /// callers in one request share one instance. Needs a current request.
        /// </summary>
        public static ContextManager Current
        {
            get
            {
                var contextManager = (ContextManager)HttpContext.Current.Items["ContextManager"];
                if (contextManager == null)
                {
                    contextManager = new ContextManager();
                    HttpContext.Current.Items["ContextManager"] = contextManager;
                }

                return contextManager;
            }
        }

        public ProjectValue CurrentProject
        {
            get
            {
                var currentProjectId = CurrentProjectId;
                // Null when no project is selected; otherwise the project comes from
                // ProjectValueCache.
                return currentProjectId == null ? null : ProjectValueCache.GetValue(currentProjectId.Value);
            }
        }

        public IList<UserRoleAssignment> CurrentUsersProjectRoles
        {
            get
            {
                var currentProjectId = CurrentProjectId;
                // Returns null, not an empty list, when no project is selected. Callers such as
                // GetGlobalParameters pass that null on.
                if (currentProjectId == null)
                {
                    return null;
                }
                var principal = CymeVikPrincipal.Current;
                var customerId = principal.Session.CustomerId;
                return principal.SecurityContext.GetRoleAssignments(customerId, currentProjectId.Value).ToList();
            }
        }

        public int? CurrentProjectId
        {
            get
            {
                var currentObject = HttpContext.Current.CurrentHandler;
                // A handler implementing IProjectSelector wins, even when its drop control holds
                // no project and a ProjectId parameter is present.
                if (currentObject is IProjectSelector)
                {
                    return ((IProjectSelector)currentObject).ProjectDropControl.ProjectId;
                }

                return Current.RequestParameters.Get<int?>("ProjectId");
            }
        }

        public ParameterCollection RequestParameters
        {
            get
            {
                var parameters = (ParameterCollection)HttpContext.Current.Items["RequestParameters"];
                if (parameters == null)
                {
                    // Parsed once per request and passed the EncryptParameters setting. Later
                    // reads in the same request reuse this collection.
                    parameters = ParameterCollection.CreateFromCurrentRequest(ApplicationContext.CymeVikSettings.EncryptParameters);
                    HttpContext.Current.Items["RequestParameters"] = parameters;
                }

                return parameters;
            }
        }

        public bool PerformSubjectSearch
        {
            get
            {
                object value = HttpContext.Current.Session["PerformSubjectSearch"];
                // A missing session entry reads as false.
                return value != null && (bool)value;
            }

            set => HttpContext.Current.Session["PerformSubjectSearch"] = value;
        }

        public SessionManager SessionManager
        {
            get
            {
                // Cached per request under SessionManagerKey, so the key constant and this
                // property must stay in step.
                var sessionManager = (SessionManager)HttpContext.Current.Items[SessionManagerKey];
                if (sessionManager == null)
                {
                    sessionManager = new SessionManager();
                    HttpContext.Current.Items[SessionManagerKey] = sessionManager;
                }

                return sessionManager;
            }
        }

        /// <summary>
        /// Gets global variables that are available by all tools.
        /// </summary>
        public IDictionary GetGlobalParameters()
        {
            // Keys are case-insensitive, so a tool may look up "ProjectId" or "projectid".
            IDictionary hashtable = CollectionUtils.CreateCaseInsensitiveHashtable();

            CymeVikPrincipal principal = CymeVikPrincipal.Current;

            hashtable.Add("userId", principal.UserId);
            // callerUserId is given the same value as userId.
            hashtable.Add("callerUserId", principal.UserId);
            hashtable.Add("customerId", principal.Session.CustomerId);
            // projectId and projectRoles are added even when null, so the keys are present whether
            // or not a project is selected.
            hashtable.Add("projectId", CurrentProjectId);

            hashtable.Add("projectRoles", CurrentUsersProjectRoles);

            return hashtable;
        }
    }
}
