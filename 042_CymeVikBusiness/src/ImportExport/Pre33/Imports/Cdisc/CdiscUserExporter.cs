/*
 * Exports one user's account and project-scoped access into a CDISC admin data element. CreateUser
 * writes a User element with name and email children, then LocationRef and Role children filtered
 * to the given project from the user's setup dataset, then a sibling UserExt for the remaining
 * fields. Both elements get the same user OID, which is the only link between them.
 */
using CymeVik.Business.ImportExport.Common;
using CymeVik.Business.UserNS;
using CymeVik.Data.Xsd;
using System.Collections;
using System.Xml;

namespace CymeVik.Business.ImportExport.Pre33.Imports.Cdisc
{
    public class CdiscUserExporter : CdiscBase
    {
        public CdiscUserExporter(XmlDocument document) : base(document)
        {
        }

        public void CreateUser(int projectId, User user, XmlElement adminData)
        {
            var userNode = CreateElement(adminData, "User");
            SetAttribute(userNode, "OID", GetOID(CdiscOIDType.User, user.UserId));
            CreateElement(userNode, "LoginName", user.Username);
            CreateElement(userNode, "First", user.FirstName);
            CreateElement(userNode, "Last", user.LastName);
            CreateElement(userNode, "Email", user.EmailAddress);
            CreateLocationRefs(projectId, user, userNode);
            CreateRoles(projectId, user, userNode);

            // UserExt is added to adminData, not inside User, so it must repeat exactly the OID
            // given to the User element.
            var userExtNode = CreateElement(adminData, ConstantsCdiscExt.UserExt);
            SetAttribute(userExtNode, "OID", GetOID(CdiscOIDType.User, user.UserId));
            SetAttribute(userExtNode, "MiddleInitial", user.MiddleInitial);
            SetAttribute(userExtNode, "LastPasswordChangeDate", user.LastPasswordChangeDate.ToString());
        }

        private void CreateLocationRefs(int projectId, User user, XmlElement userElement)
        {
            // Holds site ids already written, because one site can appear on several role rows.
            // For example, rows (project 1, site 5), (project 1, site 5), (project 2, site 6) with
            // projectId 1 give a single LocationRef for site 5.
            var siteList = new Hashtable();

            foreach (UserSetupDataSet.UserRoleProjectSiteRow row in user.DataSet.UserRoleProjectSite)
            {
                if (row.ProjectId == projectId && !siteList.Contains(row.SiteId))
                {
                    var node = CreateElement(userElement, "LocationRef");
                    SetAttribute(node, "LocationOID", GetOID(CdiscOIDType.Location, row.SiteId));
                    siteList.Add(row.SiteId, null);
                }
            }
        }

        private void CreateRoles(int projectId, User user, XmlElement userElement)
        {
            foreach (UserSetupDataSet.UserRoleProjectRow row in user.DataSet.UserRoleProject)
            {
                if (row.ProjectId == projectId)
                {
                    var node = CreateElement(userElement, "Role");
                    SetAttribute(node, "RoleType", "Project");
                    SetAttribute(node, "RoleId", row.RoleId);
                }
            }

            // Unlike CreateLocationRefs this loop does not de-duplicate, so two roles at one site
            // give two ProjectSite Role elements with the same SiteId.
            foreach (UserSetupDataSet.UserRoleProjectSiteRow row in user.DataSet.UserRoleProjectSite)
            {
                if (row.ProjectId == projectId)
                {
                    var node = CreateElement(userElement, "Role");
                    SetAttribute(node, "RoleType", "ProjectSite");
                    SetAttribute(node, "RoleId", row.RoleId);
                    SetAttribute(node, "SiteId", row.SiteId);
                }
            }
        }
    }
}
