using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Collections.Generic;
using System.Web.Profile;
using CymeVik.Business.UserNS;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.UI;
using CymeVik.Web.UI.Controls;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Web.UI.Controls.Standard;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.Security;

/// <summary>
/// Code file for page user control: /_Page_Controls_UserAccount/Controls/RoleLists.ascx
/// This module is a UserControl for managing a User's roles.
/// </summary>
public class Account_Controls_RoleLists : EntityUserControl<User>
{
    #region Controls

    protected UserRoleListView ListView;

    #endregion

    #region Overridden Methods

    /// <summary>
    /// Call this method to bind our data to controls
    /// </summary>
    public override void DataBind()
    {
        // convert roles list to localized strings and databind
        ListView.DataSource = GetLocalizedRoles();
        // DataSource has to be set before the base call, because base.DataBind binds the list view
        // along with the other children.
        base.DataBind();
    }

    #endregion

    #region Delegates

    /// <summary>
    /// Returns whether or not a user has a role
    /// </summary>
    /// <param name="roleId"></param>
    /// <returns></returns>
    protected bool HasRole(int roleId)
    {
        // Called from the list markup for each row to decide whether that role's box starts
        // checked.
        UserRole role = UserRole.GetSystemRole(roleId);
        return Entity.HasSystemRole(role);
    }

    /// <summary>
    /// Updates a user's roles
    /// </summary>
    protected void HasRole_Checked(object sender, EventArgs e)
    {
        // Every row is written back, not only the box that changed, so the entity ends up matching
        // all the checkboxes on screen.
        foreach (ListViewDataItem dataItem in ListView.Items)
        {
            // Data key 0 holds the role id, matching the id used by HasRole.
            int roleId = ListView.GetDataKey<int>(dataItem, 0);
            
            // Find whether or not the role has been checked
            System.Web.UI.WebControls.CheckBox checkbox = ((System.Web.UI.WebControls.CheckBox)dataItem.FindControl("HasRole"));
            bool hasRole = checkbox.Checked;
            UserRole role = UserRole.GetSystemRole(roleId);
            Entity.SetGlobalOrSystemLevelRole(role, hasRole);
        }
    }
    #endregion

    /// <summary>
    /// Call this to disallow / allow session user to remove system administration to your own profile
    /// </summary>
    protected bool CanRemoveSystemAdministrationRole
    {
        get
        {
            // Is false when the edited user is the signed-in user, so the markup can keep people
            // from removing their own system administration role.
            return Entity.UserId != UserId;
        }
    }

    #region Helpers

    /// <summary>
    /// The list starts empty and nothing in this file adds to it, so the filter in
    /// GetLocalizedRoles excludes nothing here.
    /// </summary>
    private readonly IList<UserRoleEnum> _ignoreRoles = new List<UserRoleEnum>();

    protected override void OnPreRender(EventArgs e)
    {
        base.OnPreRender(e);
        // Rebinding on postback runs after the checkbox events have changed the entity, so the
        // list shows the updated roles.
        if (IsPostBack)
        {
            ReDataBind();
        }
    }


    /// <summary>
    /// Returns an enumerator list of roles for our database from the role stored in our resource file
    /// </summary>
    private IList<UserRoleEnum> GetLocalizedRoles()
    {
        SessionManager sessionManager = ContextManager.Current.SessionManager;
        // Global roles are offered only to a session user who holds system administration on some
        // project; everyone else sees only system roles.
        bool includeGlobalRole = CymeVikPrincipal.Current.SecurityContext.HasPermissions(permissions: UserPermission.SystemAdministration);
        IEnumerable<UserRoleEnum> roles = UserRoleEnum.RolesDictionary.Values.Where(r => r.IsRole && !(_ignoreRoles.Contains(r)) && (r.RoleType == RoleType.Customer || (includeGlobalRole && r.RoleType == RoleType.Global)));
        List<UserRoleEnum> userRoleEnums = roles.ToList();

        IDictionary<int, string> roleList = ApplicationContext.ResourceProvider.GetList<int>(ResourceType.EntityList, "UserRole");
        List<UserRoleEnum> localizedRoles = new List<UserRoleEnum>();
        foreach (UserRoleEnum role in userRoleEnums)
        {
            // Every listed role must have an entry in the UserRole resource list, or the
            // dictionary lookup throws KeyNotFoundException.
            UserRoleEnum localizedRole = role.CreateLocalizedRole(roleList[role.IntValue]);
            localizedRoles.Add(localizedRole);
        }
        return localizedRoles;
    }

    #endregion
}
