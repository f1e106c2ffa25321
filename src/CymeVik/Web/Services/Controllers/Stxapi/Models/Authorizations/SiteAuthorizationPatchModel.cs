using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Security;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models.Authorizations
{
	/// <summary>
	/// A project role to give a user, at one site when SiteId is given.
	/// </summary>
	public class SiteAuthorizationPatchModel : RoleAuthorizationPatchModel
	{
		public int? SiteId { get; set; }

		public UserRoleAssignment ToBusinessObject(int customerId, int projectId)
		{
			return new UserRoleAssignment(UserRole.GetSystemRole(Role), customerId, projectId: projectId, siteId: SiteId,
				expirationDate: ExpirationDate);
		}
	}
}
