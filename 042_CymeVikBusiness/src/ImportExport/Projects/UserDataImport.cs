/*
 * Restores project and project-site role assignments for existing users from a users element in
 * the format UserDataExport writes. Nothing happens unless the options ask for user role
 * assignments. Each user is looked up by user name. Unknown users and users belonging to another
 * customer are skipped with a warning; for all others the roles are added and the user is saved
 * through UserManager.UpdateData. A site role whose site code is not found is skipped with a
 * warning, while an unknown role type throws.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using CymeVik.Business.ImportExport.Common;
using CymeVik.Business.Security;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.UserNS;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Validation;

namespace CymeVik.Business.ImportExport.Projects
{
    public class UserDataImport
    {
        private readonly ProjectImportOptions _options;
        private readonly int _projectId;
        /// <summary>
        /// Skipped users and sites are collected here so that processing can continue past each
        /// one.
        /// </summary>
        private readonly List<ValidationMessage> _warnings = new List<ValidationMessage>();

        public UserDataImport(int projectId, ProjectImportOptions options)
        {
            _projectId = projectId;
            _options = options;

        }

        public void Import(XmlElement projectNode)
        {
            // With role import turned off, the users element is ignored entirely.
            if (! _options.ImportUserRoleAssignments) return;

            XmlElement usersNode = projectNode["users"];
            if (usersNode == null)
                return;

            XmlNodeList userNodes = usersNode.SelectNodes("user");
            if (userNodes == null || userNodes.Count == 0)
                return;

            foreach (XmlElement userNode in userNodes)
            {
                ImportUser(userNode);
            }

        }

        /// <summary>
        /// Each role is passed to SetProjectRole or SetProjectSiteRole with true as the last
        /// argument; nothing here removes a role the user already has.
        /// </summary>
        private void AddRoles(User user, XmlElement userNode)
        {
            XmlElement rolesNode = userNode["roles"];
            if (rolesNode == null)
                return; // no roles

            XmlNodeList roleNodes = rolesNode.SelectNodes("role");
            if (roleNodes == null)
                return;

            foreach (XmlElement roleNode in roleNodes)
            {
                string type = roleNode.GetAttribute("type");
                UserRole role = IdConverter.GetUserRoleFromText(roleNode.GetAttribute("name"));

                if (type == "Project") 
                {
                    user.SetProjectRole(SystemRole.GetSystemRole(role), _projectId, true);
                }
                else if (type == "ProjectSite") 
                {
                    var code = roleNode.GetAttribute("siteCode");
                    Site site = ServiceLocator<ISiteServices>.Instance.GetByCode(_options.CustomerId, code);
                    // A missing site skips only this role; the user's other roles are still added.
                    if (site == null) {
                        var message = new ValidationMessage("SiteDoesNotExist", code);
                        _warnings.Add(message);
                        continue;
                    }
                    user.SetProjectSiteRole(SystemRole.GetSystemRole(role), _projectId, site.SiteId, true);
                }
                else 
                {
                    // Throwing here means this user's roles are never saved, because UpdateData
                    // runs after AddRoles. Users already processed stay saved.
                    throw new Exception("Encountered an unexpected Role type: " + type);
                }
            }
        }

        private void ImportUser(XmlElement userNode)
        {
            string userName = userNode.GetAttribute("userName");
            // The lookup is by name, scoped to the project and made as the importing user; a null
            // result means the name is unknown.
            User user = UserManager.SelectSetupDataByUsername(_options.UserId, _projectId, userName);
            if (user == null) {
                var message = new ValidationMessage("UserNameNotFound", userName);
                _warnings.Add(message);
                return;
            }

            // A user found under another customer is skipped, so roles are only given within the
            // importing customer.
            if (user.CustomerId != _options.CustomerId) {
                var message = new ValidationMessage("UserNameExistsInAnotherCustomer", userName);
                _warnings.Add(message);
                return;
            }

            AddRoles(user, userNode);
            // Saved once, after all of this user's roles have been processed.
            UserManager.UpdateData(user);
        }
    }
}
