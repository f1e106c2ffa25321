using System;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Security;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models.Authorizations
{
	/// <summary>
	/// A role to give a user (by role id), with an optional expiry.
	/// </summary>
	public class RoleAuthorizationPatchModel
	{
		public int Role { get; set; }

		public DateTime? ExpirationDate { get; set; }

		/// <summary>
		/// A system-level assignment: no customer.
		/// </summary>
		public UserRoleAssignment ToBusinessObject()
		{
			return new UserRoleAssignment(UserRole.GetSystemRole(Role), expirationDate: ExpirationDate);
		}

		public UserRoleAssignment ToBusinessObject(int customerId)
		{
			return new UserRoleAssignment(UserRole.GetSystemRole(Role), customerId, expirationDate: ExpirationDate);
		}
	}
}
