/*
 * Describes one role assignment, a role with an optional project and site. Its values can be read
 * from outside but are set only by the constructors, either from explicit values or by copying a
 * UserRoleAssignment.
 */
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Security;

namespace CymeVik.Web.Services.Controllers.PortalApi.Models
{
    public class ApiUserRoleAssignmentModel
    {
        public UserRole Role { get; private set; }
        public int? ProjectId { get; private set; }
        public int? SiteId { get; private set; }

        public ApiUserRoleAssignmentModel()
        {
        }

        /// <summary>
        /// Omitted projectId and siteId stay null, so ApiUserRoleAssignmentModel(role) carries the
        /// role alone.
        /// </summary>
        public ApiUserRoleAssignmentModel(UserRole role, int? projectId = null, int? siteId = null)
        {
            Role = role;
            ProjectId = projectId;
            SiteId = siteId;
        }

        public ApiUserRoleAssignmentModel(UserRoleAssignment userRoleAssignment)
        {
            ProjectId = userRoleAssignment.ProjectId;
            Role = userRoleAssignment.Role;
            SiteId = userRoleAssignment.SiteId;
        }
    }
}
