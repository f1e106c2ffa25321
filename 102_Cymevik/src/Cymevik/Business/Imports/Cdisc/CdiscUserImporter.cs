/*
 * Rebuilds customer users from ODM User elements and gives them roles on an imported project.
 * CreateUser reads the login, names and email from the User's child elements. It reads the middle
 * initial, password and last password change date from the UserExt sibling in AdminData that
 * carries the same OID. PopulateUserProjectRoles then reads the User's Role children, using the
 * project id and a map from the file's site ids to imported site ids, so sites are imported before
 * roles.
 */
using System.Collections.Generic;
using System.Xml;
using CymeVik.Business.UserNS;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Validation;

namespace CymeVik.Business.Imports.Cdisc
{
    using User = CymeVik.Business.Users.User;
    public class CdiscUserImporter : CdiscBase
    {
        #region Constructors (1)

        public CdiscUserImporter(XmlDocument document)
            : base(document)
        {
        }

        #endregion Constructors

        #region Methods (2)

        public User CreateUser(int userId, int customerId, XmlElement adminData, XmlElement userNode)
        {
            // Every imported user is created as a Customer user under the user and customer ids
            // the caller passes.
            User user = new User(userId, customerId, UserType.Customer);
            user.LoginName = GetNodeTextString(userNode, "LoginName");
            user.FirstName = GetNodeTextString(userNode, "First");
            user.LastName = GetNodeTextString(userNode, "Last");
            user.Email = GetNodeTextString(userNode, "Email");

            string userOid = GetNodeAttributeString(userNode, "OID");
            string userExtXpath = string.Format("{0}[@OID='{1}']", "UserExt", userOid);
            XmlElement userExt = (XmlElement)adminData.SelectSingleNode(userExtXpath);

            user.MiddleInitial = GetNodeAttributeString(userExt, "MiddleInitial");
            user.Password = GetNodeAttributeString(userExt, "Password");
            // LastPasswordChangeDate is required: when GetNodeAttributeNullableDateTime yields
            // null, .Value throws InvalidOperationException.
            user.LastPasswordChangeDate = GetNodeAttributeNullableDateTime(userExt, "LastPasswordChangeDate").Value;
            return user;
        }

        public void PopulateUserProjectRoles(int projectId, IDictionary<int, int> siteXRef, User user, XmlElement userNode)
        {
            XmlNodeList roleList = userNode.SelectNodes("Role");
            foreach (XmlElement roleElm in roleList)
            {
                string roleType = GetNodeAttributeString(roleElm, "RoleType");
                // RoleId is required for every role, because a null result makes .Value throw; the
                // number is cast straight to UserRole.
                int roleId = GetNodeAttributeNullableInt(roleElm, "RoleId").Value;

                // Role types other than Project and ProjectSite are ignored, and both kinds attach
                // to the projectId argument rather than to any id in the file.
                if (roleType == "Project")
                {
                    user.SetProjectRole(SystemRole.GetSystemRole((UserRole)roleId), projectId, true);
                }
                else if (roleType == "ProjectSite")
                {
                    // SiteId is the id written in the file. siteXRef translates it to the imported
                    // site, and an id missing from the map makes the indexer throw
                    // KeyNotFoundException.
                    int siteId = GetNodeAttributeNullableInt(roleElm, "SiteId").Value;
                    int remappedSiteId = siteXRef[siteId];
                    user.SetProjectSiteRole(SystemRole.GetSystemRole((UserRole)roleId), projectId, remappedSiteId, true);
                }
            }
        }

        #endregion Methods
    }
}
