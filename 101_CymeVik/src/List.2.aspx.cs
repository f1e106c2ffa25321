/*
 * Page that lists customer users from a cached list. Deleting a user evicts that cache entry and
 * rebinds, so the list reloads without the deleted user.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.Security;
using CymeVik.Business.UserNS;
using CymeVik.Common.Core.Enums;
using CymeVik.Core.Utils;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Navigation;

using CymeVik.Core.Caches;

using CymeVik.Web.UI.Controls;

public partial class Users_List : BasePage
{
    public Users_List()
    {
        ResetPageHistory = false;
    }

    public List<Users> UserList_GetData()
    {
        return DataCache.GetCachedObject(UsersDataLoaders.GetUserList).ToList();
    }

    protected override IDictionary GetDataCacheParameters()
    {
        var parameters = ContextManager.Current.GetGlobalParameters();
        // Adds the CustomerId page parameter and a fixed user type to the global parameters handed
        // to the data cache.
        parameters["customerId"] = PageParameters.Get<int>("CustomerId");
        parameters["userType"] = UserType.CymeVikCustomer;
       return parameters;
    }
    protected void UserList_Delete(int entityId, object sender, EventArgs e)
    {
        UserManager.Delete(entityId);
        // Eviction must come before ReDataBind, or the rebind reads the stale cached list that
        // still holds the deleted user.
        DataCache.Remove(UsersDataLoaders.GetUserList);
        ReDataBind();
    }
}
