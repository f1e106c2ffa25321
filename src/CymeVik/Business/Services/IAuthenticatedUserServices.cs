/*
 * Declares the current user's customer, user id, project roles and project ids.
 */
using System.Collections.Generic;
using CymeVik.Business.ProjectsNS;

namespace CymeVik.Business.Services {
	public interface IAuthenticatedUserServices {
		int CustomerId { get; }
		int UserId { get; }
		IEnumerable<ProjectRoles> ProjectRoles { get; }
		ICollection<int> ProjectIds { get; }
	}
}
