using System;
using System.Collections.Generic;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.Security
{
	/// <summary>
	/// Value object: two assignments are equal when the role and all four scope ids match.
	/// </summary>
	public class UserRoleAssignment : IEquatable<UserRoleAssignment>
	{
		/// <summary>
		/// CustomerId stays settable. Changing it alters equality and hash, so don't change it
		/// while the object is held in a set or used as a dictionary key.
		/// </summary>
		public int? CustomerId { get; set; }
		public int? ProjectId { get; private set; }
		public UserRole Role { get; private set; }
		public int? SiteId { get; private set; }
		public int? SubjectId { get; private set; }

		public UserRoleAssignment(UserRole role, int? customerId = null, int? projectId = null, int? siteId = null, int? subjectId = null)
		{
			Role = role;
			CustomerId = customerId;
			ProjectId = projectId;
			SiteId = siteId;
			SubjectId = subjectId;
		}

		/// <summary>
		/// Global roles get no scope and system roles get the customer. Project roles get the
		/// customer, the project and an optional site. All three source collections must be
		/// non-null, and duplicates are kept.
		/// </summary>
		public static List<UserRoleAssignment> FromLoginResult(LoginResult result)
		{
			var roleAssignments = new List<UserRoleAssignment>();

			foreach (var globalRoleId in result.GlobalRoleIds)
				roleAssignments.Add(new UserRoleAssignment((UserRole)globalRoleId));

			foreach (var systemRoleId in result.SystemRoleIds)
				roleAssignments.Add(new UserRoleAssignment((UserRole)systemRoleId, result.CustomerId));

			foreach (var projectAndRoles in result.ProjectRoles.Values)
			{
				// A user with a subject id gets one Subject_Self assignment per project.
				if (result.UsersSubjectId != null)
				{
					roleAssignments.Add(
						new UserRoleAssignment(UserRole.Subject_Self, result.CustomerId, projectAndRoles.ProjectId, subjectId: result.UsersSubjectId)
					);
				}

				var roles = projectAndRoles.UserRoleProjectSiteDataSet.UserRoleProjectSite;

				foreach (var role in roles)
				{
					var projectId = projectAndRoles.ProjectId;
					var siteId = role.IsSiteIdNull() ? (int?)null : role.SiteId;

					// Role ids are cast straight to UserRole, so they must equal its values. A
					// null site gives a project-wide assignment.
					roleAssignments.Add(new UserRoleAssignment((UserRole)role.RoleId, result.CustomerId, projectId, siteId));
				}
			}

			return roleAssignments;
		}

		public override bool Equals(object obj)
		{
			return Equals((UserRoleAssignment) obj);
		}

		public bool Equals(UserRoleAssignment other)
		{
			return CustomerId == other.CustomerId && ProjectId == other.ProjectId && Role == other.Role && SiteId == other.SiteId && SubjectId == other.SubjectId;
		}

		public override int GetHashCode()
		{
			int hash = 17;
			hash = 37 * hash + CustomerId ?? 0;
			hash = 37 * hash + ProjectId ?? 0;
			hash = 37 * hash + (int)Role;
			hash = 37 * hash + SiteId ?? 0;
			hash = 37 * hash + SubjectId ?? 0;
			return hash;
		}

		public override string ToString()
		{
			// Missing ids print as empty, e.g. a project-wide role gives "...:c-3:p-7:s:sub-".
			return string.Format("{0}:c-{1}:p-{2}:s{3}:sub-{4}", Role, CustomerId, ProjectId, SiteId, SubjectId);
		}
	}
}
