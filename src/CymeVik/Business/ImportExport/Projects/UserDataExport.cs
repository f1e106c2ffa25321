/*
 * Writes a project's users into an export document, as a users element with one user element for
 * each project user. For each user it looks up that user's project record for alias names, and
 * loads the user's setup data. It then writes the username, the aliases and a roles list with the
 * user's project-level and project-site roles in this project.
 */
using CymeVik.Business.ImportExport.Common;
using CymeVik.Business.Managers;
using CymeVik.Business.Security;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.UserNS;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using System.Linq;
using System.Xml;

namespace CymeVik.Business.ImportExport.Projects
{
    public class UserDataExport
    {
        private readonly int _userId;
        private readonly int _projectId;

        public UserDataExport(int userId, int projectId)
        {
            _userId = userId;
            _projectId = projectId;
        }

        public void ExportData(XmlDocument document, XmlElement parentNode)
        {
            // The users element is created even when the project has no users.
            var usersNode = XmlUtils.CreateElement(document, parentNode, "users");

            var displayUsers = UsersManager.GetProjectUsers(_projectId);
            var userProjects = ServiceLocator<Services.IUserServices>.Instance.GetUserProjects(_projectId);

            foreach (var user in displayUsers)
            {
                // SingleOrDefault gives null when the user has no project record, leaving both
                // alias values null, and throws when the user has more than one.
                var matchingUserProject = userProjects.SingleOrDefault(up => up.UserId == user.UserId);
                AddUserNode(user, matchingUserProject, document, usersNode);
            }
        }

        private void AddUserNode(DisplayUser displayUser, UserProject userProject, XmlDocument document, XmlElement parentNode)
        {
            var userNode = XmlUtils.CreateElement(document, parentNode, "user");
            // _userId is the exporting user, passed to the setup data lookup; displayUser.UserId
            // is the user being written.
            var user = UserManager.SelectSetupData(_userId, _projectId, displayUser.UserId);

            userNode.SetAttribute("userName", user.Username);
            userNode.SetAttribute("aliasFirstName", userProject?.AliasFirstName);
            userNode.SetAttribute("aliasLastName", userProject?.AliasLastName);

            AddRolesNode(user, document, userNode);
        }

        private void AddRolesNode(UserNS.User user, XmlDocument document, XmlElement parentNode)
        {
            var rolesNode = XmlUtils.CreateElement(document, parentNode, "roles");

            // Role rows for other projects are skipped; each kept row's RoleId is mapped to a
            // system role and written by its text name.
            foreach (var userRoleProjectRow in user.DataSet.UserRoleProject)
            {
                if (userRoleProjectRow.ProjectId == _projectId)
                {
                    var roleNode = XmlUtils.CreateElement(document, rolesNode, "role");
                    roleNode.SetAttribute("type", "Project");

                    var systemRole = CymeVik.Common.Core.Enums.UserRole.GetSystemRole(userRoleProjectRow.RoleId);
                    roleNode.SetAttribute("name", IdConverter.GetUserRoleText(systemRole));
                }
            }

            foreach (var userRoleProjectSiteRow in user.DataSet.UserRoleProjectSite)
            {
                if (userRoleProjectSiteRow.ProjectId == _projectId)
                {
                    var roleNode = XmlUtils.CreateElement(document, rolesNode, "role");
                    roleNode.SetAttribute("type", "ProjectSite");

                    var systemRole = CymeVik.Common.Core.Enums.UserRole.GetSystemRole(userRoleProjectSiteRow.RoleId);
                    roleNode.SetAttribute("name", IdConverter.GetUserRoleText(systemRole));
                    // Site roles also record their site code, so each one names the site it
                    // applies to.
                    roleNode.SetAttribute("siteCode", userRoleProjectSiteRow.SiteCode);
                }
            }
        }
    }
}
