/*
 * Holds one user's identity and role assignments and answers permission and scope questions
 * against them. A context is built in one of three ways: as a fixed administrator context for a
 * username, from explicit values, or from a LoginResult, which also supplies the primary customer,
 * workspace membership and session start time. Most checks filter RoleAssignments so that a match
 * needs a role granting the permission, scope ids that are null or equal to the requested ones,
 * and an unexpired assignment. Expiry is measured against the session start when a login is
 * present and against the current time otherwise.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Data.Linq;
using CymeVik.Business.Customers;
using CymeVik.Business.Projects.Queries;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.Sites.Queries;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Core.Security;
using CymeVik.Common.Core.Utils;
using CymeVik.Business.Security.Queries;
using CymeVik.Business.Services;

namespace CymeVik.Business.Security
{
    public class UserSecurityContext
    {
        public string AbVersion { get; set; }

        public IEnumerable<Customer> AssignableCustomers
        {
            get
            {
                // A user with ViewAllCustomers gets every customer, requested by passing null to
                // GetCustomers.
                if(AllCustomerAccess)
                {
                    return ServiceLocator<ICustomerServices>.Instance.GetCustomers(null);
                }

                // Assignments granting ModifyCustomer or ModifyUser are gathered with no scope
                // filtering. An assignment without a customer contributes id 0, so such an
                // assignment makes results non-empty and sends 0 to GetCustomers.
                var results =
                    QueryRoleAssignments(new[] { UserPermission.ModifyCustomer, UserPermission.ModifyUser }).
                        Select(v => v.CustomerId??0);

                // An empty id list returns an empty array without calling the customer service.
                if(!results.Any())
                    return new Customer[] {};

                return ServiceLocator<ICustomerServices>.Instance.GetCustomers(results);

            }
        }

        public bool IsUserAssignedToAnyWorkspace(int customerId)
        {
            // Without a LoginResult the answer is false rather than an exception.
            return LoginResult != null && LoginResult.IsUserAssignedToAnyWorkspace(customerId);
        }

        public int? SubjectId { get; }

        internal LoginResult LoginResult { get; set; }


        public int PrimaryCustomerId
        {
            get
            {
                // Contexts built without a LoginResult, or with one lacking a UserLogin, throw
                // here.
                if (LoginResult?.UserLogin == null)
                    throw new Exception("Cannot obtain PrimaryCustomerId because the LoginResult or UserLogin is null");
                
                return LoginResult.UserLogin.PrimaryCustomerId;
            }
        }   

        public int UserId { get; }

        public string Username { get; }

        public bool WindowsAdminUser { get; }

        public UserType UserType { get; }

        public IList<UserRoleAssignment> RoleAssignments { get; }

        private bool AllCustomerAccess
        {
            get { return HasAccess(UserPermission.ViewAllCustomers); }
        }

        public UserSecurityContext()
        {
        }

        public UserSecurityContext(string username)
        {
            // The administrator context gets UserId int.MaxValue, a single SystemConfiguration
            // role with no scope ids and WindowsAdminUser set, which makes HasAnyAccess accept the
            // Admin permission.
            UserId = int.MaxValue;
            UserType = UserType.CentralDesktop;
            Username = username;
            RoleAssignments = new List<UserRoleAssignment>
            {
                new UserRoleAssignment(UserRole.SystemConfiguration)
            };
            WindowsAdminUser = true;
        }

        public UserSecurityContext(int userId, UserType userType, string username, IList<UserRoleAssignment> assignments)
        {
            UserId = userId;
            UserType = userType;
            Username = username;
            RoleAssignments = assignments;
        }

        public UserSecurityContext(LoginResult result)
        {
            LoginResult = result;

            // A LoginResult without a UserLogin gives an empty AbVersion.
            AbVersion = result.UserLogin == null ? "" : result.UserLogin.AbVersion;
            SubjectId = result.UsersSubjectId;
            UserId = result.UserId;
            UserType = result.UserType;
            Username = result.Username;
            RoleAssignments = result.UserRoles;
        }

        public IEnumerable<UserRoleAssignment> GetRoleAssignments(bool requireProject, bool requireSite, UserPermission permission, int? customerId = null, int? projectId = null, int? siteId = null, int? subjectId = null)
        {
            // For Any, the role's permissions, site and subject are ignored, and customer and
            // project must equal the arguments exactly; null matches only null. Expired
            // assignments are excluded.
            if (permission == UserPermission.Any)
            {
                return RoleAssignments.Where(v => v.CustomerId == customerId && v.ProjectId == projectId && !IsExpired(v.ExpirationDate));
            }

            // An assignment's customer must be null or equal customerId even though no
            // requireCustomer flag exists. An assignment with ProjectId 7 is excluded for
            // projectId 9 when requireProject is true and included when it is false.
            return RoleAssignments.Where(v =>
                v.Role.Permissions.Contains(permission)
                && (v.CustomerId == null || (v.CustomerId == customerId))
                && (!requireProject || (v.ProjectId == null || (v.ProjectId == projectId)))
                && (!requireSite || (v.SiteId == null || (v.SiteId == siteId)))
                && (v.SubjectId == null || (v.SubjectId == subjectId))
                && !IsExpired(v.ExpirationDate));
        }

        /// <summary>
        /// The HashSet keeps a role once even when it grants several of the permissions, and the
        /// order of the returned list is not defined.
        /// </summary>
        public IList<UserRole> GetRolesFromPermissions(IEnumerable<UserPermission> permissions)
        {
            var results = new HashSet<UserRole>();

            foreach (var permission in permissions)
            {
                foreach (var role in UserRole.AllRoles)
                {
                    if (role.Permissions.Contains(permission))
                    {
                        results.Add(role);
                    }

                }
            }

            return results.ToList();
        }


        /// <summary>
        /// This overload requires customer, project and site to match, and passes all three ids to
        /// the general overload.
        /// </summary>
        public bool HasAnyAccess(int customerId, int? userId, int projectId, int siteId, int? subjectId,
           params UserPermission[] permissions)
        {
            return HasAnyAccess(true, true, true, customerId, userId, projectId, siteId, subjectId, permissions);
        }

        public virtual bool HasAnyAccess(bool requireCustomer, bool requireProject, bool requireSite, int? customerId, int? userId, int? projectId, int? siteId, int? subjectId,
            params UserPermission[] permissions)
        {
            // The first permission that grants access returns true, and an empty permissions array
            // returns false.
            foreach (UserPermission userPermission in permissions)
            {
                if (userPermission == UserPermission.ModifyOwnUser)
                {
                    // The cast runs only when customerId has a value. ModifyOwnUser passes when
                    // the customer is accessible or unspecified and userId is this user's id or
                    // unspecified.
                    bool validCustomer = customerId == null || HasAccessToCustomer((int) customerId);
                    bool validUserId = userId == null || UserId == userId;

                    if (validCustomer && validUserId)
                    {
                        return true;
                    }
                }
                else if (userPermission == UserPermission.Admin)
                {
                    // Admin is granted only by the WindowsAdminUser flag, never through role
                    // assignments.
                    if (WindowsAdminUser)
                        return true;
                }
                else
                {
                    if (HasAccess(requireCustomer, requireProject, requireSite, userPermission, customerId, projectId, siteId, subjectId))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        public void VerifyPermissions(string controller, string action, int? userId, int? customerId, int? projectId = null, int? siteId = null, params UserPermission[] permissions)
        {
            // A scope is checked only when its id was supplied. Because subjectId is passed as
            // null, only assignments without a subject can satisfy this check.
            if (!HasAnyAccess(customerId != null, projectId != null, siteId != null, customerId, userId, projectId, siteId, null, permissions))
            {
                throw new NotAuthorizedException(controller, action, permissions);
            }
        }


        /// <summary>
        /// Checks if user has the specified permission
        ///  Note: ignores roles for specific customer, project or sites
        /// </summary>
        /// <param name="permission"></param>
        /// <returns></returns>
        public bool HasPermission(UserPermission permission)
        {
            // Expired assignments are still excluded.
            return RoleAssignments.Any(v => v.Role.Permissions.Contains(permission) && !IsExpired(v.ExpirationDate));
        }


        public bool HasRoleAssignment(UserPermission permission, int customerId, int? projectId = null, int? siteId = null)
        {
            // Unlike the other checks, a null scope on the assignment is no wildcard here. For
            // customerId 3 and projectId 5, an assignment with CustomerId 3 and ProjectId null
            // does not match, while passing projectId null accepts any project on customer 3.
            return RoleAssignments.Any(v =>
                 v.Role.Permissions.Contains(permission) &&
                 customerId == v.CustomerId &&
                 (projectId == null || projectId == v.ProjectId) &&
                 (siteId == null || siteId == v.SiteId) &&
                 !IsExpired(v.ExpirationDate)
             );
        }


        /// <summary>
        /// This overload takes the flags first and is the one HasAnyAccess calls. The
        /// permission-first overload below, with defaults, serves AllCustomerAccess.
        /// </summary>
        bool HasAccess(bool requireCustomer, bool requireProject, bool requireSite, UserPermission permission, int? customerId = null, int? projectId = null, int? siteId = null, int? subjectId = null)
        {
            return QueryRoleAssignments(permission, requireCustomer, requireProject, requireSite, customerId, projectId, siteId, subjectId) .Any();
        }

        /// <summary>
        /// Any unexpired assignment on the customer counts, whatever permissions its role grants.
        /// </summary>
        public bool HasAccessToCustomer(int customerId)
        {
            // PrimaryCustomerId throws when there is no login, so it is only read when a
            // UserLogin is present; login-less contexts fall through to the role assignments.
            return AllCustomerAccess || (LoginResult?.UserLogin != null && PrimaryCustomerId == customerId) ||
                   RoleAssignments.Any(v => v.CustomerId == customerId && !IsExpired(v.ExpirationDate)) ||
                   IsUserAssignedToAnyWorkspace(customerId);
        }

        /// <summary>
        /// Called with only a permission, no scope is required, so any unexpired assignment whose
        /// role grants it matches.
        /// </summary>
        bool HasAccess(UserPermission permission, bool requireCustomer = false, bool requireProject = false, bool requireSite = false, int? customerId = null, int? projectId = null, int? siteId = null, int? subjectId = null)
        {
            return QueryRoleAssignments(permission, requireCustomer, requireProject, requireSite, customerId, projectId, siteId, subjectId).Any();
        }



        /// <summary>
        /// Results are the union over all permissions, and the returned set enumerates in no
        /// defined order.
        /// </summary>
        internal IEnumerable<UserRoleAssignment> QueryRoleAssignments(IEnumerable<UserPermission> permissions, bool requireCustomer = false, bool requireProject = false, bool requireSite = false, int? customerId = null, int? projectId = null, int? siteId = null, int? subjectId = null)
        {
            // users can have dupes in different queries, using hashset to avoid dupes
            HashSet<UserRoleAssignment> results = new HashSet<UserRoleAssignment>();
            foreach (var permission in permissions)
            {
                foreach (UserRoleAssignment userRoleAssignment in QueryRoleAssignments(permission, requireCustomer, requireProject, requireSite, customerId, projectId, siteId, subjectId))
                {
                    results.Add(userRoleAssignment);
                }
                
            }
            return results;
        }
        internal IEnumerable<UserRoleAssignment> QueryRoleAssignments(UserPermission permission, bool requireCustomer = false, bool requireProject = false, bool requireSite = false, int? customerId = null, int? projectId = null, int? siteId = null, int? subjectId = null)
        {
            // For Any, a scope that is not required still demands a non-null id on the assignment,
            // and a required scope demands exact equality. Site, subject and the role's
            // permissions are ignored.
            if (permission == UserPermission.Any)
            {
                return RoleAssignments.Where(v =>
                    ((!requireCustomer && v.CustomerId != null) || (requireCustomer && v.CustomerId == customerId))
                    && ((!requireProject && v.ProjectId != null) || (requireProject && v.ProjectId == projectId))
                    && !IsExpired(v.ExpirationDate));
            }

            // Here an unrequired scope matches anything, and a required one treats a null
            // assignment id as a wildcard. The subject is always checked, so a null subjectId
            // matches only assignments without a subject.
            return RoleAssignments.Where(v =>
                v.Role.Permissions.Contains(permission)
                && (!requireCustomer || (v.CustomerId == null || (v.CustomerId == customerId)))
                && (!requireProject || (v.ProjectId == null || (v.ProjectId == projectId)))
                && (!requireSite || (v.SiteId == null || (v.SiteId == siteId)))
                && (v.SubjectId == null || (v.SubjectId == subjectId))
                && !IsExpired(v.ExpirationDate));
        }

        /// <summary>
        /// Distinct ids come from every unexpired assignment that has a project, whatever its role.
        /// </summary>
        public IList<int> GetProjectIds()
        {
            var results = new HashSet<int>();
            foreach (var roleAssignment in RoleAssignments)
            {
                if (roleAssignment.ProjectId.HasValue && !IsExpired(roleAssignment.ExpirationDate))
                {
                    results.Add(roleAssignment.ProjectId.Value);
                }
            }

            return results.ToList();
        }

        /// <summary>
        /// Only assignments on this customer that carry a project and whose role grants at least
        /// one listed permission contribute. An empty permissions array yields an empty list.
        /// </summary>
        public IList<int> GetProjectIds(int customerId, params UserPermission[] permissions)
        {
            var results = new HashSet<int>();
            foreach (var roleAssignment in RoleAssignments)
            {
                if (roleAssignment.CustomerId == customerId && !IsExpired(roleAssignment.ExpirationDate))
                {
                    foreach (var userPermission in permissions)
                    {
                        if (roleAssignment.ProjectId != null && roleAssignment.Role.Permissions.Contains(userPermission))
                        {
                            results.Add(roleAssignment.ProjectId.Value);
                        }
                    }
                }
            }

            return results.ToList();
        }


        private bool IsExpired(DateTime? expirationDate)
        {
            // A null date never expires, and expiry needs a date strictly earlier than the
            // reference time. With a session start of 10:00, an assignment expiring at 10:00 still
            // counts and one expiring at 9:59 does not. The session start stays fixed, so an
            // assignment expiring mid-session keeps counting until the next login.
            return expirationDate != null && expirationDate < (LoginResult?.SessionStartTime ?? DateTime.Now);
        }
    }
}
