/*
 * Holds the identity and role assignments of a signed-in user and answers scoped permission
 * questions against them. A context is built from a LoginResult, from explicit values, or, given
 * only a username, as a Windows administrator with a single WindowsAdmin assignment. HasAccess and
 * GetRoleAssignments share one filter. An assignment applies when its role matches and each of its
 * customer, project, site and subject scopes is unset or equal to the requested value; flags can
 * skip the project and site tests. InsecureUrls is a separate single-instance list of
 * case-insensitive URL patterns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Web.Http;
using CymeVik.Business.Security;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Xml;

namespace CymeVik.Web.UI.Security
{
    public class UserSecurityContext
    {
        public string AbVersion { get; set; }
        public int CustomerId { get; private set; }
        public bool IsUserAssignedToAnyWorkspace { get; internal set; }
        public int? SubjectId { get; private set; }
        public int UserId { get; private set; }
        public string Username { get; set; }
        public bool WindowsAdminUser { get; private set; }
        public UserType UserType { get; private set; }
        /// <summary>
        /// Left null by the parameterless constructor, so the access methods that read it throw
        /// until a constructor that sets it is used.
        /// </summary>
        public List<UserRoleAssignment> RoleAssignments { get; private set; }

        public UserSecurityContext()
        {
        }

        /// <summary>
        /// Sets fixed values CustomerId -1 and UserId Int32.MaxValue, and sets WindowsAdminUser,
        /// which HasAnyAccess checks for the WindowsAdmin role.
        /// </summary>
        public UserSecurityContext( string username ) 
        {
            CustomerId = -1;
            UserId = Int32.MaxValue;
            UserType = UserType.ReadWrite;
            Username = username;
            RoleAssignments = new List<UserRoleAssignment>
            {
                new UserRoleAssignment( UserRole.WindowsAdmin )
            };
            WindowsAdminUser = true;
        }

        public UserSecurityContext(int customerId, int userId, UserType userType, string username, List<UserRoleAssignment> assignments)
        {
            CustomerId = customerId;
            UserId = userId;
            UserType = userType;
            Username = username;
            RoleAssignments = assignments;
        }

        public UserSecurityContext(LoginResult result)
        {
            // UserLogin may be null; AbVersion then becomes the empty string.
            AbVersion = result.UserLogin == null ? "" : result.UserLogin.AbVersion;
            CustomerId = result.CustomerId;
            SubjectId = result.UsersSubjectId;
            UserId = result.UserId;
            UserType = result.UserType;
            Username = result.Username;
            IsUserAssignedToAnyWorkspace = result.IsUserAssignedToAnyWorkspace;
            RoleAssignments = UserRoleAssignment.FromLoginResult(result);
        }

        /// <summary>
        /// Requires both the project and site scopes to match; a refusal surfaces as an HTTP 401
        /// response through Web API's HttpResponseException.
        /// </summary>
        public void AssertAccess(UserRole role, int? customerId = null, int? projectId = null, int? siteId = null, int? subjectId = null)
        {
            if (!HasAccess(true, true, role, customerId, projectId, siteId, subjectId))
            {
                throw new HttpResponseException(HttpStatusCode.Unauthorized);
            }
        }

        public IEnumerable<UserRoleAssignment> GetRoleAssignments(bool requireProject, bool requireSite, UserRole role, int? customerId = null, int? projectId = null, int? siteId = null, int? subjectId = null)
        {
            // check for super user login - Project Manager 
            if (role == UserRole.ProjectManager && customerId.HasValue && projectId.HasValue &&
                RoleAssignments.Any(v => v.CustomerId == customerId && v.ProjectId == projectId))
            {
                return new List<UserRoleAssignment>();
            }

            // An unset scope field on an assignment accepts any requested value. For example, an
            // assignment with CustomerId 5 and no ProjectId matches customerId 5 for any
            // projectId, but not customerId 6 or null.
            return RoleAssignments.Where(v => v.Role == role && 
                (!v.CustomerId.HasValue || v.CustomerId == customerId) && 
                (!requireProject || !v.ProjectId.HasValue || v.ProjectId == projectId) && 
                (!requireSite || !v.SiteId.HasValue || v.SiteId == siteId) && 
                (!v.SubjectId.HasValue || v.SubjectId == subjectId));
        }

        public bool HasAnyAccess(int? customerId, int? userId, int? projectId, int? siteId, int? subjectId, params UserRole[] roles)
        {
            return HasAnyAccess(true, true, customerId, userId, projectId, siteId, subjectId, roles);
        }

        /// <summary>
        /// Returns true on the first role that grants access; an empty roles array gives false.
        /// SelfUser and WindowsAdmin are decided from this context's own fields rather than from
        /// RoleAssignments.
        /// </summary>
        public virtual bool HasAnyAccess(bool requireProject, bool requireSite, int? customerId, int? userId, int? projectId, int? siteId, int? subjectId, params UserRole[] roles)
        {
            foreach (UserRole role in roles)
            {
                if (role == UserRole.SelfUser)
                {
                    // A null id acts as a wildcard here; for example, userId null with customerId
                    // equal to CustomerId passes.
                    if ((!customerId.HasValue || customerId.Value == CustomerId) && (!userId.HasValue || userId.Value == UserId))
                    {
                        return true;
                    }
                }
                else if (role == UserRole.WindowsAdmin)
                {
                    if (WindowsAdminUser)
                    {
                        return true;
                    }
                }
                else if (HasAccess(requireProject, requireSite, role, customerId, projectId, siteId, subjectId))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The ProjectManager shortcut accepts an assignment with matching customer and project
        /// whatever its site or subject, while the general filter below also weighs those scopes.
        /// </summary>
        private bool HasAccess(bool requireProject, bool requireSite, UserRole role, int? customerId = null, int? projectId = null, int? siteId = null, int? subjectId = null)
        {
            // check for super user login - Project Manager 
            if (role == UserRole.ProjectManager && customerId.HasValue && projectId.HasValue && RoleAssignments.Any(v => v.Role == role && v.CustomerId == customerId && v.ProjectId == projectId))
            {
                return true;
            }

            return RoleAssignments.Any(v => v.Role == role && 
                (!v.CustomerId.HasValue || v.CustomerId == customerId) && 
                (!requireProject || !v.ProjectId.HasValue || v.ProjectId == projectId) && 
                (!requireSite || !v.SiteId.HasValue || v.SiteId == siteId) && 
                (!v.SubjectId.HasValue || v.SubjectId == subjectId));
        }

        /// <summary>
        /// An id is added once per matching assignment, so a project held through two listed roles
        /// appears twice; order follows RoleAssignments.
        /// </summary>
        public List<int> GetProjectIds(IEnumerable<UserRole> roles)
        {
            var projectIds = new List<int>();
            foreach (var assignment in RoleAssignments)
            {
                if (assignment.ProjectId.HasValue && roles.Contains(assignment.Role))
                {
                    projectIds.Add(assignment.ProjectId.Value);
                }
            }
            return projectIds;
        }
    }

    /// <summary>
    /// Instance returns the one object created by the static field initializer; the public
    /// constructor can still create separate instances with the same list.
    /// </summary>
    public class InsecureUrls {
        public static InsecureUrls Instance {
            get {
                return _instance;
            }
        }

        private readonly IList<string> _inSecureUrls = new List<string>();

        public InsecureUrls() {
            // Add strips a leading '~'; these two patterns have none, so they are stored exactly
            // like the direct additions below.
            Add( @"^[^?]*/Account/Login[.]aspx(?:\?.*)?$" );
            // No end anchor, so any URL whose part before a '?' contains '/Errors' matches,
            // whatever follows.
            Add( @"^[^?]*/Errors" );
            // '[^?]*' keeps the match inside the path before any query, and '(?:\?.*)?$' allows an
            // optional query, so '/site/app.js?v=2' matches but '/page?file=x.js' does not.
            _inSecureUrls.Add(@"^[^?]*[.]css(?:\?.*)?$");
            _inSecureUrls.Add(@"^[^?]*[.]js(?:\?.*)?$");
            _inSecureUrls.Add(@"^[^?]*/Login[.]aspx(?:\?.*)?$");
            _inSecureUrls.Add(@"^[^?]*WebResource[.]axd(?:\?.*)?$");
        }

        /// <summary>
        /// Returns true on the first matching pattern; matching ignores case, and an unmatched url
        /// gives false.
        /// </summary>
        public bool IsInsecureUrl( string url ) {
            foreach( string expr in _inSecureUrls ) {
                if( System.Text.RegularExpressions.Regex.IsMatch( url, expr, System.Text.RegularExpressions.RegexOptions.IgnoreCase ) ) {
                    return true;
                }
            }
            return false;
        }

        private void Add( string urlRegex ) {
            if( urlRegex.StartsWith( "~" ) ) {
                urlRegex = urlRegex.Substring( 1 );
            }
            _inSecureUrls.Add( urlRegex );
        }

        private static readonly InsecureUrls _instance = new InsecureUrls();
    }
}
