/*
 * Shows a checkbox tree that assigns a user's project and project-site roles, built only on the
 * first request. Top-level nodes are roles; roles scoped to sites get one child node per project
 * site. The role list is filtered by project settings, localized, sorted by name, and then two
 * roles are pinned at the top. Checking a node writes the change straight onto the Entity user. A
 * site node sets that one site's role, a site-role node sets it for every site, and a project-role
 * node sets the project role. The project and its sites are read through DataCache.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using CymeVik.Business.ProjectsNS;
using CymeVik.Business.UserNS;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Utils;

using Telerik.Web.UI;

using System.Web.Profile;

using ASP;

public partial class Projects_Controls_ProjectSiteRoleTree: EntityUserControl<User>
{
	protected new DefaultProfile Profile { get { return (DefaultProfile)Context.Profile; } }
	protected new global_asax ApplicationInstance { get { return (global_asax)Context.ApplicationInstance; } }

	/// <summary>
	/// Gets the ignore roles.
	/// </summary>
	/// <value>The ignore roles.</value>
	private IList<UserRoleEnum> IgnoreRoles
	{
		// The list is rebuilt on every read, and the role query reads it once for each candidate
		// role. For example, a project without electronic signatures or randomization hides
		// SIGNING, UNSIGNING, RANDOMIZE and VIEW_SUBJECTS_TREATMENT.
		get
		{
			var list = new List<UserRoleEnum>();

			if (!ProjectValue.UseElectronicSignatures)
			{
				list.Add(UserRoleEnum.SIGNING);
				list.Add(UserRoleEnum.UNSIGNING);
			}

			if (!ProjectValue.UseRandomization)
			{
				list.Add(UserRoleEnum.RANDOMIZE);
				list.Add(UserRoleEnum.VIEW_SUBJECTS_TREATMENT);
			}

			if (!ProjectValue.AllowSubjectsToLogin)
			{
				list.Add(UserRoleEnum.SUBJECT_ADMINISTRATION);
			}

			if (!ProjectValue.AllowDoubleDataEntry)
			{
				list.Add(UserRoleEnum.SUBJECT_MANAGEMENT_SECONDARY);
			}

			return list;
		}
	}

	/// <summary>
	/// Gets the project.
	/// </summary>
	/// <value>The project.</value>
	private Project ProjectValue { get { return DataCache.GetCachedObject<int, int, int, Project>(ProjectDataLoaders.Project, true); } }

	/// <summary>
	/// Gets the sites.
	/// </summary>
	/// <value>The sites.</value>
	private ProjectSiteDataSet.ProjectSiteDataTable Sites { get { return DataCache.GetCachedObject<int, ProjectSiteDataSet.ProjectSiteDataTable>(SiteDataLoaders.ListForProject, true); } }

	protected RadTreeView TreeView;

	#region DataBind

	/// <summary>
	/// DataBind override
	/// </summary>
	public override void DataBind()
	{
		// Nodes are created only on the first request. On postbacks, the tree relies on keeping
		// its nodes and checked states across requests.
		if (!IsPostBack)
		{
			TreeView.CheckBoxes = true;

			foreach (UserRoleEnum role in GetLocalizedRoles())
			{
				var roleNode = new RadTreeNode(role.Name, role.RoleId.ToString());
				roleNode.Expanded = true;
				roleNode.ImageUrl = ApplicationContext.ResourceProvider.GetImage(ResourceType.Icon, "Role", ImageResolution.Themed);
				roleNode.Value = role.RoleId.ToString();
				TreeView.Nodes.Add(roleNode);

				// Site-scoped roles carry no checked state of their own. Their checks live on the
				// per-site children, which are passed to ControlUtils once they are added.
				if (role.RoleType == RoleType.ProjectSite)
				{
					AddSites(role, roleNode);

					ControlUtils.CorrectNodeForChildren(roleNode);
				}
				else if (role.RoleType == RoleType.Project)
				{
					roleNode.Checked = Entity.HasRole(role, ProjectId, null);

					// When the edited user is the current user, the project-management node is
					// disabled, so that user cannot change it for themselves.
					if (role.RoleId == UserRoleEnum.PROJECT_MANAGEMENT.RoleId)
					{ roleNode.Enabled = Entity.UserId.Value != UserId; }
				}
				else { throw new Exception("Invalid Role for Project assignment: " + role); }
			}
		}

		base.DataBind();
	}

	#endregion

	#region Page_Load

	/// <summary>
	/// Page Load
	/// </summary>
	protected void Page_Load(object sender, EventArgs e)
	{
		// The handler is attached on every load, including postbacks, so the NodeCheck event
		// raised by a postback reaches TreeView_NodeCheck.
		TreeView.NodeCheck += TreeView_NodeCheck;
	}

	#endregion

	#region AddSites

	/// <summary>
	/// Adds the sites.
	/// </summary>
	/// <param name="role">The role.</param>
	/// <param name="node">The node.</param>
	private void AddSites(UserRoleEnum role, RadTreeNode node)
	{
		foreach (ProjectSiteDataSet.ProjectSiteRow site in Sites)
		{
			var siteNode = new RadTreeNode(site.SiteName, site.SiteId.ToString());
			siteNode.Checked = Entity.HasRole(role, ProjectId, site.SiteId);
			siteNode.Value = site.SiteId.ToString();
			siteNode.ImageUrl = ApplicationContext.ResourceProvider.GetImage(ResourceType.Icon, "Site", ImageResolution.Themed);
			node.Nodes.Add(siteNode);
		}
	}

	#endregion

	#region GetRoles

	/// <summary>
	/// Returns the roles.
	/// </summary>
	/// <returns></returns>
	private List<UserRoleEnum> GetLocalizedRoles()
	{
		// Only roles that are roles, are not ignored by the project's settings and are scoped to a
		// project or a project site are kept.
		var roles = from r in UserRoleEnum.RolesDictionary.Values
						where r.IsRole &&
									!IgnoreRoles.Contains(r) &&
									(r.RoleType == RoleType.Project || r.RoleType == RoleType.ProjectSite)
						select r;

		var localizedRoles = roles.ToList();

		var localizedRolesD = ApplicationContext.ResourceProvider.GetList<int>(ResourceType.Label, "UserRole");

		var newRoles = new List<UserRoleEnum>();

		foreach (UserRoleEnum role in localizedRoles)
		{
			// The localized name is looked up by the role's integer value.
			var localRole = role.CreateLocalizedRole(localizedRolesD[role.IntValue]);
			newRoles.Add(localRole);
		}

		//Fix Position

		var adminRole = newRoles.Find(r => r.RoleId == UserRoleEnum.PROJECT_MANAGEMENT.RoleId);
		var signingRole = newRoles.Find(r => r.RoleId == UserRoleEnum.PUBLISH_REPORTS.RoleId);

		// Both pinned roles are taken out so the name sort does not move them.
		newRoles.Remove(adminRole);
		newRoles.Remove(signingRole);

		//Sort Collection
		newRoles = LinqUtils.SortCollection(newRoles, "Name");

		//Set to the top of the list
		newRoles.Insert(0, signingRole);
		// Publish reports is inserted at index 0 first, and then project management is inserted at
		// index 0 in front of it. The final order is project management, then publish reports,
		// then the rest by name.
		newRoles.Insert(0, adminRole);

		return newRoles;
	}

	#endregion

	#region TreeView_NodeCheck

	/// <summary>
	/// Handles the NodeCheck event of the TreeView control.
	/// </summary>
	/// <param name="sender">The source of the event.</param>
	/// <param name="e">The <see cref="Telerik.Web.UI.RadTreeNodeEventArgs"/> instance containing the event data.</param>
	private void TreeView_NodeCheck(object sender, RadTreeNodeEventArgs e)
	{
		// Level 1 is a site node under a role node. Its parent's Value holds the role id, and its
		// own Value holds the site id.
		if (e.Node.Level == 1)
		{
			var parentNode = (RadTreeNode)e.Node.Parent;
			var roleId = TypeConvert.ChangeType<int>(parentNode.Value);
			var siteId = TypeConvert.ChangeType<int>(e.Node.Value);

			var role = UserRoleEnum.GetRoleFromId(roleId);

			Entity.SetProjectSiteRole(role, ProjectId.Value, siteId, e.Node.Checked);

			ControlUtils.CorrectNodeForChildren(parentNode);
		}
		else
		{
			var roleId = TypeConvert.ChangeType<int>(e.Node.Value);
			var role = UserRoleEnum.GetRoleFromId(roleId);

			if (role.RoleType == RoleType.Project)
			{ Entity.SetProjectRole(role, ProjectId.Value, e.Node.Checked); }
			else if (role.RoleType == RoleType.ProjectSite)
			{
				// Checking or unchecking a site-scoped role node applies that state to every site
				// of the project. The child checkboxes are then updated through ControlUtils.
				foreach (ProjectSiteDataSet.ProjectSiteRow site in Sites)
				{ Entity.SetProjectSiteRole(role, ProjectId.Value, site.SiteId, e.Node.Checked); }

				ControlUtils.CorrectChildrenForNode(e.Node);
			}
			else { throw new Exception("Should never get here for role: " + role); }
		}
	}

	#endregion
}
