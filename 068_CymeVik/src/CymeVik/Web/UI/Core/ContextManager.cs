#region

using System;
using System.Collections;
using System.Web;
using CymeVik.Business.ProjectsNS;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Collections;
using CymeVik.Common.Core.Utils;
using CymeVik.Core.Caches;
using CymeVik.Web.UI.Controls.Input.DataBound;
using CymeVik.Core.Value;

#endregion

namespace CymeVik.Web.UI.Core {
	/// <summary>
	/// Provides convenient access to context specific value (e.g. Subject id.)
	/// </summary>
	public class ContextManager {
		#region Constants

		public const String SessionManagerKey = "SessionManager";

		#endregion

		#region Singleton

		/// <summary>
		/// Gets the current context manager instance.
		/// </summary>
		/// <value>The current context manager instance.</value>
		public static ContextManager Current {
			get {
				// One instance per HTTP request, cached in HttpContext.Items; it needs a current
				// HttpContext and is not shared across requests.
				ContextManager contextManager = (ContextManager)HttpContext.Current.Items["ContextManager"];

				if (contextManager == null) {
					contextManager = new ContextManager();
					HttpContext.Current.Items["ContextManager"] = contextManager;
				}

				return contextManager;
			}
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Returns a project value object that represents the current project if one has been selected
		/// </summary>
		public ProjectValue2 CurrentProject {
			get {
          		int? projectId = CurrentProjectId;
                // Returns null when no project is selected; otherwise the cached project value is
                // used.
                return projectId == null ? null : ProjectCache.GetValue(projectId.Value);
            }
		}

        /// <summary>
        /// The current users selected projects roles that exist at this moment.
        /// </summary>
		public ProjectValue CurrentUsersProjectRoles
        {
            get
            {
                // Returns null both when no project is selected and when the user's authorization
                // context has no entry for that project.
                int? projectId = CurrentProjectId;

                if (projectId == null)
                {
                    return null;
                }

                ProjectValue project;
                if (!SessionManager.AuthorizationContext.Projects.TryGetValue(projectId.Value, out project))
                {
                    return null;
                }

                return project;
            }
        }

		/// <summary>
		/// Returns the current project id base on the current user's selection
		/// </summary>
		public int? CurrentProjectId
		{
			get
            {
            	// if this is being called for a project selector, then get the projectId from it,
            	// Otherwise, just look in the parameters
            	IHttpHandler httpHandler = HttpContext.Current.CurrentHandler;

            	// A page acting as a project selector takes precedence over the ProjectId in the
            	// query parameters.
            	return (httpHandler is IProjectSelector)
            		? ((IProjectSelector) httpHandler).ProjectDropControl.ProjectId
            		: Current.RequestParameters.Get<int?>("ProjectId");
            }
		}

		/// <summary>
		/// Returns a collection of query string parameters for the current request.
		/// </summary>
		public ParameterCollection RequestParameters {
			get {
				// Parsed once per request and then reused from HttpContext.Items.
				ParameterCollection parameterCollection = (ParameterCollection)HttpContext.Current.Items["RequestParameters"];

				if (parameterCollection == null) {
					parameterCollection = ParameterCollection.CreateFromCurrentRequest();
					HttpContext.Current.Items["RequestParameters"] = parameterCollection;
				}

				return parameterCollection;
			}
		}

		public bool PerformSubjectSearch {
			get {
				// A missing session value counts as false; a stored value that is not a bool would
				// throw on the cast.
				object value = HttpContext.Current.Session["PerformSubjectSearch"];
				return value != null && (bool) value;
			}
			set {
				HttpContext.Current.Session["PerformSubjectSearch"] = value;
			}
		}

		/// <summary>
		/// Returns the current session manager which stores all of the user centric session level information
		/// </summary>
		public SessionManager SessionManager {
			get {
				// Cached per request under SessionManagerKey, not in the session itself.
				SessionManager sessionManager = (SessionManager)HttpContext.Current.Items[SessionManagerKey];

				if (sessionManager == null) {
					sessionManager = new SessionManager();
					HttpContext.Current.Items[SessionManagerKey] = sessionManager;
				}

				return sessionManager;
			}
		}

		public IDictionary GetGlobalParameters() {
			// Keys are case insensitive. callerUserId deliberately repeats userId; projectId and
			// projectRoles may be null.
			IDictionary paramDict = CollectionUtils.CreateCaseInsensitiveHashtable();
			paramDict.Add("userId", SessionManager.AuthorizationContext.UserId);
			paramDict.Add("callerUserId", SessionManager.AuthorizationContext.UserId);
			paramDict.Add("customerId", SessionManager.AuthorizationContext.CustomerId);
			paramDict.Add("projectId", CurrentProjectId);
			paramDict.Add("projectRoles", CurrentUsersProjectRoles);
			return paramDict;
		}
		#endregion
	}
}
