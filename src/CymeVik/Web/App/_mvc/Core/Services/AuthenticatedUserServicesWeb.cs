/*
 * Web implementation of IAuthenticatedUserServices. It reads the signed-in user's customer id,
 * user id and role assignments from CymeVikPrincipal.Current on every access.
 */
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.Services;
using CymeVik.Web.UI.Security;
using System.Collections.Generic;
using System.Linq;

namespace CymeVik.Web.App._mvc.Core.Services
{
	public class AuthenticatedUserServicesWeb : IAuthenticatedUserServices
	{
		//
		// Public methods...
		//
		public int CustomerId
		{
			get { return CymeVikPrincipal.Current.Session.CustomerId; }
		}

		public int UserId
		{
			get { return CymeVikPrincipal.Current.UserId; }
		}

		public IEnumerable<ProjectRoles> ProjectRoles 
		{
			// Drops role assignments without a project and groups the rest into one ProjectRoles
			// per project id. The query is deferred, so it is re-evaluated against the principal
			// each time it is enumerated.
			get { return CymeVikPrincipal.Current.SecurityContext.RoleAssignments.Where(r => r.ProjectId.HasValue).GroupBy(r => r.ProjectId.Value).Select(g => new ProjectRoles(g.Key, g)); }
		}

		public ICollection<int> ProjectIds
		{
			// GroupBy keeps the order in which project ids first appear. For example, assignments
			// for projects 3, 3 and 7 give [3, 7].
			get { return ProjectRoles.Select(p => p.ProjectId).ToList(); }
		}
	}
}
