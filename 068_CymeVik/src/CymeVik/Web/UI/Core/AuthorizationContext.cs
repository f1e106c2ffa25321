/*
 * Wraps a user's LoginResult and answers authorization questions at four role levels: global and
 * system roles are plain id lists on the login result, and project and site roles come from a
 * dictionary of ProjectRoles keyed by project id. Project roles are checked through
 * HasProjectRole, and site roles are checked by scanning each project's UserRoleProjectSite rows.
 * Project and customer details come from the value caches. The two Reset methods reload roles from
 * the database into the same LoginResult, so every later check sees the new data. A context built
 * by CreateWindowsAdminContext has no login result, and of its members only LoginResult, Username,
 * UserId, IsUserAssignedToAnyWorkspace and IsWindowsAdminContext read without dereferencing it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.Security;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.Sessions;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.License;
using CymeVik.Common.Core.Utils;
using CymeVik.Core.Caches;
using CymeVik.Core.Value;
using CymeVik.Data.Xsd;

namespace CymeVik.Web.UI.Core
{

    public class AuthorizationContext : IAuthorizationContext
    {
        public const string AuthorizationContextKey = "AuthorizationContext";

        private readonly LoginResult _loginResult;

        /// <summary>
        /// True when the user holds DatasetManagement anywhere; GetRoleNames uses it to add the
        /// "Workspace" name.
        /// </summary>
        private bool HasWorkspaceRole
        {
            get
            {
                return HasRoleForAnyProject(SystemRole.DatasetManagement);
            }
        }

        public bool IsUserAssignedToAnyWorkspace
        {
            get
            {
                return (_loginResult != null && _loginResult.IsUserAssignedToAnyWorkspace);
            }
        }

        public LoginResult LoginResult
        {
            get
            {
                return _loginResult;
            }
        }

        /// <summary>
        /// Keyed by project id; the Reset method below replaces this dictionary on the shared
        /// LoginResult.
        /// </summary>
        public IDictionary<int, ProjectRoles> ProjectRolesDictionary
        {
            get
            {
                return _loginResult.ProjectRoles;
            }
        }

        public AuthorizationContext(LoginResult loginResult)
        {
            _loginResult = loginResult;
        }
        
        /// <summary>
        /// Used only by CreateWindowsAdminContext, which leaves the login result null.
        /// </summary>
        private AuthorizationContext()
        {
        }

        public int CustomerId
        {
            get
            {
                return _loginResult.CustomerId;
            }
        }

        public bool IsWindowsAdminContext { get; private set; }

        public string Username
        {
            get
            {
                // An empty string stands in for the name when there is no login result.
                return (_loginResult == null) ? "" : _loginResult.Username;
            }
            set
            {
                // Writes into the shared LoginResult, so any other holder of that object sees the
                // new name.
                _loginResult.Username = value;
            }
        }

        public string UserEmail
        {
            get
            {
                return _loginResult.UserEmailAddress;
            }
        }

        public int UserId
        {
            get
            {
                // int.MinValue marks the absence of a login result.
                return (_loginResult == null) ? int.MinValue : _loginResult.UserId;
            }
        }

        public int? UsersSubjectId
        {
            get
            {
                return (_loginResult.UsersSubjectId);
            }
        }

        /// <summary>
        /// With a project license, this is true only while the current count is below a set limit:
        /// with a limit of 100, 99 subjects gives true and 100 gives false. A license with no limit
        /// gives false, since the HasValue check fails.
        /// </summary>
        public bool CanIncludeMoreSubjectsInProject(int projectId)
        {
            ProjectValue project = ProjectValueCache.GetValue(projectId);
            CymeVikLicense projLicense = project.CymeVikLicense;
            if (projLicense != null)
            {
                int numberOfSubjects = ProjectManager.GetNumberOfSubjects(projectId, false);
                return numberOfSubjects < projLicense.NumberOfSubjects.GetValueOrDefault() && projLicense.NumberOfSubjects.HasValue;
            }
            else
            {
                // there is no project level license, look at the customer level licese
                CustomerValue customerLevelInfo = CustomerCache.GetValue(this.CustomerId);
                // Without a project license, the answer depends only on whether the customer has a
                // license at all, with no subject count.
                return (customerLevelInfo.CustomerLicense != null);
            }
        }

        public static AuthorizationContext CreateWindowsAdminContext()
        {
            AuthorizationContext returnContext = new AuthorizationContext();
            returnContext.IsWindowsAdminContext = true;
            return returnContext;
        }

        /// <summary>
        /// Filters this context's own project dictionary; SiteSubjectManagement also counts as
        /// SubjectManagement through HasProjectRole.
        /// </summary>
        public IList<ProjectRoles> GetProjectListByRole(SystemRole role)
        {
            IList<ProjectRoles> filteredProjectList = new List<ProjectRoles>();

            foreach (ProjectRoles existingProject in ProjectRolesDictionary.Values)
            {
                if (HasProjectRole(role, existingProject))
                {
                    filteredProjectList.Add(existingProject);
                }
            }
            return filteredProjectList;
        }

        public ProjectRoles GetProjectRoles(int projectId)
        {
            ProjectRoles projectRoles;
            // When the project is absent, TryGetValue leaves projectRoles null, and callers such
            // as HasProjectRole treat null as no role.
            ProjectRolesDictionary.TryGetValue(projectId, out projectRoles);

            return projectRoles;
        }

        public IEnumerable<ProjectValue> GetProjectValuesByRole(params SystemRole[] roles)
        {
            IEnumerable<ProjectValue> returnValues =
                ServiceLocator<ICacheServices>.Instance.GetProjectValues(ProjectRolesDictionary.Keys);

            IEnumerable<ProjectRoles> projectList = new List<ProjectRoles>();

            // Each role's projects come from IUserRoleServices, and Union merges them so that a
            // project listed for two roles appears once; with no roles the result is empty.
            foreach (SystemRole role in roles)
            {
                IList<ProjectRoles> filteredProjectList = ServiceLocator<IUserRoleServices>.Instance.GetProjectListByRole(role.UserRole);
                projectList = projectList.Union(filteredProjectList);
            }

            // The merged ids are turned into cached project values and sorted by name,
            // case-insensitively under the current culture.
            returnValues = ProjectValueCache.GetValueList(projectList.Select(p => p.ProjectId).ToList());
            returnValues = returnValues.OrderBy(p => p.ProjectName, StringComparer.CurrentCultureIgnoreCase).ToList();
            return returnValues;

        }

        public IList<string> GetRoleNames()
        {
            // The HashSet keeps each role name once, so a role held globally and in several
            // projects is listed once; the order of the returned list is not guaranteed.
            var roles = new HashSet<string>();

            if (HasWorkspaceRole)
            {
                roles.Add("Workspace");
            }

            foreach (int role in LoginResult.GlobalRoleIds)
            {
                // Each numeric id is mapped through SystemRole so that every level reports the
                // same UserRole enum names.
                var systemRole = CymeVik.Common.Core.Enums.SystemRole.GetSystemRole((UserRole)role);
                var roleName = systemRole.UserRole.ToString();
                roles.Add(roleName);
            }
            foreach (int role in LoginResult.SystemRoleIds)
            {
                var systemRole = CymeVik.Common.Core.Enums.SystemRole.GetSystemRole((UserRole)role);
                var roleName = systemRole.UserRole.ToString();
                roles.Add(roleName);
            }
            foreach (ProjectRoles project in LoginResult.ProjectRoles.Values)
            {
                foreach (UserRoleProjectSiteDataSet.UserRoleProjectSiteRow roleRow in project.UserRoleProjectSiteDataSet.UserRoleProjectSite)
                {
                    var systemRole = CymeVik.Common.Core.Enums.SystemRole.GetSystemRole((UserRole)roleRow.RoleId);
                    var roleName = systemRole.UserRole.ToString();
                    roles.Add(roleName);
                }
            }

            return roles.ToList();
        }


        /// <summary>
        /// A null projectId searches every project. Sites are matched when their row's role is any
        /// of userRoles, and the result maps site id to site name.
        /// </summary>
        public IDictionary<int, string> GetSitesForRole(int? projectId, params UserRole[] userRoles)
        {
            IDictionary<int, string> returnSites = new Dictionary<int, string>();
            foreach (ProjectRoles projectRole in ProjectRolesDictionary.Values)
            {
                if (projectId.HasValue && projectId.Value != projectRole.ProjectId)
                {
                    // if project id was given - is it the one we are currently looking at
                    continue;
                }
                foreach (UserRoleProjectSiteDataSet.UserRoleProjectSiteRow roleRow in projectRole.UserRoleProjectSiteDataSet.UserRoleProjectSite)
                {
                    if (userRoles.Contains((UserRole)roleRow.RoleId))
                    {
                        // A site matched in several rows or projects is written again, so the last
                        // site name seen is kept.
                        returnSites[roleRow.SiteId] = roleRow.SiteName;
                    }
                }
            }
            return returnSites;
        }

        /// <summary>
        /// A Site role always gives false through this overload, and so does a Project role when
        /// projectId is null; the overload that takes siteId handles site roles.
        /// </summary>
        public bool HasRole(SystemRole role, int? projectId)
        {
            // first see if it is there for 'global'
            if (role.RoleType == RoleType.Global)
            {
                return _loginResult.GlobalRoleIds.Contains(role.RoleId);
            }
            if (role.RoleType == RoleType.System)
            {
                return _loginResult.SystemRoleIds.Contains(role.RoleId);
            }
            if (role.RoleType == RoleType.Project && projectId.HasValue)
            {
                return HasProjectRole(role, GetProjectRoles(projectId.Value));
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// True as soon as any listed role matches at the given project and site; an empty list
        /// gives false.
        /// </summary>
        public bool HasRole(int? projectId, int? siteId, params SystemRole[] roles)
        {
            foreach (SystemRole role in roles)
            {
                if (HasRole(role, projectId, siteId))
                {
                    return true;
                }
            }
            return false;
        }

        public bool HasRole(SystemRole role, int? projectId, int? siteId)
        {
            // first see if it is there for 'global'
            if (role.RoleType == RoleType.Global)
            {
                return _loginResult.GlobalRoleIds.Contains(role.RoleId);
            }
            if (role.RoleType == RoleType.System)
            {
                return _loginResult.SystemRoleIds.Contains(role.RoleId);
            }
            if (role.RoleType == RoleType.Project && projectId.HasValue)
            {
                return HasProjectRole(role, GetProjectRoles(projectId.Value));
            }
            // A site role needs both ids and a row whose role id and site id both match.
            if (role.RoleType == RoleType.Site && projectId.HasValue && siteId.HasValue)
            {
                var projectRoles = GetProjectRoles(projectId.Value);
                if (projectRoles == null)
                {
                    return false;
                }
                // The secondary subject management role only counts on projects that allow double
                // data entry, whatever the site rows say.
                if (role == SystemRole.SubjectManagementSecondary)
                {
                    // projectRoles is not null here, as a user with no roles on this project has
                    // already been refused.
                    ProjectValue project = ProjectValueCache.GetValue(projectRoles.ProjectId);
                    if(!project.AllowDoubleDataEntry)
                        return false;
                }

                foreach (UserRoleProjectSiteDataSet.UserRoleProjectSiteRow roleRow in projectRoles.UserRoleProjectSiteDataSet.UserRoleProjectSite)
                {
                    if (roleRow.RoleId == role.RoleId && roleRow.SiteId == siteId.Value)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// This method determines if the user authorization context has a role for any project
        /// For a project level (or site level ) role, there must be a project (or global or system )
        /// Otherwise if it is a system role or a global role this returns true, doesn't matter the project
        /// </summary>
        /// <param name="role">The role to check</param>
        public bool HasRoleForAnyProject(SystemRole role)
        {
            // first see if it is there for 'global'
            if (role == null)
            {
                // A null role counts as no requirement and is granted.
                return true;
            }

            if (role.RoleType == RoleType.Global)
            {
                return _loginResult.GlobalRoleIds.Contains(role.RoleId);
            }

            if (role.RoleType == RoleType.System)
            {
                return _loginResult.SystemRoleIds.Contains(role.RoleId);
            }

            // maybe the dictionary wasn't set correctly
            if (ProjectRolesDictionary == null)
            {
                return false;
            }

            // Project and site roles are both satisfied by the project-level check across all of
            // the user's projects.
            if (role.RoleType == RoleType.Project || role.RoleType == RoleType.Site)
            {
                foreach (ProjectRoles projectRoles in ProjectRolesDictionary.Values)
                {
                    if (HasProjectRole(role, projectRoles))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// This is a method that will force reloads project roles 
        /// from the database, it can be used to get around caching issues.
        /// </summary>
        public void ResetProjectsFromDatabase()
        {
            // The whole project dictionary is replaced, and then the cached value of each loaded
            // project is cleared so the next ProjectValueCache lookup reloads it.
            _loginResult.ProjectRoles = ProjectManager.GetProjectRolesForUser(CustomerId, UserId, _loginResult.UserType, _loginResult.UsersSubjectId);
            foreach(var p in this._loginResult.ProjectRoles)
            {
                ProjectValueCache.ClearValue(p.Value.ProjectId);
            }
        }

        public void ResetSystemRolesFromDatabase()
        {
            // One fetch returns both kinds of role code, and RoleUtils splits them into the global
            // and system id lists.
            var globalAndSystemRoleIds = ServiceLocator<IUserServices>.Instance.SelectGlobalAndSystemRoleCodes(UserId);
            _loginResult.GlobalRoleIds = RoleUtils
                .SplitGlobalAndSystemRoles(globalAndSystemRoleIds, RoleType.Global);

            _loginResult.SystemRoleIds = RoleUtils
                .SplitGlobalAndSystemRoles(globalAndSystemRoleIds, RoleType.System);
        }

        /// <summary>
        /// A null project, as returned by GetProjectRoles for an unknown id, means no role.
        /// SubjectManagement is also granted by SiteSubjectManagement.
        /// </summary>
        private static bool HasProjectRole(SystemRole role, ProjectRoles project)
        {
            if (project == null)
            {
                return false;
            }

            return project.HasRole(role.UserRole) || (role == SystemRole.SubjectManagement && project.HasRole(UserRole.SiteSubjectManagement));
        }
        
    }


}
