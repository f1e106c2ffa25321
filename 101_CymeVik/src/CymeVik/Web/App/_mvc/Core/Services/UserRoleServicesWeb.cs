/*
 * Answers role questions for the signed-in user from the login result and the per-project role
 * table on Env.AuthorizationContext. Global and system roles are checked by looking for the role
 * id in the login result. Project roles go through HasProjectRole, which first asks
 * ProjectValueCache whether the project's settings enable that role. Site roles scan the project's
 * user-role-site rows for a row matching both role and site. The listing methods walk the same
 * data to build project lists, site maps and role names.
 */
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.Security;
using CymeVik.Business.Services;
using CymeVik.Common.Core.Enums;
using CymeVik.Core.Caches;
using CymeVik.Data.Xsd;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using CymeVik.Web.UI.Core;

namespace CymeVik.Web.App._mvc.Core.Services
{
	public class UserRoleServicesWeb : IUserRoleServices
	{
		public LoginResult LoginResult
		{
			get { return Env.AuthorizationContext.LoginResult; }
		}

		public IDictionary<int, ProjectRoles> ProjectRolesDictionary
		{
			get { return Env.AuthorizationContext.ProjectRolesDictionary; }
		}

		public ProjectRoles GetProjectRoles(int projectId)
		{
			ProjectRoles projectRoles;
			// TryGetValue leaves projectRoles null for an unknown project, and callers treat null
			// as holding no role there.
			ProjectRolesDictionary.TryGetValue(projectId, out projectRoles);
			return projectRoles;
		}

		public IList<ProjectRoles> GetProjectListByRole(UserRole role)
		{
			IList<ProjectRoles> projects = new List<ProjectRoles>();

			foreach (ProjectRoles project in ProjectRolesDictionary.Values)
			{
				if (HasProjectRole(role, project))
				{
					projects.Add(project);
				}
			}

			return projects;
		}

		/// <summary>
		/// Returns false only when the role depends on a project feature that is switched off:
		/// double data entry, randomization for group or treatment assignment, electronic
		/// signatures, or subject login. Every other role is accepted.
		/// </summary>
		private static bool DoesProjectSupportRole(int projectId, UserRole role)
		{
			var projectValue = ProjectValueCache.GetValue(projectId);

			if (role == UserRole.DoubleDataEntry && !projectValue.AllowDoubleDataEntry)
			{
				return false;
			}
			if (role == UserRole.GroupAssignment || role == UserRole.TreatmentAssignment)
			{
				if (!projectValue.UseRandomization)
				{
					return false;
				}
			}
			if (role == UserRole.PrimaryeSignature || role == UserRole.SecondaryeSignature)
			{
				if (!projectValue.UseElectronicSignatures)
				{
					return false;
				}
			}

			if (role == UserRole.Subject && !projectValue.AllowSubjectsToLogin)
			{
				return false;
			}
			
			return true;
		}

		private static bool HasProjectRole(UserRole role, ProjectRoles project)
		{
			if (project == null || !DoesProjectSupportRole(project.ProjectId, role))
			{
				return false;
			}

			// A request for Data is also met by DoubleDataEntry. For example, a user holding only
			// DoubleDataEntry in a project passes a Data check for that project. The support check
			// above ran with the requested role, not the one that matched.
			return project.HasRole(role) || (role == UserRole.Data && project.HasRole(UserRole.DoubleDataEntry));
		}


		//
		// public methods..
		//
		
		public bool HasWorkspaceRole
		{
			// Workspace access means holding Administrator in any form HasRoleForAnyProject
			// accepts.
			get { return HasRoleForAnyProject(UserRole.Administrator); }
		}

		public IList<string> GetRoleNames()
		{
			// A set keeps one entry per role name even when the role is held globally and at
			// several sites. The order of the returned list is not defined.
			HashSet <string> roleStrings = new HashSet<string>();

			if (HasWorkspaceRole)
			{
				roleStrings.Add("Workspace");
			}
			foreach (int globalRoleId in this.LoginResult.GlobalRoleIds)
			{
				string str = SystemRole.GetSystemRole((UserRole)globalRoleId).UserRole.ToString();
				roleStrings.Add(str);
			}
			foreach (int systemRoleId in this.LoginResult.SystemRoleIds)
			{
				string str = SystemRole.GetSystemRole((UserRole)systemRoleId).UserRole.ToString();
				roleStrings.Add(str);
			}
			// Reads LoginResult.ProjectRoles and skips DoesProjectSupportRole, so names come
			// straight from the stored site rows.
			foreach (ProjectRoles project in this.LoginResult.ProjectRoles.Values)
			{
				foreach (UserRoleProjectSiteDataSet.UserRoleProjectSiteRow site in project.UserRoleProjectSiteDataSet.UserRoleProjectSite)
				{
					string str = SystemRole.GetSystemRole((UserRole)site.RoleId).UserRole.ToString();
					roleStrings.Add(str);
				}
			}

			return roleStrings.ToList();
		}

