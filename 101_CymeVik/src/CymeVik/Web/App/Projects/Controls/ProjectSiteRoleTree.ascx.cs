using System;
using System.Collections.Generic;
using CymeVik.Business.UserNS;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Common.Core.Applications;
using Telerik.Web.UI;
using System.Linq;
using CymeVik.Business.ProjectsNS;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Utils;
using CymeVik.Data.Xsd;
using CymeVik.Common.Core;
using CymeVik.Core;

namespace CymeVik.Web.App.Projects.Controls
{
    /// <summary>
    /// Displays a tree of checkboxes with the following:
    /// All project assignable roles.
    /// The globally assignable roles have all the sites of the project as child nodes.
    /// </summary>
    public partial class ProjectSiteRoleTree : EntityUserControl<User>
    {
        /// <summary>
        /// these system roles will not be added onto the project assignable roles treeview
        /// </summary>
        private IList<SystemRole> IgnoreRoles
        {
            // The list is rebuilt on every read from the current project settings. It is also read
            // once per role inside the filter in GetLocalizedRoles.
            get
            {
                var list = new List<SystemRole>();
                // Signing roles are hidden when the project does not use electronic signatures.
                if (!ProjectValue.UseElectronicSignatures)
                {
                    list.Add(SystemRole.Signing);
                    list.Add(SystemRole.Unsigning);
                }

                if (!ProjectValue.UseRandomization)
                {
                    list.Add(SystemRole.Randomize);
                    list.Add(SystemRole.ViewSubjectsTreatment);
                }

                if (!ProjectValue.AllowSubjectsToLogin)
                {
                    list.Add(SystemRole.SubjectAdministration);
                }

                if (!ProjectValue.AllowDoubleDataEntry)
                {
                    list.Add(SystemRole.SubjectManagementSecondary);
                }

                return list;
            }
        }

        private Project ProjectValue
        {
            // The project comes from the page data cache and is loaded on first use.
            get { return DataCache.GetCachedObject<int, int, int, Project>(ProjectDataLoaders.Project, true); }
        }

        private ProjectSiteDataSet.ProjectSiteDataTable Sites
        {
            get { return DataCache.GetCachedObject<int, ProjectSiteDataSet.ProjectSiteDataTable>(SiteDataLoaders.ListForProject, true); }
        }
        
        public override void DataBind()
        {
            // The tree is built only on the first request. On postbacks the nodes and their check
            // state come back from view state, so rebuilding them would duplicate nodes.
            if (!IsPostBack)
            {
                TreeView.CheckBoxes = true;

                foreach (var role in GetLocalizedRoles())
                {
                    var node = new RadTreeNode(role.Name, role.RoleId.ToString());
                    node.Expanded = true;
                    node.ImageUrl = ApplicationContext.ResourceProvider.GetImage(ResourceType.Icon, "Role", ImageResolution.Size16);
                    node.Value = role.RoleId.ToString();
                    TreeView.Nodes.Add(node);

                    // Globally assignable roles are granted per site. The role node's own check
                    // state is therefore derived from its site children.
                    if (role.RoleType == RoleType.GloballyAssignable)
                    {
                        // add sites
                        AddSites(role, node);
                        ControlUtils.CorrectNodeForChildren(node);
                    }
                    else if (role.RoleType == RoleType.ProjectLevel)
                    {
                        // A project-level role has no children, so its check state is read
                        // straight from the user.
                        node.Checked = Entity.HasRole(role, ProjectId);

                        // Do not allow the user to remove their own Project Manager role.
                        if (role.RoleId == SystemRole.ProjectManagement.RoleId)
                        {
                            // The project manager role is locked only when the edited user is the
                            // current user.
                            node.Enabled = Entity.UserId != UserId;
                        }
                    }
                    else
                    {
                        // GetLocalizedRoles only returns project-level and globally assignable
                        // roles, so any other type means the role set and this method disagree.
                        throw new Exception(
                            "Invalid Role for Project assignment: " + role);
                    }
                }
            }
            
            base.DataBind();
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // The handler is wired on every load, because event subscriptions are not kept across
            // postbacks.
            TreeView.NodeCheck += TreeView_NodeCheck;
        }

