/*
 * Writes one user into CDISC-style XML under a caller-supplied admin data element. It adds a User
 * element holding the login, names, email, location references and roles, then a sibling UserExt
 * element carrying the middle initial and last password change date. Location references and roles
 * both come from the user's DataSet rows, and only rows whose ProjectId matches the given project
 * are written. Element, attribute and OID creation use the inherited CdiscBase helpers.
 */
using System.Xml;
using CymeVik.Business.UserNS;
using CymeVik.Data.Xsd;
using System.Collections;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.Imports.Cdisc
{
    using User = CymeVik.Business.Users.User;
    public class CdiscUserExporter : CdiscBase
    {
        #region Constructors (1)

        public CdiscUserExporter(XmlDocument document)
            : base(document)
        {
        }

        #endregion Constructors

        #region Methods (3)

        public void CreateUser(int projectId, User user, XmlElement adminData)
        {
            XmlElement userElm = CreateElement(adminData, "User");
            SetAttribute(userElm, "OID", GetOID(CdiscOIDType.User, user.UserId));
            CreateElement(userElm, "LoginName", user.LoginName);
            CreateElement(userElm, "First", user.FirstName);
            CreateElement(userElm, "Last", user.LastName);
            CreateElement(userElm, "Email", user.Email);
            CreateLocationRefs(projectId, user, userElm);
            CreateRoles(projectId, user, userElm);

            // UserExt is added under adminData as a sibling of User, not as its child; the
            // matching OID is what links the two.
            XmlElement userExt = CreateElement(adminData, "UserExt");
            SetAttribute(userExt, "OID", GetOID(CdiscOIDType.User, user.UserId));
            SetAttribute(userExt, "MiddleInitial", user.MiddleInitial);
            SetAttribute(userExt, "LastPasswordChangeDate", user.LastPasswordChangeDate.ToString());
        }

        private void CreateLocationRefs(int projectId, User user, XmlElement userElement)
        {
            // Hashtable used as a set of SiteIds already written. For example, rows (site 7, role
            // A) and (site 7, role B) in the project produce a single LocationRef for site 7.
            IDictionary processedSiteSet = new Hashtable();

            foreach (UserSetupDataSet.UserRoleProjectSiteRow userRoleProjectSiteRow in user.DataSet.UserRoleProjectSite)
            {
                if (userRoleProjectSiteRow.ProjectId == projectId && !processedSiteSet.Contains(userRoleProjectSiteRow.SiteId))
                {
                    XmlElement locationRef = CreateElement(userElement, "LocationRef");
                    SetAttribute(locationRef, "LocationOID", GetOID(CdiscOIDType.Location, userRoleProjectSiteRow.SiteId));
                    processedSiteSet.Add(userRoleProjectSiteRow.SiteId, null);
                }
            }
        }

        private void CreateRoles(int projectId, User user, XmlElement userElement)
        {
            // Project-level roles are written before site-level roles. Site roles are not
            // deduplicated, so each matching row yields its own Role element.
            foreach (UserSetupDataSet.UserRoleProjectRow userRoleProjectRow in user.DataSet.UserRoleProject)
            {
                if (userRoleProjectRow.ProjectId == projectId)
                {
                    XmlElement roleElm = CreateElement(userElement, "Role");
                    SetAttribute(roleElm, "RoleType", "Project");
                    SetAttribute(roleElm, "RoleId", userRoleProjectRow.RoleId);
                }
            }

            foreach (UserSetupDataSet.UserRoleProjectSiteRow userRoleProjectSiteRow in user.DataSet.UserRoleProjectSite)
            {
                if (userRoleProjectSiteRow.ProjectId == projectId)
                {
                    XmlElement roleElm = CreateElement(userElement, "Role");
                    SetAttribute(roleElm, "RoleType", "ProjectSite");
                    SetAttribute(roleElm, "RoleId", userRoleProjectSiteRow.RoleId);
                    SetAttribute(roleElm, "SiteId", userRoleProjectSiteRow.SiteId);
                }
            }
        }

        #endregion Methods
    }
}