		public IDictionary<int, string> GetSitesForRole(int? projectId, params UserRole[] userRoles)
		{
			IDictionary<int, string> sites = new Dictionary<int,string>();

			foreach (ProjectRoles p in this.ProjectRolesDictionary.Values)
			{
				// A null projectId gathers sites from every project.
				if (projectId == null || projectId.Value == p.ProjectId)
				{
					foreach (UserRoleProjectSiteDataSet.UserRoleProjectSiteRow row in p.UserRoleProjectSiteDataSet.UserRoleProjectSite)
					{
						int roleId = row.RoleId;
						if (userRoles.Contains((UserRole)roleId))
						{
							// A later row for the same site id overwrites the earlier one, so each
							// site appears once.
							sites[row.SiteId] = row.SiteName;
						}
					}
				}
			}
    
			return sites;
		}

		/// <summary>
		/// Checks if the current user has any of the roles.
		/// </summary>
		public bool HasAnyRole(int? projectId, int? siteId, params UserRole[] roles)
		{
			foreach (UserRole role in roles)
			{
				if (HasRole(role, projectId, siteId))
				{
					return true;
				}
			}
    
			return false;
		}

		public bool HasRole(UserRole userRole, int? projectId = null, int? siteId = null)
		{
			var systemRole = SystemRole.GetSystemRole(userRole);
			var roleType = systemRole.RoleType;
			int role = (int) userRole;

			if (roleType == RoleType.Global)
			{
				return LoginResult.GlobalRoleIds.Contains(role);				
			}
			if (roleType == RoleType.System)
			{
				return LoginResult.SystemRoleIds.Contains(role);
			}
			// A project role asked for without a projectId falls through to false.
			if (roleType == RoleType.Project && projectId.HasValue)
			{
				return HasProjectRole(userRole, GetProjectRoles(projectId.Value));
			}
			if (roleType == RoleType.Site && projectId != null && siteId != null)
			{
				ProjectRoles projectRoles = GetProjectRoles(projectId.Value);
				if (projectRoles == null)
				{
					return false;
				}

				// At site level, only DoubleDataEntry consults project settings. Other site roles
				// depend only on matching rows.
				if (userRole == UserRole.DoubleDataEntry)
				{
					var projectValue = ProjectValueCache.GetValue(projectRoles.ProjectId);

					if (!projectValue.AllowDoubleDataEntry)
					{
						return false;
					}
				}

				foreach (UserRoleProjectSiteDataSet.UserRoleProjectSiteRow row in projectRoles.UserRoleProjectSiteDataSet.UserRoleProjectSite)
				{
					if (row.RoleId == role && row.SiteId == siteId.Value)
					{
						return true;
					}
				}
			}

			return false;
		}

		private bool HasRoleForAnyProject(UserRole userRole)
		{
			var systemRole = SystemRole.GetSystemRole(userRole);
			var roleType = systemRole.RoleType;
			int role = (int)userRole;

			// Developer counts as held whatever the login result contains.
			if (userRole == UserRole.Developer)
			{
				return true;
			}

			if (roleType == RoleType.Global)
			{
				return LoginResult.GlobalRoleIds.Contains(role);
			}
			if (roleType == RoleType.System)
			{
				return LoginResult.SystemRoleIds.Contains(role);
			}
			// Site roles are checked per project through HasProjectRole, so a matching row at any
			// site in any project is enough.
			if (roleType == RoleType.Project || roleType == RoleType.Site)
			{
				foreach (ProjectRoles projectRoles in ProjectRolesDictionary.Values)
				{
					if (HasProjectRole(userRole, projectRoles))
					{
						return true;
					}
				}
			}


			return false;
		}
	}
}
