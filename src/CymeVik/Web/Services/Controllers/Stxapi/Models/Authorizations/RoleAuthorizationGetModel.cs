/*
 * Flattens a UserRoleAssignment into plain values for the API, giving the role as its numeric id
 * and name rather than as a role object.
 */
using System;
using CymeVik.Common.Core.Security;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models.Authorizations
{
	/// <summary>
	/// A role a user holds, at system, customer or project level.
	/// </summary>
	public class RoleAuthorizationGetModel
	{
		public int Role { get; set; }

		public string RoleName { get; set; }

		public int? CustomerId { get; set; }

		public string CustomerName { get; set; }

		public int? ProjectId { get; set; }

		public string ProjectName { get; set; }

		public DateTime? ExpirationDate { get; set; }

		public DateTime? LastUpdateDate { get; set; }

		public RoleAuthorizationGetModel()
		{
		}

		/// <summary>
		/// Reads assignment.Role twice, so both the assignment and its Role must be non-null. The
		/// remaining values are copied as given, nulls included.
		/// </summary>
		public RoleAuthorizationGetModel(UserRoleAssignment assignment)
		{
			Role = assignment.Role.RoleId;
			RoleName = assignment.Role.Name;
			CustomerId = assignment.CustomerId;
			CustomerName = assignment.CustomerName;
			ProjectId = assignment.ProjectId;
			ProjectName = assignment.ProjectName;
			ExpirationDate = assignment.ExpirationDate;
			LastUpdateDate = assignment.LastUpdateDate;
		}
	}
}
