/*
 * Declares role checks for one role or any of several, optionally scoped by project and site, and
 * a listing of project roles for a role.
 */
using System.Collections.Generic;
using CymeVik.Business.ProjectsNS;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.Services {
	public interface IUserRoleServices {
		IList<ProjectRoles> GetProjectListByRole(UserRole role);
		bool HasAnyRole(int? projectId, int? siteId, params UserRole[] roles);
		bool HasRole(UserRole role, int? projectId = null, int? siteId = null);
	}
}
