/*
 * Edits the role assignments of the user selected by the "userIdBeingManaged" cache parameter.
 * OnSave writes the user through UserManager, and when that user is the one signed in, it clears
 * their cached login result in CymeVikWebApiCache.
 */
using System.Collections;
using System.Collections.Generic;

using CymeVik.Business.Managers;
using CymeVik.Business.UserNS;
using CymeVik.Common.Core;
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.Controls.Toolbar;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Navigation.Pages;
using CymeVik.Web.UI.Security;

public class Projects_UserRoleAssignment : UpdateEntityBasePage<User>
{
    public bool IsReadOnly
    {
        // The built ProjectValue knows no master/slave projects (IsSlave), so none is read-only here.
        get { return false; }
    }

    public override bool OnSave()
    {
        var user = Entity;

        UserManager.UpdateData(user);

        // The login result cache is cleared only when the edited user is the signed-in user.
        if (user.UserId == CymeVikPrincipal.Current.UserId)
        {
            CymeVikWebApiCache.Instance.ClearLoginResultCache(user.UserId);
        }

        return true;
    }

    protected override IDictionary GetDataCacheParameters()
    {
        var dictionary = ContextManager.Current.GetGlobalParameters();

        dictionary.Add("userIdBeingManaged", EntityId);

        return dictionary;
    }

    protected override User GetEntity()
    {
        return DataCache.GetCachedObject(UsersDataLoaders.SelectUser);
    }
}
