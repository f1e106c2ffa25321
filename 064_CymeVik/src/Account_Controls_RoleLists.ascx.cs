/*
 * Shows the roles a user can hold as a checkbox list and writes each box's state back onto the
 * User entity. DataBind supplies the project-level roles, plus site-level roles when the viewer
 * holds SystemAdministration on any project, each renamed from the "UserRole" lookup.
 * HasRole_Checked walks the rows and sets or clears the matching role. On postbacks OnPreRender
 * rebinds, so the boxes reflect the entity after the handlers have run.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.WebControls;
using CymeVik.Business.UserNS;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Enums;
using CymeVik.Core.Caches;
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using System.Web.UI;

public class Account_Controls_RoleLists : EntityUserControl<User>
{
    /// <summary>
    /// Roles left out of GetLocalizedRoles; the list starts empty.
    /// </summary>
    private readonly IList<SystemRole> _ignoreRoles = new List<SystemRole>();

    protected UserRoleListView ListView;

    protected CheckBox HasRole;

    protected bool CanRemoveSystemAdministrationRole
    {
        // False when the user being edited is the signed-in user.
        get { return !(Entity.UserId == SessionManager.AuthorizationContext.UserId); }
    }

    public override void DataBind()
    {
        ListView.DataSource = GetLocalizedRoles();
        base.DataBind();
    }

    protected bool DoesHasRole(UserRole userRole)
    {
        var systemRole = SystemRole.GetSystemRole(userRole);
        return Entity.HasSystemRole(systemRole);
    }

    protected void HasRole_Checked(object sender, System.EventArgs e)
    {
        // Every row is processed, not only the box that raised the event, so each listed role is
        // set to match its box.
        foreach (ListViewItem item in ListView.Items)
        {
            // The first data key holds the role id, which is cast to UserRole to find the
            // SystemRole.
            var roleId = ListView.GetDataKey<int>(item, 0);
            var hasRoleCheckbox = (CheckBox)item.FindControl("HasRole");
            var hasRole = hasRoleCheckbox.Checked;

            var listedRole = SystemRole.GetSystemRole((UserRole)roleId);
            Entity.SetGlobalOrSystemLevelRole(listedRole, hasRole);
        }
    }

    protected override void OnPreRender(System.EventArgs e)
    {
        base.OnPreRender(e);
        if (IsPostBack)
        {
            // Rebinding after the event handlers makes the boxes show the roles now set on the
            // entity.
            ReDataBind();
        }
    }

    private List<SystemRole> GetLocalizedRoles()
    {
        SessionManager sessionManager = ContextManager.Current.SessionManager;
        bool includeGlobalRole = sessionManager.AuthorizationContext.HasRoleForAnyProject(SystemRole.SystemAdministration);
        var localizedRoles = from r in SystemRole.AllRoles
                             where !_ignoreRoles.Contains(r) && (r.RoleType == RoleType.Project || (includeGlobalRole && r.RoleType == RoleType.Site))
                             select r;
        var userRoles = localizedRoles.ToList();

        // Localized role names from the lookup, indexed by role id.
        var roleDictionary = ResourceContext.ResourceProvider.GetList<int>(ResourceType.Lookup, "UserRole");
        var rolesList = new List<SystemRole>();

        foreach (var userRole in userRoles)
        {
            // Each listed role is replaced by one built from its localized name.
            var localizedRole = userRole.CreateLocalizedRole(roleDictionary[userRole.RoleId]);
            rolesList.Add(localizedRole);
        }
        return rolesList;
    }
}
