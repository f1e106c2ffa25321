/*
 * Writes a users element listing each user of a project with that user's role assignments in the
 * project. For every user from UsersManager.GetProjectUsers it loads full setup data through
 * UserManager.SelectSetupData as the exporting user and writes the user name. It then adds one
 * role element per project role and one per project-site role, the latter also carrying the site
 * code. Role names are written as text through IdConverter; UserDataImport reads them back by
 * name.
 */
using System.Xml;
using CymeVik.Business.ImportExport.Common;
using CymeVik.Business.Managers;
using CymeVik.Business.Security;
using CymeVik.Business.UserNS;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Data.Xsd;


namespace CymeVik.Business.ImportExport.Projects
{
    public class UserDataExport
    {
        private readonly int _customerId;
        private readonly int _projectId;
        private readonly int _userId;

        public UserDataExport(int userId, int customerId, int projectId)
        {
            _userId = userId;
            _customerId = customerId;
            _projectId = projectId;
        }

        public void ExportData(XmlDocument document, XmlElement parentNode)
        {
            XmlElement usersNode = XmlUtils.CreateNewElement(document, parentNode, "users");
            var displayUsers = UsersManager.GetProjectUsers(_customerId, _projectId);
            foreach (var displayUser in displayUsers)
            {
                AddUserNode(displayUser, document, usersNode);
            }
        }

        private void AddUserNode(DisplayUser displayUser, XmlDocument document, XmlElement parentNode)
        {
            XmlElement userNode = XmlUtils.CreateNewElement(document, parentNode, "user");
            // The display user supplies only the id; the full User is needed because its dataset
            // holds the role rows.
            User user = UserManager.SelectSetupData(_userId, _projectId, displayUser.UserId);
            userNode.SetAttribute("userName", user.Username);
            AddRolesNode(user, document, userNode);
        }

        private void AddRolesNode(User user, XmlDocument document, XmlElement parentNode)
        {
            XmlElement rolesNode = XmlUtils.CreateNewElement(document, parentNode, "roles");
            // Project-level roles are written first, so within roles every "Project" entry comes
            // before the "ProjectSite" entries.
            foreach (UserSetupDataSet.UserRoleProjectRow row in user.DataSet.UserRoleProject)
            {
                if (row.ProjectId != _projectId) continue; // should never happen, but check anyway

                XmlElement roleNode = XmlUtils.CreateNewElement(document, rolesNode, "role");
                roleNode.SetAttribute("type", "Project");
                // RoleId is cast to UserRole and written as its text name, not its number.
                roleNode.SetAttribute("name", IdConverter.GetUserRoleText((UserRole)row.RoleId));
            }
            foreach (UserSetupDataSet.UserRoleProjectSiteRow row in user.DataSet.UserRoleProjectSite)
            {
                if (row.ProjectId != _projectId) continue; // should never happen, but check anyway

                XmlElement roleNode = XmlUtils.CreateNewElement(document, rolesNode, "role");
                roleNode.SetAttribute("type", "ProjectSite");
                roleNode.SetAttribute("name", IdConverter.GetUserRoleText((UserRole)row.RoleId));
                // The site is identified by code, not id; on import the code is looked up for the
                // importing customer.
                roleNode.SetAttribute("siteCode", row.SiteCode);
            }
        }
    }
}
