/*
 * Applies user settings from a project export to existing accounts. For each "user" element it
 * finds the account by userName, optionally sets alias names, assigns project or project-site
 * roles and saves. Nothing runs unless role-assignment import is enabled in the options. Missing
 * users, users of another customer and unknown site codes are skipped with a warning, while an
 * unrecognized role type throws and stops the remaining users; users saved before that point stay
 * saved.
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
    using User = CymeVik.Business.UserNS.User;
    public class UserDataImport
    {
        private readonly ProjectImportOptions _options;
        private readonly int _projectId;
        /// <summary>
        /// Collects warnings for skipped users and roles instead of failing the import.
        /// </summary>
        private readonly List<ValidationMessage> _warnings = new List<ValidationMessage>();

        public UserDataImport(int projectId, ProjectImportOptions options)
        {
            _projectId = projectId;
            _options = options;
        }

        public void Import(XmlElement projectNode)
        {
            if (!_options.ImportUserRoleAssignments)
            {
                return;
            }

            var usersNode = projectNode["users"];

            if (usersNode == null)
            {
                return;
            }

            var usersList = usersNode.SelectNodes("user");

            // A "users" node with no "user" children is treated the same as having no "users"
            // node.
            if (usersList == null || usersList.Count == 0)
            {
                return;
            }

            foreach (XmlElement userNode in usersList)
            {
                ImportUser(userNode);
            }
        }

        private void AddRoles(User user, XmlElement userNode)
        {
            var rolesNode = userNode["roles"];

            if (rolesNode == null)
            {
                return;
            }

            var rolesList = rolesNode.SelectNodes("role");

            if (rolesList == null)
            {
                return;
            }

            foreach (XmlElement roleNode in rolesList)
            {
                var roleType = roleNode.GetAttribute("type");
                var roleName = roleNode.GetAttribute("name");
                // The role name is converted before the type is checked, so project and
                // project-site roles share one conversion.
                var role = IdConverter.GetUserRoleFromText(roleName);

                if (roleType == "Project")
                {
                    user.SetProjectRole(role, _projectId, true);
                }
                else if (roleType == "ProjectSite")
                {
                    var siteCode = roleNode.GetAttribute("siteCode");
                    var site = ServiceLocator<ISiteServices>.Instance.GetByCode(_options.CustomerId, siteCode);

                    // An unknown site code skips only this role; the user's other roles are still
                    // processed.
                    if (site == null)
                    {
                        var warning = new ValidationMessage("SiteDoesNotExist", siteCode);
                        _warnings.Add(warning);
                        continue;
                    }

                    user.SetProjectSiteRole(role, _projectId, site.SiteId, true);
                }
                else
                {
                    // The exception is raised before UpdateData, so none of this user's changes
                    // are saved, but earlier users remain updated.
                    throw new Exception("Encountered an unexpected Role type: " + roleType);
                }
            }
        }

        private void ImportUser(XmlElement userNode)
        {
            var username = userNode.GetAttribute("userName");
            var firstName = userNode.GetAttribute("aliasFirstName");
            var lastName = userNode.GetAttribute("aliasLastName");

            var user = UserManager.SelectSetupDataByUsername(_options.UserId, _projectId, username);

            if (user == null)
            {
                var warning = new ValidationMessage("UserNameNotFound", username);
                _warnings.Add(warning);
                return;
            }

            // An account found under this username that belongs to a different primary customer is
            // left unmodified.
            if (user.PrimaryCustomer != _options.CustomerId)
            {
                var warning = new ValidationMessage("UserNameExistsInAnotherCustomer", username);
                _warnings.Add(warning);
                return;
            }

            // Aliases are set when at least one name is non-empty. A missing attribute reads as an
            // empty string, so firstName "Ann" with no last name calls SetAliasNames(projectId,
            // "Ann", "").
            if (!string.IsNullOrEmpty(firstName) || !string.IsNullOrEmpty(lastName))
            {
                user.SetAliasNames(_projectId, firstName, lastName);
            }

            AddRoles(user, userNode);

            // Each user is saved once, after alias and all role changes have been applied.
            UserManager.UpdateData(user);
        }
    }
}
