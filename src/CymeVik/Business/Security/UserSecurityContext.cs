using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Security;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CymeVik.Business.Security
{
	public class UserSecurityContext
	{
        /// <summary>
        /// This should only be used for debugging purpose.
        /// </summary>
        public string AbVersion { get; set; }
		/// <summary>
		/// Whether user is the Windows Admin user.
		/// </summary>
		public bool WindowsAdminUser { get; }
		/// <summary>
		/// Whether user has admin access to all customer. This is a computed value supplied by this object; it is not returned by the data layer.
		/// </summary>
		public bool AllCustomerAccess => HasAccess(false, false, false, UserPermission.UserAdministration);

		/// <summary>
		/// The subject ID of the user's subject. Will be null if the user is not a subject, or is a new subject being created.
		/// </summary>
		public int? SubjectId { get; }
		/// <summary>
		/// Whether user is a subject. When true, SubjectId will have a value.
		/// </summary>
		public bool IsSubject => SubjectId != null;
		/// <summary>
		/// Provides access to the LoginResult object that corresponds to this UserSecurityContext
		/// </summary>
		internal LoginResult LoginResult { get; set; }

        public IEnumerable<int> AssignableCustomerIds
        {
            get
            {
                return QueryRoleAssignments(
                    new[]{ UserPermission.ProjectUserAdministration, UserPermission.SystemSetup },
                    false,false,false).Select(v=>v.CustomerId.GetValueOrDefault());
            }
        }
        public bool IsUserAssignedToAnyWorkspace(int customerId)
        { 
            return LoginResult?.IsUserAssignedToAnyWorkspace(customerId) ?? false;
        }

        /// <summary>
        /// Provides acess to the customer id for the user's primary customer. This is the same customer as defined in the User object.
        /// </summary>
        public int PrimaryCustomerId
        {
            get
            {
                if (LoginResult?.UserLogin == null)
                {
                    throw new Exception("Cannot obtain PrimaryCustomerId because the LoginResult or UserLogin is null");
                }
                return LoginResult.UserLogin.PrimaryCustomerId;
            }
        }
        /// <summary>
        /// Used to access the User whose role assignments are represented in this object.
        /// </summary>
        public int UserId { get; }
		/// <summary>
		/// The account name/user name of the user (or subject).
		/// </summary>
		public string Username { get; }
		/// <summary>
		/// The type for the user.
		/// </summary>
		public UserType UserType { get; }

		/// <summary>
		/// A list of user role assignments for this user.
		/// </summary>
		public IList<UserRoleAssignment> RoleAssignments { get; }
        /// <summary>
        /// Create a context for the Windows Admin user that has 'SystemConfiguration' permission.
        /// </summary>
        public UserSecurityContext(string username)
        {
            // int.MaxValue stands in for a user id on the Windows Admin context; checks that
            // compare user ids against it will match no ordinary user.
            UserId = int.MaxValue;
            UserType = UserType.Normal;
            Username = username;
            RoleAssignments = new List<UserRoleAssignment>()
            {
                new UserRoleAssignment(Common.Core.Enums.UserRole.SystemConfiguration)
            };
            //This is so that admin login can proceeds other permission checks.
            WindowsAdminUser = true;
        }

        public UserSecurityContext(int userId, UserType userType, string username, IList<UserRoleAssignment> assignments, int? authorizedProjectId)
        {
            UserId = userId;
            UserType = userType;
            Username = username;

            // Assignments without a project are kept, so customer-wide and global roles still
            // apply when the session is limited to one project.
            RoleAssignments = authorizedProjectId.HasValue ?
                assignments.Where(r => r.ProjectId == null || r.ProjectId.Value == authorizedProjectId.Value).ToList() :
                assignments;
        }
        /// <summary>
        /// Create a UserSecurityContext from the given login result. This is the primary means of obtaining a UserSecurityContext for a User or Subject.
        /// </summary>
        public UserSecurityContext(LoginResult result, int? authorizedProjectId = null)
		{
			LoginResult = result;

            // An empty version string is stored when there is no UserLogin, so reading AbVersion
            // never needs a null check here.
            AbVersion = result.UserLogin == null ? "" : result.UserLogin.AbVersion;
			SubjectId = result.UsersSubjectId;
			UserId = result.UserId;
			UserType = result.UserType;
			Username = result.Username;

			RoleAssignments = authorizedProjectId.HasValue ?
				result.UserRoles.Where(r => r.ProjectId == null || r.ProjectId.Value == authorizedProjectId.Value).ToList() :
				result.UserRoles;
		}

		/// <summary>
		/// Returns a list of conflict project IDs, optionally filtered by a set of permissions. If permissions are not specified, all projects in which
		/// the user has any roles will be returned (regardless of whether that role allows any actions).
		/// </summary>
		public IList<int> GetProjectIds(int customerId, params UserPermission[] permissions)
		{
			HashSet<int> resultsSet = new HashSet<int>();
			foreach (UserRoleAssignment assignment in RoleAssignments)
			{
				// Comparing a nullable CustomerId with an int is false when the assignment has no
				// customer, so global roles add no projects.
				if (assignment.CustomerId == customerId && assignment.ProjectId.HasValue && !IsExpired(assignment.ExpirationDate))
				{
					if (permissions.Length == 0) resultsSet.Add(assignment.ProjectId.Value);
					else
					{
						foreach (UserPermission permission in permissions)
						{
							// AnyProjectRole matches every project assignment whatever its
							// permissions; the HashSet stops a project being listed twice when
							// several permissions or roles match it.
							if (permission == UserPermission.AnyProjectRole || assignment.Role.Permissions.Contains(permission))
								resultsSet.Add(assignment.ProjectId.Value);
						}
					}
				}
			}
			return resultsSet.ToList();
		}

		/// <summary>
		/// Returns the list of the user's role assignments, optionally filtered by customer, project, site, and/or permissions. Also will
		/// not return any role assignments that have expired at the current date and time.
		/// </summary>
		public IEnumerable<UserRoleAssignment> GetRoleAssignments(int? customerId = null, int? projectId = null, int? siteId = null,
            params UserPermission[] permissions)
		{
			// In this branch siteId is ignored and other permissions are not checked; only
			// customer, project and expiry filter the assignments, and assignments without a
			// project are dropped.
			if (permissions.Any(p => p == UserPermission.AnyProjectRole))
			{
				return RoleAssignments.Where(v =>
				{
					if (customerId.HasValue && v.CustomerId != customerId) return false;
					if (v.ProjectId.HasValue)
					{
						if (projectId.HasValue && v.ProjectId != projectId) return false;
						if (IsExpired(v.ExpirationDate)) return false;
						return true;
					}
					return false;
				});
			}

			return RoleAssignments.Where(v =>
			{
				if (customerId.HasValue && v.CustomerId != customerId) return false;
				if (projectId.HasValue && v.ProjectId != projectId) return false;
				if (siteId.HasValue && v.SiteId != siteId) return false;
				if (IsExpired(v.ExpirationDate)) return false;
				// An empty permission list keeps every assignment that is in scope and not
				// expired; otherwise one shared permission is enough.
				return permissions.Length == 0 || v.Role.Permissions.Intersect(permissions).Any();
			});
		}


		/// <summary>
		/// Take a list of permissions and return which roles allow those permissions.
		/// </summary>
		public static IList<Common.Core.Enums.UserRole> GetRolesFromPermissions(IEnumerable<UserPermission> permissions)
		{
			HashSet<Common.Core.Enums.UserRole> resultsSet = new HashSet<Common.Core.Enums.UserRole>();
			foreach(UserPermission permission in permissions)
			{
				IEnumerable<Common.Core.Enums.UserRole> roles = Common.Core.Enums.UserRole.AllRoles;
				foreach (Common.Core.Enums.UserRole role in roles)
				{
					if (role.Permissions.Contains(permission))
					{
						resultsSet.Add(role);
					}
				}
			}

			return resultsSet.ToList();
		}

		/// <summary>
		/// Given a customer ID, determine whether the user has ever had access to it. This checks whether the user has all-customer administrator
		/// access, whether their primary customer is the given customer, or whether they have any role assignments in that customer.
		/// </summary>
		public bool HasAccessToCustomer(int customerId)
		{
			// PrimaryCustomerId throws when there is no LoginResult or UserLogin, so it is only read
			// when a UserLogin is present; other contexts fall through to the role assignments.
			return AllCustomerAccess || (LoginResult?.UserLogin != null && PrimaryCustomerId == customerId) || RoleAssignments.Any(v => v.CustomerId == customerId && !IsExpired(v.ExpirationDate))
                || IsUserAssignedToAnyWorkspace(customerId);
		}

		/// <summary>
		/// Given one or more permissions, determines whether the user has any roles that include all of those permissions, with contextual permission
		/// contraints specified in the parameters.
		///
		/// If requireX is true, users with "Any" roles in X will not have access (returns false);
		/// If requireX is false, users with "Any" roles in X will have access.
		/// </summary>
		public bool HasAnyAccess(bool requireCustomer, bool requireProject, bool requireSite, int? customerId, int? userId, int? projectId, int? siteId, int? subjectId, params UserPermission[] permissions)
		{
			// Permissions are alternatives: the first one that is granted returns true, and an
			// empty list returns false.
			foreach (UserPermission p in permissions)
			{
				if (p == UserPermission.AuthenticatedUser)
				{
					// AuthenticatedUser holds when any given customer is reachable and any given
					// userId is the current user's own.
					if ((!customerId.HasValue || HasAccessToCustomer(customerId.Value)) && (!userId.HasValue || userId == UserId)) return true;
				}
				else if (p == UserPermission.SystemConfiguration)
				{
					if (WindowsAdminUser) return true;
				}
				else if (HasAccess(requireCustomer, requireProject, requireSite, p, customerId, projectId, siteId, subjectId))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Given one or more permissions, determines whether the user has any roles that include all of those permissions,
		/// across all assignments for that user in the given context.
		/// 
		/// For example, if given GenerateReports and EditReports, and the user is assigned DataEntry and Monitor, this will
		/// return true because the combination of all their role assignments results in those permissions. If the role assignments
		/// were DataEntry and DataEntry, the method would return false.
		/// </summary>
		public bool HasPermissions(int? customerId = null, int? projectId = null, int? siteId = null, params UserPermission[] permissions)
		{
			// True when one assignment in scope grants at least one of the permissions;
			// permissions are not combined across assignments.
			return RoleAssignments.Any(v =>
			{
				if (v.Role.Permissions.Intersect(permissions).Any())
				{
					if (customerId.HasValue && customerId != v.CustomerId) return false;
					if (projectId.HasValue && projectId != v.ProjectId) return false;
					if (siteId.HasValue && siteId != v.SiteId) return false;
					if (IsExpired(v.ExpirationDate)) return false;
					return true;
				}
				return false;
			});
		}

		private bool HasAccess(bool requireCustomer, bool requireProject, bool requireSite, UserPermission permission, int? customerId = null, int? projectId = null, int? siteId = null, int? subjectId = null)
		{
			return QueryRoleAssignments(permission, requireCustomer, requireProject, requireSite, customerId, projectId, siteId, subjectId).Any();
		}

		private IEnumerable<UserRoleAssignment> QueryRoleAssignments(IEnumerable<UserPermission> permissions, bool requireCustomer=false, bool requireProject=false, bool requireSite=false, int? customerId=null, int? projectId=null, int? siteId=null, int? subjectId=null)
		{
			HashSet<UserRoleAssignment> resultsSet = new HashSet<UserRoleAssignment>();
			foreach (UserPermission permission in permissions)
			{
                foreach (UserRoleAssignment ra in QueryRoleAssignments(permission, requireCustomer, requireProject, requireSite, customerId, projectId, siteId, subjectId))
                {
                    resultsSet.Add(ra);
                }
			}
			return resultsSet;
		}

        internal IEnumerable<UserRoleAssignment> QueryRoleAssignments(UserPermission permission, bool requireCustomer = false, bool requireProject = false, bool requireSite = false, int? customerId = null, int? projectId = null, int? siteId = null, int? subjectId = null)
		{

			if (permission == UserPermission.AnyCustomerRole)
			{
				return RoleAssignments.Where(v =>
				{
					// When requireCustomer is false the assignment must still have some customer;
					// when it is true the customer must equal customerId, and a null customerId
					// then matches only assignments with no customer.
					if (!requireCustomer && v.CustomerId == null) return false;
					if (requireCustomer && !v.CustomerId.Equals(customerId)) return false;
					return !IsExpired(v.ExpirationDate);
				});
			}
			if (permission == UserPermission.AnyProjectRole)
			{
				return RoleAssignments.Where(v =>
				{
					if (!requireCustomer && v.CustomerId == null) return false;
					if (requireCustomer && !v.CustomerId.Equals(customerId)) return false;
					if (!requireProject && v.ProjectId == null) return false;
					if (requireProject && !v.ProjectId.Equals(projectId)) return false;
					return !IsExpired(v.ExpirationDate);
				});
			}
			if (permission == UserPermission.AnyProjectSiteRole)
			{
				return RoleAssignments.Where(v =>
				{
					if (!requireCustomer && v.CustomerId == null) return false;
					if (requireCustomer && !v.CustomerId.Equals(customerId)) return false;
					if (!requireProject && v.ProjectId == null) return false;
					if (requireProject && !v.ProjectId.Equals(projectId)) return false;
					if (!requireSite && v.SiteId == null) return false;
					if (requireSite && !v.SiteId.Equals(siteId)) return false;
					return !IsExpired(v.ExpirationDate);
				});
			}

			return RoleAssignments.Where(v =>
			{
				if (v.Role.Permissions.Contains(permission))
				{
					// For ordinary permissions a null scope on the assignment counts as covering
					// every value, so a customer-wide role passes a project or site check.
					if (requireCustomer && v.CustomerId != null && !v.CustomerId.Equals(customerId)) return false;
					if (requireProject && v.ProjectId != null && !v.ProjectId.Equals(projectId)) return false;
					if (requireSite && v.SiteId != null && !v.SiteId.Equals(siteId)) return false;
					// A subject filter applies only to assignments tied to a subject.
					if (subjectId.HasValue && v.SubjectId != null && !v.SubjectId.Equals(subjectId)) return false;
					return !IsExpired(v.ExpirationDate);
				}
				return false;
			});
		}


        private bool IsExpired(DateTime? expirationDate)
        {
            if (expirationDate.HasValue)
            {
                // Expiry is measured against the session start when there is a LoginResult, so a
                // grant that runs out mid-session stays valid until the next login. A null date
                // never expires.
                return expirationDate < ( LoginResult?.SessionStartTime  ?? DateTime.Now);
            }
            return false;
        }
    }
}
