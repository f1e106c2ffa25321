/*
 * Answers permission questions for the logged-in user from a LoginResult. Customer and system
 * roles are id lists on the login result, while project and site roles come from its per-project
 * values. HasRole and HasRoleForAnyProject dispatch on the role's type, and project checks go
 * through HasProjectRole. The Reset methods reload projects or roles from the database into the
 * same LoginResult, so later checks use fresh data. Limits on adding subjects come from the
 * project cache.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlTypes;
using CymeVik.Business;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.Security;
using CymeVik.Common.Core.Constants;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Common.Core.License;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Validation;
using CymeVik.Core.Caches;
using CymeVik.Data.Xsd;
using CymeVik.Core.Value;

namespace CymeVik.Web.UI.Core
{
    public class AuthorizationContext2
    {
        /// <summary>
        /// Holds all state. CustomerId, Projects, UserEmail and UsersSubjectId read it directly and
        /// need it non-null. UserId, LoginName's getter and IsUserAssignedToAnyWorkspace fall back
        /// to Int32.MinValue, an empty string and false.
        /// </summary>
        private readonly LoginResult _loginResult;

        public int CustomerId { get { return _loginResult.CustomerId; } }

        /// <summary>
        /// True when any project grants the dataset management role.
        /// </summary>
        public bool HasWorkspaceRole { get { return HasRoleForAnyProject(UserRoleEnum.DATASET_MANAGEMENT); } }

        public bool IsUserAssignedToAnyWorkspace { get { return _loginResult != null && _loginResult.IsUserAssignedToAnyWorkspace; } }

        public string LoginName { get { return _loginResult != null ? _loginResult.LoginName : String.Empty; } set { _loginResult.LoginName = value; } }

        public LoginResult LoginResult { get { return _loginResult; } }

        /// <summary>
        /// Gets dictionary of projects where the key is the project ID.
        /// </summary>
        public IDictionary<int, ProjectValue> Projects { get { return _loginResult.Projects; } }

        public string UserEmail { get { return _loginResult.UserEmail; } }

        public int UserId { get { return _loginResult != null ? _loginResult.UserId : Int32.MinValue; } }

        public int? UsersSubjectId
        {
            get
            {
                var sqlValue = _loginResult.UsersSubjectId;
                // Maps a null SQL value to a null int.
                return sqlValue.IsNull ? (int?) null : _loginResult.UsersSubjectId.Value;
            }
        }

        public AuthorizationContext2(LoginResult loginResult)
        {
            _loginResult = loginResult;
        }

        /// <summary>
        /// With a project license, compares the current subject count to the license limit: a limit
        /// of 50 with 49 subjects gives true, and with 50 gives false. Without one, the answer is
        /// whether the customer has a license at all.
        /// </summary>
        public bool CanIncludeMoreSubjectsInProject(int projectId)
        {
            ProjectValue2 projectValue = ProjectCache.GetValue(projectId);
            CymeVikLicense license = projectValue.CymeVikLicense;

            if (license != null)
            {
                int maxSubjectsAllowed = license.NumberOfSubjects;
                int currentSubjectsInProject = ProjectManager.GetNumberOfSubjects(projectId);
                return (currentSubjectsInProject < maxSubjectsAllowed);
            }

            return (LoginResult.CustomerLicense != null);
        }

        public ProjectValue GetProject(int projectId)
        {
            ProjectValue project;
            // Returns null when the user has no entry for the project.
            Projects.TryGetValue(projectId, out project);
            return project;
        }

        /// <summary>
        /// Filters by the project-level check only, whatever the role's type.
        /// </summary>
        public IList<ProjectValue> GetProjectListByRole(UserRoleEnum role)
        {
            IList<ProjectValue> projects = new List<ProjectValue>();

            foreach (ProjectValue project in Projects.Values)
            {
                if (HasProjectRole(role, project))
                {
                    projects.Add(project);
                }
            }
            
            return projects;
        }

        public bool HasRoleForAnyProject(UserRoleEnum role)
        {
            // A null role counts as granted.
            if (role == null) return true;

            switch (role.RoleType)
            {
                case RoleType.CUSTOMER:
                    return _loginResult.GlobalRoleIds.Contains(role.IntValue);
                case RoleType.SYSTEM:
                    return _loginResult.SystemRoleIds.Contains(role.IntValue);
                case RoleType.PROJECT:
                case RoleType.SITE:
                    // Project and site roles pass if any of the user's projects grants them.
                    foreach (ProjectValue project in Projects.Values)
                    {
                        if (HasProjectRole(role, project)) return true;
                    }
                    return false;
            }

            return false;
        }

        /// <summary>
        /// Site roles and a missing project id give false here. The overload that takes a site id
        /// handles site roles.
        /// </summary>
        public bool HasRole(UserRoleEnum role, int? projectId)
        {
            switch (role.RoleType)
            {
                case RoleType.CUSTOMER:
                    return _loginResult.GlobalRoleIds.Contains(role.IntValue);
                case RoleType.SYSTEM:
                    return _loginResult.SystemRoleIds.Contains(role.IntValue);
                case RoleType.PROJECT:
                    return projectId.HasValue && HasProjectRole(role, GetProject(projectId.Value));
            }
            
            return false;
        }

        public bool HasRole(UserRoleEnum role, int? projectId, int? siteId)
        {
            switch (role.RoleType)
            {
                case RoleType.CUSTOMER:
                    return _loginResult.GlobalRoleIds.Contains(role.IntValue);
                case RoleType.SYSTEM:
                    return _loginResult.SystemRoleIds.Contains(role.IntValue);
                case RoleType.PROJECT:
                    if (projectId.HasValue) return HasProjectRole(role, GetProject(projectId.Value));
                    break;
                case RoleType.SITE:
                    // Needs both ids, and the project must be in Projects, since its value is read
                    // without a null check.
                    if (projectId.HasValue && siteId.HasValue)
                    {
                        var project = GetProject(projectId.Value);
                        // The secondary subject-management role only counts in projects whose
                        // cached settings allow double data entry.
                        if (role == UserRoleEnum.SUBJECT_MANAGEMENT_SECONDARY)
                        {
                            var projectValue = ProjectCache.GetValue(project.ProjectId);
                            if (!projectValue.AllowDoubleDataEntry)
                                return false;
                        }

                        // Grants the role only if a row pairs this role id with the requested
                        // site.
                        foreach (UserRoleProjectSiteDataSet.UserRoleProjectSiteRow userRoleProjectSiteRow in project.UserRoleProjectSiteDataSet.UserRoleProjectSite)
                        {
                            if (userRoleProjectSiteRow.RoleId == role.IntValue && userRoleProjectSiteRow.SiteId == siteId.Value) return true;
                        }
                    }
                    break;
            }
                
            return false;
        }

        public void ResetProjectsFromDatabase()
        {
            // Replaces the whole project dictionary, so GetProject and the role checks reflect the
            // database afterwards.
            _loginResult.Projects = ProjectManager.GetProjectsForUser(CustomerId, UserId, _loginResult.UserType, _loginResult.UsersSubjectId);
        }

        public void ResetSystemRolesFromDatabase()
        {
            // One query returns both kinds of role code, and RoleUtils splits them into the
            // customer (global) and system lists.
            var roles = SecurityManager.SelectGlobalAndSystemRoleCodes(UserId);
            _loginResult.GlobalRoleIds = RoleUtils.SplitGlobalAndSystemRoles(roles, RoleType.CUSTOMER);
            _loginResult.SystemRoleIds = RoleUtils.SplitGlobalAndSystemRoles(roles, RoleType.SYSTEM);
        }

        private static bool HasProjectRole(UserRoleEnum role, ProjectValue project)
        {
            // Holding SUBJECT_MANAGEMENT_SECONDARY also satisfies a SUBJECT_MANAGEMENT check, and
            // a null project grants nothing.
            return project != null && (project.HasRole(role) || (role == UserRoleEnum.SUBJECT_MANAGEMENT && project.HasRole(UserRoleEnum.SUBJECT_MANAGEMENT_SECONDARY)));
        }

        private ProjectValue RefreshProjectFromDatabase(int projectId)
        {
            var project = ProjectManager.GetProjectValueForUser(CustomerId, UserId, projectId);
            // The result is stored even when it is null, so afterwards GetProject returns null for
            // that project and role checks on it fail. The exception then reports the lost access.
            Projects[projectId] = project;
            if (project == null)
            {
                var validationMessage = new ValidationMessage("ProjectAccessLost");
                throw new CymeVikException("You no longer have access to this project", validationMessage);
            }
            return project;
        }
    }
}
