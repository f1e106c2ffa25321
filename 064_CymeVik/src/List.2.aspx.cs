/*
 * Shows the users of one customer and lets an administrator delete them or go back to system
 * administration. The user list comes from the data cache. Its loader gets the customer and user
 * type that GetDataCacheParameters adds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Business.Security;
using CymeVik.Business.UserNS;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Security;
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.Navigation.Pages;
using CymeVik.Common.Core.Security.RoleManagement;

public partial class Users_List : BasePage
{
    #region Constructor

    public Users_List()
    {
        ResetPageHistory = false;
    }

    #endregion

    #region Events

    public List<User> UserList_GetData()
    {
        // The cached list is copied with ToList, so callers get a new list rather than the cached
        // instance.
        return DataCache.GetCachedObject<int, List<User>>(CymeVik.Web.UI.DataLoaders.UsersDataLoaders.GetUsersForCustomer).ToList<User>();
    }

    protected override IDictionary GetDataCacheParameters()
    {
        IDictionary parameters = ContextManager.Current.GetGlobalParameters();
        // The cache loader gets these values: the customer from the page parameters and the
        // CymeVik user type.
        parameters["customerId"] = PageParameters.Get<int>("CustomerId");
        parameters["userType"] = UserType.CymeVik;
        return parameters;
    }

    protected void UserList_Delete(int entityId, object sender, EventArgs e)
    {
        UserManager.Delete(entityId);
        // The cached list is dropped before rebinding, so the reload leaves out the deleted user.
        DataCache.Remove(CymeVik.Web.UI.DataLoaders.UsersDataLoaders.GetUsersForCustomer);
        ReDataBind();
    }

    protected void BackButton_Click(object sender, EventArgs e)
    {
        PageLinks.SystemAdministration.Index.UrlCreator().Redirect();
    }

    #endregion
}
