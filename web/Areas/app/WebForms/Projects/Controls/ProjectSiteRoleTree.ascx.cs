/*
 * Builds a checkbox tree for granting a user's roles in the current project: one top node per role
 * and, for site-scoped roles, one child node per project site, each checked from the user's
 * existing assignments. The role list is filtered by the project's feature switches and ordered in
 * GetLocalizedRoles. The tree is built only on the first request. After that, each node check is
 * written straight to the user entity through TreeView_NodeCheck. Sites is read both when building
 * the child nodes and when a whole role node is checked, so the same site set drives display and
 * assignment.
 */
using System;

using System.Linq;
using System.Collections.Generic;
using System.Globalization;

using CymeVik.Business.ProjectsNS;
using CymeVik.Business.UserNS;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Constants;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Core.Value;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Constants;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Utils;

using Telerik.Web.UI;

public class Projects_Controls_ProjectSiteRoleTree : EntityUserControl<User> {

    protected RadTreeView TreeView;

    /// <summary>
    /// Rebuilt on every read from the project's switches. With electronic signatures off, Signing
    /// and Unsigning drop out; with randomization off, Randomize and ViewSubjectsTreatment drop
    /// out; without double data entry, SubjectManagementSecondary drops out.
    /// </summary>
    private IList<UserRole> IgnoreRoles {
        get {
            var ignoreRoles = new List<UserRole>();
            if (!Project.UseElectronicSignatures) {
                ignoreRoles.Add(UserRole.Signing);
                ignoreRoles.Add(UserRole.Unsigning);
            }
            if (!Project.UseRandomization) {
                ignoreRoles.Add(UserRole.Randomize);
                ignoreRoles.Add(UserRole.ViewSubjectsTreatment);
            }

            if (!Project.AllowDoubleDataEntry) {
                ignoreRoles.Add(UserRole.SubjectManagementSecondary);
            }

            return ignoreRoles;
        }
    }

    /// <summary>
    /// Project sites come from the data cache through SiteDataLoaders.ListForProject, so repeated
    /// reads in one request go through the same loader key.
    /// </summary>
    private ProjectSiteDataSet.ProjectSiteDataTable Sites {
        get {
            return DataCache.GetCachedObject<int, ProjectSiteDataSet.ProjectSiteDataTable>(SiteDataLoaders.ListForProject, true);
        }
    }

    public override void DataBind() {
        // Nodes are created only on the first request; on postbacks the existing tree is kept,
        // while base.DataBind below still runs on both paths.
        if (!IsPostBack) {
            string image = ResourceContext.ResourceProvider.GetImage(ResourceType.Images, "Role", ImageResolution.R16);

            this.TreeView.CheckBoxes = true;
            foreach (var userRole in GetLocalizedRoles()) {
                User user = base.Entity;
                // The node value carries the role id, which TreeView_NodeCheck parses back to look
                // up the system role.
                var node = new RadTreeNode(userRole.Name, userRole.RoleId.ToString(CultureInfo.InvariantCulture)) {
                    Expanded = true,
                    ImageUrl = image,
                    Value = userRole.RoleId.ToString(CultureInfo.InvariantCulture)
                };

                this.TreeView.Nodes.Add(node);
                if (userRole.RoleType == RoleType.ProjectSite) {
                    this.AddSites(user, userRole, node);
                    // This runs only after AddSites has attached every site child.
                    ControlUtils.CorrectNodeForChildren(node);
                }
                else if (userRole.RoleType == RoleType.Project) {
                    // Project-scoped roles have no children and are checked for the whole project,
                    // so null is passed in place of a site id.
                    node.Checked = base.Entity.HasRole(userRole, base.ProjectId, null);
                }
                else {
                    // GetLocalizedRoles keeps only Project and ProjectSite roles, so this branch
                    // is reached only if that filter and these checks stop matching.
                    throw new Exception("Invalid Role for Project assignment: " + userRole );
                }
            }
        }

        base.DataBind();
    }

    protected void Page_Load(object sender, EventArgs e) {
        // The handler is attached on every load, including postbacks, because event subscriptions
        // do not carry over between requests.
        this.TreeView.NodeCheck += TreeView_NodeCheck;

        // Any postback marks the entity dirty, whether or not a node changed.
        if (IsPostBack) {
            base.ForceDirty();
        }
    }

