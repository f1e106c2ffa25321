using System;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Common.Core.Security
{
	/// <summary>
	/// A role assignment sent for update (UserRoleDAO.UpdateAuthorizations): with no
	/// LastUpdateDate it is inserted, with one it is updated, or deleted when Delete is set.
	/// </summary>
	public class UserRoleAssignmentForUpdate : UserRoleAssignment
	{
		public bool Delete { get; set; }

		public UserRoleAssignmentForUpdate(UserRole role, int? customerId = null, int? projectId = null, int? siteId = null,
			DateTime? expirationDate = null, DateTime? lastUpdateDate = null, bool delete = false)
			: base(role, customerId, projectId: projectId, siteId: siteId, expirationDate: expirationDate, lastUpdateDate: lastUpdateDate)
		{
			Delete = delete;
		}
	}
}
