/*
 * Builds the caller's context in one pass from a session, its user, the user's role assignments
 * and the project summaries. Each assignment becomes a SiteAuthorizationGetModel and each summary
 * a ProjectSubjectSummaryModel. Customer, subject, portal and authorized project come from the
 * session, while the user's name and type come from the user.
 */
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.Security;
using CymeVik.Business.Sessions;
using CymeVik.Business.Subjects;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Security;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models.Authorizations
{
	/// <summary>
	/// Who the caller is: the session's user and customer, the roles held, and (for a subject)
	/// the projects the subject is enrolled in.
	/// </summary>
	public class SecurityContextModel
	{
		public int SessionId { get; set; }
		public int UserId { get; set; }
		public string Username { get; set; }
		public string FirstName { get; set; }
		public string LastName { get; set; }
		public UserType UserType { get; set; }
		public int CustomerId { get; set; }
		public int? SubjectId { get; set; }
		public int? PortalId { get; set; }
		public int? AuthorizedProjectId { get; set; }
		public IEnumerable<SiteAuthorizationGetModel> Authorizations { get; set; }
		public IEnumerable<ProjectSubjectSummaryModel> Projects { get; set; }

		public SecurityContextModel()
		{
		}

		public SecurityContextModel(Session session, User user, IEnumerable<UserRoleAssignment> roleAssignments, IEnumerable<ProjectSubjectSummary> projects)
		{
			SessionId = session.SessionId;
			UserId = user.UserId;
			Username = user.Username;
			FirstName = user.FirstName;
			LastName = user.LastName;
			UserType = user.UserType;
			CustomerId = session.CustomerId;
			SubjectId = session.SubjectId;
			PortalId = session.PortalId;
			AuthorizedProjectId = session.AuthorizedProjectId;
			// A null input becomes an empty sequence rather than an error. ToList builds the
			// models once, so the property holds a fixed list rather than a query. For example,
			// null roleAssignments leaves Authorizations as an empty list, never null.
			Authorizations = (roleAssignments ?? Enumerable.Empty<UserRoleAssignment>()).Select(a => new SiteAuthorizationGetModel(a)).ToList();
			Projects = (projects ?? Enumerable.Empty<ProjectSubjectSummary>()).Select(p => new ProjectSubjectSummaryModel(p)).ToList();
		}
	}
}