        /// <summary>
        /// Generate child nodes based on the sites that exist for this role
        /// </summary>
        private void AddSites(SystemRole role, RadTreeNode node)
        {
            foreach (var s in Sites)
            {
                var n = new RadTreeNode(s.SiteName, s.SiteId.ToString());
                // Each site node is checked when the user holds this role for that site in this
                // project.
                n.Checked = Entity.HasRole(role, ProjectId, s.SiteId);

                n.Value = s.SiteId.ToString();
                n.ImageUrl = ApplicationContext.ResourceProvider.GetImage(ResourceType.Icon, "Site", ImageResolution.Size16);

                node.Nodes.Add(n);
            }
        }

        /// <summary>
        /// Returns all localized roles that can be assigned per project - globally assignable and project level.
        /// </summary>
        private List<SystemRole> GetLocalizedRoles()
        {
            // Only roles not hidden by project settings and of the two assignable types are shown.
            var sysRoles = SystemRole.AllRoles.Where(r => (!IgnoreRoles.Contains(r) && (r.RoleType == RoleType.ProjectLevel || r.RoleType == RoleType.GloballyAssignable))).ToList();

            IDictionary<int, string> resourceRoles = ApplicationContext.ResourceProvider.GetList<int>(ResourceType.Text, "UserRole");

            var localizedList = new List<SystemRole>();

            foreach (var role in sysRoles)
            {
                // Every shown role needs an entry in the UserRole text resource, because the
                // indexer throws when the key is missing.
                var localized = role.CreateLocalizedRole(resourceRoles[role.RoleId]);

                localizedList.Add(localized);
            }

            //Move the project management and publish reports roles to the top of the sorted list.
            var projMgmtRole = localizedList.Find(r => r.RoleId == SystemRole.ProjectManagement.RoleId);
            var publishRole = localizedList.Find(r => r.RoleId == SystemRole.PublishReports.RoleId);

            localizedList.Remove(projMgmtRole);
            localizedList.Remove(publishRole);
            // The remaining roles are sorted by their localized name.
            localizedList = LinqUtils.SortCollection(localizedList, "Name");

            // Publish is inserted first and project management second, so project management ends
            // up on top, followed by publish reports.
            localizedList.Insert(0, publishRole);
            localizedList.Insert(0, projMgmtRole);

            return localizedList;
        }

        /// <summary>
        /// Updates the user's roles when a node is checked or unchecked
        /// </summary>
        private void TreeView_NodeCheck(object sender, RadTreeNodeEventArgs e)
        {
            // Level 1 nodes are site children of a globally assignable role. Level 0 nodes are
            // roles.
            if (e.Node.Level == 1)
            {
                //its getting checked on site level
                var roleNode = (RadTreeNode)e.Node.Parent;
                var roleID = TypeConvert.ChangeType<int>(roleNode.Value);
                var siteID = TypeConvert.ChangeType<int>(e.Node.Value);

                var role = SystemRole.GetSystemRole((UserRole)roleID);
            
                Entity.SetProjectSiteRole(role, ProjectId.Value, siteID, e.Node.Checked);

                // After a single site changes, the parent role node's state is recomputed from its
                // children.
                ControlUtils.CorrectNodeForChildren(roleNode);
            }
            else
            {
                //its getting checked on role level
                var roleID = TypeConvert.ChangeType<int>(e.Node.Value);
                var role = SystemRole.GetSystemRole((UserRole)roleID);

                if (role.RoleType == RoleType.ProjectLevel)
                {
                    //save the role check now
                    Entity.SetProjectRole(role, ProjectId.Value, e.Node.Checked);
                }
                else if (role.RoleType == RoleType.GloballyAssignable)
                {
                    //this is special case since the role is globally assignable.
                    //set the value for the role on all sites
                    foreach (var s in Sites)
                    {
                        // Checking the role node grants or removes the role on every site of the
                        // project.
                        Entity.SetProjectSiteRole(role, ProjectId.Value, s.SiteId, e.Node.Checked);
                    }
                    // The site nodes are updated to match the role node that was just toggled.
                    ControlUtils.CorrectChildrenForNode(e.Node);
                }
                else
                {
                    throw new Exception("Should never get here for role: " + role);
                }
            }
        }
    }
}