    /// <summary>
    /// Each child's value is the site id, and its check state comes from the user's assignment of
    /// this role at that site.
    /// </summary>
    private void AddSites(User user, UserRole role, RadTreeNode node) {
        string image = ResourceContext.ResourceProvider.GetImage(ResourceType.Images, "Site", ImageResolution.R16);

        foreach (var site in this.Sites) {
            var siteNode = new RadTreeNode(site.SiteName, site.SiteId.ToString(CultureInfo.InvariantCulture)) {
                Checked = user.HasRole(role, base.ProjectId, site.SiteId),
                Value = site.SiteId.ToString(CultureInfo.InvariantCulture),
                ImageUrl = image
            };

            node.Nodes.Add(siteNode);
        }
    }

    /// <summary>
    /// Returns the allowed Project and ProjectSite roles with localized names: Project Management
    /// first, Publish Reports second, then the rest sorted by Name.
    /// </summary>
    private List<UserRole> GetLocalizedRoles() {
        var localizedRoles = new List<UserRole>();

        List<UserRole> roles =
            UserRole.AllRoles.Where(
                r => !this.IgnoreRoles.Contains(r)
                    && ( r.RoleType == RoleType.Project || r.RoleType == RoleType.ProjectSite ) ).ToList();

        // Localized names are keyed by role id; each kept role must have an entry, or the indexer
        // below throws.
        IDictionary<int, string> localized = ResourceContext.ResourceProvider.GetList<int>(ResourceType.EntityList, "UserRole");

        foreach ( UserRole r in roles ) {
            UserRole localizedRole = r.CreateLocalizedRole( localized[ r.RoleId ] );

            localizedRoles.Add( localizedRole );
        }

        // remove Project Management and Publish Reports and insert them at the beginning so
        // they display in the right order.
        UserRole projectMgmt = localizedRoles.Find(r => r.RoleId == UserRole.ProjectManagement.RoleId);
        UserRole publisher = localizedRoles.Find(r => r.RoleId == UserRole.PublishReports.RoleId);

        // Removing both before sorting keeps them out of the alphabetical part of the list.
        localizedRoles.Remove(projectMgmt);
        localizedRoles.Remove(publisher);

        localizedRoles = localizedRoles.SortCollection("Name");

        // now insert them at the beginning
        localizedRoles.Insert(0, publisher);
        // Inserting at index 0 twice puts the last inserted first: [publisher, ...] becomes
        // [projectMgmt, publisher, ...].
        localizedRoles.Insert(0, projectMgmt);

        return localizedRoles;
    }


    private void TreeView_NodeCheck(object sender, RadTreeNodeEventArgs e) {
        User user = base.Entity;

        // Level 1 is a site under a role node, so the role id comes from the parent and the site
        // id from the node itself.
        if ( e.Node.Level == 1 ) {
            var roleNode = (RadTreeNode)e.Node.Parent;
            int roleId = roleNode.Value.ChangeType<int>();
            int siteId = e.Node.Value.ChangeType<int>();

            var userRole = UserRole.GetSystemRole(roleId);
            user.SetProjectSiteRole(userRole, base.ProjectId.Value, siteId, e.Node.Checked);

            // The parent role node is recomputed after one of its sites changes.
            ControlUtils.CorrectNodeForChildren(roleNode);
            return;
        }

        // Level 0 is a role node; its value is parsed as a role id.
        UserRole role = UserRole.GetSystemRole( e.Node.Value.ChangeType<int>() );

        if ( role.RoleType == RoleType.Project ) {
            user.SetProjectRole(role, base.ProjectId.Value, e.Node.Checked);
            return;
        } else if ( role.RoleType == RoleType.ProjectSite ) {
            // Checking a site-scoped role node applies the same checked state to every project
            // site, then the children are synced to the parent.
            foreach ( var site in this.Sites ) {
                user.SetProjectSiteRole( role, base.ProjectId.Value, site.SiteId, e.Node.Checked );
            }

            ControlUtils.CorrectChildrenForNode(e.Node);
            return;
        }

        throw new Exception( "Should never get here for role: " + role );

    }
}
