/*
 * Carries the session and the role-bearing security context for a request, and checks whether a
 * version name is enabled in the customer, project or user version lists.
 */
using System;
using System.Diagnostics;
using System.Security.Principal;
using System.Text.RegularExpressions;
using System.Threading;
using CymeVik.Business.Security;
using CymeVik.Business.Services;
using CymeVik.Business.Sessions;
using CymeVik.Business.Services.Locator;
using CymeVik.Web.UI.Core;

namespace CymeVik.Web.UI.Security
{
	public class CymeVikPrincipal : IPrincipal
	{
		internal static CymeVikPrincipal TestingPrincipal;

		public CymeVikPrincipal()
		{
		}

		public CymeVikPrincipal(Session session, UserSecurityContext securityContext)
		{
			Initialize(session, securityContext);
		}

		/// <summary>
		/// The security context comes from the login result cached for this session id, portal and
		/// user, together with the session's authorized project id.
		/// </summary>
		public CymeVikPrincipal(Session session, int? portalId)
		{
			var context = new UserSecurityContext(
				CymeVikWebApiCache.Instance.GetLoginResult(session.SessionId, portalId, session.UserId), session.AuthorizedProjectId);

			Initialize(session, context);
		}

		/// <summary>
		/// Returns null when the thread principal is unset or of another type; a
		/// WindowsAdminPrincipal is returned, since it derives from this class.
		/// </summary>
		public static CymeVikPrincipal Current
		{
			get
			{
				var user = Thread.CurrentPrincipal as CymeVikPrincipal;
				if (user != null)
				{
					return (CymeVikPrincipal) Thread.CurrentPrincipal;
				}

				return null;
			}
		}

		public virtual UserSecurityContext SecurityContext { get; private set; }

		public Session Session { get; private set; }

		public int UserId
		{
			[DebuggerStepThrough]
			get { return SecurityContext.UserId; }
		}

		public IIdentity Identity { get; private set; }

		public bool HasAbVersion(int customerId, int? projectId, String versionName)
		{
			// The parameterless constructor leaves SecurityContext null, so this returns false
			// instead of failing.
			if (SecurityContext == null)
			{
				return false;
			}

			var cs = ServiceLocator<ICacheServices>.Instance;
			var c = cs.GetCustomerValue(customerId);
			var p = projectId == null ? null : cs.GetProjectValue(projectId.Value);

			String up = SecurityContext.AbVersion;

			return ((c != null && HasAbVersion(versionName, c.AbVersion)) ||
				(p != null && HasAbVersion(versionName, p.AbVersion)) ||
				HasAbVersion(versionName, up));
		}

		public bool IsInRole(string role)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Matches the version name as a whole word, ignoring case: "beta" is found in "alpha,
		/// Beta" but not in "betas"; a null or empty list gives false.
		/// </summary>
		internal static bool HasAbVersion(string versionName, string abVersionList)
		{
			return !String.IsNullOrEmpty(abVersionList) && Regex.IsMatch(abVersionList, "\\b" + versionName + "\\b", RegexOptions.IgnoreCase);
		}

		private void Initialize(Session session, UserSecurityContext securityContext)
		{
			Session = session;
			Identity = new CymeVikIdentity(securityContext.Username);
			SecurityContext = securityContext;
		}
	}
}
