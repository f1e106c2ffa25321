/*
 * Describes one role granted to a user, scoped by an optional customer, project, site and subject,
 * with display names and dates carried along. Only the role and the four scope ids count for
 * equality, and GetHashCode mixes exactly those same fields, so the two stay consistent. Names,
 * site code and dates are ignored, so two assignments that differ only in those are treated as the
 * same.
 */
using System;
using System.Collections.Generic;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Common.Core.Security
{
	public class UserRoleAssignment : IEquatable<UserRoleAssignment>
	{
		public int? CustomerId { get; set; }
		public string CustomerName { get; private set; }
		public int? ProjectId { get; private set; }
		public string ProjectName { get; private set; }
		public UserRole Role { get; private set; }
		public int? SiteId { get; private set; }
		public string SiteCode { get; private set; }
		public string SiteName { get; private set; }
		public int? SubjectId { get; private set; }
		public DateTime? ExpirationDate { get; private set; }
		public DateTime? LastUpdateDate { get; private set; }

		public UserRoleAssignment(UserRole role, int? customerId = null, string customerName = null, int? projectId = null, string projectName = null,
			int? siteId = null, string siteCode = null, string siteName = null, int? subjectId = null, DateTime? expirationDate = null, DateTime? lastUpdateDate = null)
		{
			Role = role;
			CustomerId = customerId;
			CustomerName = customerName;
			ProjectId = projectId;
			ProjectName = projectName;
			SiteId = siteId;
			SiteCode = siteCode;
			SiteName = siteName;
			SubjectId = subjectId;
			ExpirationDate = expirationDate;
			LastUpdateDate = lastUpdateDate;
		}

		/// <summary>
		/// The login has read the user's role assignments already (LoginResult.UserRoles, from
		/// UserRoleDAO.GetUserRoles); this returns a copy of them.
		/// </summary>
		public static List<UserRoleAssignment> FromLoginResult(CymeVik.Business.Security.LoginResult result)
		{
			return new List<UserRoleAssignment>(result.UserRoles);
		}

		public override bool Equals(object obj)
		{
			// Casts and forwards to the typed overload.
			return Equals((UserRoleAssignment) obj);
		}

		public bool Equals(UserRoleAssignment other)
		{
			// Null ids equal only null ids, so a null project and project 0 are different
			// assignments.
			return CustomerId == other.CustomerId && ProjectId == other.ProjectId && Role == other.Role && SiteId == other.SiteId && SubjectId == other.SubjectId;
		}

		public override int GetHashCode()
		{
			// A null id adds 0, so it hashes like 0 while Equals still tells them apart. With
			// customer 2, role id 3 and the rest null: 17 gives 631, then 23347, 863842, 31962154
			// and 1182599698. Larger values wrap in the default unchecked context.
			int hash = 17;
			hash = 37 * hash + (CustomerId ?? 0);
			hash = 37 * hash + (ProjectId ?? 0);
			hash = 37 * hash + Role.RoleId;
			hash = 37 * hash + (SiteId ?? 0);
			hash = 37 * hash + (SubjectId ?? 0);
			return hash;
		}

		public override string ToString()
		{
			// Null ids print as empty, and the site segment has no hyphen, so customer 2 with the
			// rest null gives the role text followed by :c-2:p-:s:sub-.
			return string.Format("{0}:c-{1}:p-{2}:s{3}:sub-{4}", Role, CustomerId, ProjectId, SiteId, SubjectId);
		}
	}
}
