/*
 * Holds the ids and role assignments of an authenticated API session. The parameterless
 * constructor leaves every property at its default, while the other copies ids from the session
 * and login result and wraps each role assignment in a model.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.Portals;
using CymeVik.Business.Projects;
using CymeVik.Business.Security;
using CymeVik.Business.Sessions;
using CymeVik.Common.Core;
using CymeVik.Data.Core;
using CymeVik.Web.Services.Models;
using CymeVik.Business.Services;
using CymeVik.Common.Core.Security;

namespace CymeVik.Web.Services.Controllers.Api.Models
{
	public class ApiAuthorizationContextModel
	{
		public int CustomerId
		{
			get; set;
		}

		public int? PortalId
		{
			get; set;
		}

		public int? ProjectId
		{
			get; set;
		}

		public IList<UserRoleAssignmentModel> Roles
		{
			get; set;
		}

		public int? SubjectId
		{
			get; set;
		}

		public int SessionId
		{
			get; set;
		}

		public int UserId
		{
			get; set;
		}

		/// <summary>
		/// Roles stays null here, unlike the other constructor, which always sets a list.
		/// </summary>
		public ApiAuthorizationContextModel()
		{
			
		}

		public ApiAuthorizationContextModel(LoginResult result, Session session, List<UserRoleAssignment> userRoleAssignments)
		{
			SessionId = session.SessionId;
			CustomerId = session.CustomerId;
			PortalId = session.PortalId;
			ProjectId = session.AuthorizedProjectId;
			UserId = session.UserId;
			// SubjectId comes from the login result, not the session.
			SubjectId = result.UsersSubjectId;
			// ToList builds a new list, so an empty input gives an empty list rather than null.
			Roles = userRoleAssignments.Select(v => new UserRoleAssignmentModel(v)).ToList();
		}
	}
}
