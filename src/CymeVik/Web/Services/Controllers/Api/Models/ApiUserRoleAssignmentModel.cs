/*
 * Describes one role a user holds, optionally tied to a project and a site. The private setters
 * mean values come only through a constructor.
 */
using CymeVik.Business.Security;
using CymeVik.Common.Core.Enums;
using UserRole = CymeVik.Common.Core.Enums.UserRole;
using CymeVik.Common.Core.Security;

namespace CymeVik.Web.Services.Controllers.Api.Models
{
  public class ApiUserRoleAssignmentModel
  {
    public UserRole Role { get; private set; }
    public int? ProjectId { get; private set; }
    public int? SiteId { get; private set; }

    public ApiUserRoleAssignmentModel() {}

    /// <summary>
    /// The project and site default to null, so a role can be built with neither or with only a
    /// project.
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
