using System.Collections.Generic;
using CymeVik.Common.Core.Security;

namespace CymeVik.Business.ProjectsNS
{
	/// <summary>
	/// The role assignments a user holds in one project, as the subject import reads them.
	/// </summary>
	public sealed class ProjectRoles : List<UserRoleAssignment>
	{
		public int ProjectId { get; }

		public ProjectRoles(int projectId, IEnumerable<UserRoleAssignment> roles) : base(roles)
		{
			ProjectId = projectId;
		}

		/// <summary>
		/// The name of the site from the first assignment at that site; an unknown site gives an
		/// empty string.
		/// </summary>
		public string GetSiteNameFromId(int siteId)
		{
			UserRoleAssignment assignment = Find(role => role.SiteId == siteId);
			return assignment != null ? assignment.SiteName : string.Empty;
		}
	}
}
