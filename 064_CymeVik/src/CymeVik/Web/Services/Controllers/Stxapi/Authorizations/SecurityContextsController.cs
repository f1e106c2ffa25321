/*
 * Returns the calling user's session, user record, role assignments and visible projects as one
 * model. Get reads the current principal and opens one SqlContext. It passes that context to both
 * the user lookup and GetProjects, so both queries share it until the using block disposes it.
 * GetProjects yields nothing for a session without a subject, and narrows the subject's projects
 * to the authorized project when the session names one.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Web.Http;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.Sessions;
using CymeVik.Business.Subjects;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Core;
using CymeVik.Web.Services.Controllers.Stxapi.Models.Authorizations;
using CymeVik.Web.Services.Core;
using CymeVik.Web.UI.Security;

namespace CymeVik.Web.Services.Controllers.Stxapi.Authorizations
{
	public class SecurityContextsController : ApiController
	{
		[System.Web.Http.Route("security-contexts/my-context")]
		[CymeVikAuthorize(UserPermission.ReadSecurityContext)]
		public SecurityContextModel Get()
		{
			CymeVikPrincipal principal = CymeVikPrincipal.Current;

			using (var context = new SqlContext())
			{
				var user = ServiceLocator<IUserServices>.Instance.Get(principal.Session.UserId, false, context);
				var projects = GetProjects(principal.Session, context);

				return new SecurityContextModel(principal.Session, user, principal.SecurityContext.RoleAssignments, projects);
			}
		}

		internal static IEnumerable<ProjectSubjectSummary> GetProjects(Session session, SqlContext context)
		{
			if (session.SubjectId == null)
			{
				// A session with no subject (for example a user-only login) gets an empty list
				// rather than a null.
				return Enumerable.Empty<ProjectSubjectSummary>();
			}

			var projects = ServiceLocator<IProjectSubjectServices>.Instance.GetSubjectsProjects(session.SubjectId.Value, true, context);
			if (session.AuthorizedProjectId != null)
			{
				projects = projects.Where(p => p.ProjectId == session.AuthorizedProjectId.Value);
			}

			return projects;
		}
	}
}
