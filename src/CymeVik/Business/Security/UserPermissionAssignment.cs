/*
 * Ties one UserPermission2 grant to an optional customer, project and site scope and an optional
 * expiry. HasPermission decides whether that grant satisfies a required Permission for a given
 * entity key.
 */
namespace CymeVik.Business.Security
{
	using System;
	using Common.Core.Enums;
	using Common.Core.Security;

	public class UserPermissionAssignment
	{
		public UserPermission2 Permission { get; set; }

		public int? CustomerId { get; set; }

		public int? ProjectId { get; set; }

		public int? SiteId { get; set; }

		public DateTime? ExpirationDate { get; set; }

		public override string ToString()
		{
			return $"CustomerId: {this.CustomerId}, ProjectId: {this.ProjectId}, SiteId: {this.SiteId}. Permission: {this.Permission}";
		}

		/// <summary>
		/// Every check must pass: same entity, not expired, and at least one operation both
		/// required and granted. Each scope id must also be null on either side or equal, so a null
		/// CustomerId matches any customer. EntitySecurityUtils makes the final check.
		/// </summary>
		public bool HasPermission(Permission requiredPermission, SignificantEntityKey entityKey, int? callingSubjectId, int callingUserId, DateTime sessionStartTime)
		{
			var hasPermissionBooleanString = (requiredPermission.Read && Permission.Read
			    || requiredPermission.Delete && Permission.Delete
			    || requiredPermission.Execute && Permission.Execute
			    || requiredPermission.Create && Permission.Create
			    || requiredPermission.Update && Permission.Update);

			var assignmentCustomerIdLogicalOpEvals = (CustomerId == null || entityKey.CustomerId == null || entityKey.CustomerId == CustomerId);
			var assignmentProjectIdLogicalOpEvals = (ProjectId == null || entityKey.ProjectId == null || entityKey.ProjectId == ProjectId);
			var assignmentSiteIdLogicalOpEvals = (SiteId == null || entityKey.SiteId == null || entityKey.SiteId == SiteId);

			return requiredPermission.Entity == Permission.Entity && IsAssignmentExpired(ExpirationDate, sessionStartTime) == false &&  hasPermissionBooleanString && assignmentCustomerIdLogicalOpEvals && assignmentProjectIdLogicalOpEvals && assignmentSiteIdLogicalOpEvals
			     && EntitySecurityUtils.HasMatchingMyPermission(requiredPermission.Entity, entityKey, callingSubjectId, callingUserId);
		}

		/// <summary>
		/// A null expiry never expires, and an expiry equal to the session start still counts as
		/// valid.
		/// </summary>
		private static bool IsAssignmentExpired(DateTime? expirationDate, DateTime sessionStartTime)
		{
			return expirationDate != null && expirationDate < sessionStartTime;
		}
	}
}
