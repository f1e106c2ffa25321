/*
 * Shows and edits a user's system roles as a list of check boxes. DataBind fills the list with
 * roles filtered by what the current session may see and relabels them with localized names. After
 * each postback, OnPreRender rebinds so the list reflects changes made during event handling. The
 * checked handler walks every row and writes each box's state back to the entity as a role grant
 * or removal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.WebControls;
using CymeVik.Business.UserNS;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Env;
using CymeVik.Web.UI.Core.UserControls;

public partial class Account_Controls_RoleLists : EntityUserControl<User>
{
    /// <summary>
    /// Roles that GetLocalizedRoles leaves out of the list.
    /// </summary>
    private readonly IList<SystemRole> _ignoreRoles = new List<SystemRole>();
    protected UserRoleListView ListView;
    protected CheckBox HasRole;

    public override void DataBind()
    {
        ListView.DataSource = GetLocalizedRoles();
        base.DataBind();
    }

    protected bool DoesHasRole(UserRole userRole)
    {
        SystemRole systemRole = SystemRole.GetSystemRole(userRole);
        return Entity.HasSystemRole(systemRole);
    }

    /// <summary>
    /// Every row is applied, not only the box that raised the event, so each listed role on the
    /// entity ends up matching its box.
    /// </summary>
    protected void HasRole_Checked(object sender, EventArgs e)
    {
        foreach (ListViewDataItem item in ListView.Items)
        {
            // The row's first data key holds the UserRole value as an int; it is cast back to find
            // the system role.
            int userRoleAsUID = ListView.GetDataKey<int>(item, 0);
            CheckBox check = (CheckBox)item.FindControl("HasRole");
            bool checkedState = check.Checked;
            SystemRole systemRole = SystemRole.GetSystemRole((UserRole)userRoleAsUID);
            Entity.SetGlobalOrSystemLevelRole(systemRole, checkedState);
        }
    }

    protected bool CanRemoveSystemAdministrationRole
    {
        // True only when the edited user differs from the signed-in user.
        get { return !(Entity.UserId == SessionManager.AuthorizationContext.UserId); }
    }

    protected override void OnPreRender(EventArgs e)
    {
        base.OnPreRender(e);
        // Rebinding after postback events lets role changes made in HasRole_Checked show in the
        // rendered list.
        if (IsPostBack) { ReDataBind(); }
    }

    private List<SystemRole> GetLocalizedRoles()
    {
        SessionManager sessionManager = ContextManager.Current.SessionManager;
        // Global roles appear only when the session holds system administration for some project.
        // Non-global roles appear unless they are ignored.
        bool includeGlobalRole = sessionManager.AuthorizationContext.HasRoleForAnyProject(CymeVik.Common.Core.Enums.SystemRole.SystemAdministration);
        IEnumerable<SystemRole> roles = SystemRole.AllRoles
            .Where(r => !_ignoreRoles.Contains(r)
                        && (r.RoleType == RoleType.NonGlobal
                            || (includeGlobalRole && r.RoleType == RoleType.Global)));
        List<SystemRole> systemRoles = roles.ToList();
        // Localized names keyed by role id. Each listed role is looked up here by its RoleId.
        IDictionary<int, string> roleTypes = ApplicationContext.ResourceProvider.GetList<int>(ResourceType.ListItem, "UserRole");
        List<SystemRole> localizedRoles = new List<SystemRole>();
        foreach (SystemRole systemRole in systemRoles)
        {
            SystemRole localizedRole = systemRole.CreateLocalizedRole(roleTypes[systemRole.RoleId]);
            localizedRoles.Add(localizedRole);
        }
        return localizedRoles;
    }
}
