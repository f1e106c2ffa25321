/*
 * Backs a system administration page whose grids show customers, users, authenticated sessions,
 * web batch logs and database settings, and whose buttons lock, unlock or restart the application
 * and reload the help URL map. The lock is a flag in application state, so every request and
 * session in the app domain sees it until it is changed. Customer and user lists are read from the
 * page's data cache. After a delete in the store, the cached list is edited in place and the grid
 * rebound, so the list is not reloaded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Business.Batch;
using CymeVik.Business.Customers;
using CymeVik.Business.Security;
using CymeVik.Business.UserNS;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Dao.Batch;
using CymeVik.Web.UI.Controls.Toolbar;
using CymeVik.Web.UI.Core.SessionManagement;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Navigation.Pages;
using Core = CymeVik.Web.UI.Core;

public partial class SystemAdministration_Default : Core.Pages.BasePage
{
    protected bool IsApplicationLocked
    {
        get
        {
            // A missing entry casts to null and reads as unlocked, so only a stored true reports
            // the application as locked.
            bool? isApplicationLocked = (bool?)Context.Application["IsApplicationLocked"];
            return isApplicationLocked != null && (bool)isApplicationLocked;
        }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
    }

    protected override IDictionary GetDataCacheParameters()
    {
        return Core.ContextManager.Current.GetGlobalParameters();
    }

    protected List<Customer> CustomerList_GetData()
    {
        return DataCache.GetCachedObject<List<Customer>>(CustomerDataLoaders.CustomerList);
    }

    protected void CustomerList_DeleteItem(int entityId, object sender, EventArgs e)
    {
        CustomerManager.DeleteCustomer(entityId);
        // The cached list is fixed up after the store delete so the rebind no longer shows the
        // row; if no customer matches, Find returns null and Remove just returns false.
        var customers = DataCache.GetCachedObject<List<Customer>>(CustomerDataLoaders.CustomerList);
        var customer = customers.Find(c => c.CustomerId == entityId);
        customers.Remove(customer);
        CustomerList.ReDataBind();
    }

    protected ICymeVikDbSettings Configuration_GetData()
    {
        return ApplicationContext.CymeVikDbSettings;
    }

    protected void RestartApplicationButton_Click(object sender, EventArgs e)
    {
        ApplicationContext.RestartApplication();

        // The redirect to logout comes after the restart, so the current user has to sign in
        // again.
        PageLinks.Account.Logout.UrlCreator().Redirect();
    }
    
    protected List<SessionStateDetails> SessionList_GetData()
    {
        // Only show authenticated users
        var sessionList = new List<SessionStateDetails>(CymeVikSessionStateModule.Instance.GetSessionDetailsList());
        // Entries are removed from a new list built from the module's details, so the module's own
        // collection is left unchanged.
        sessionList.RemoveAll(s => s.AuthorizationContext == null);
        return sessionList;
    }

    protected void LockApplicationButton_Click(object sender, EventArgs e)
    {
        Context.Application["IsApplicationLocked"] = true;
        // Redirecting back to the index page reloads it, so IsApplicationLocked reflects the flag
        // just set.
        PageLinks.SystemAdministration.Index.UrlCreator().Redirect();
    }

    protected void UnLockApplicationButton_Click(object sender, EventArgs e)
    {
        Context.Application["IsApplicationLocked"] = false;
        PageLinks.SystemAdministration.Index.UrlCreator().Redirect();
    }

    protected List<Users> UserList_GetData()
    {
        return DataCache.GetCachedObject<List<Users>>(UsersDataLoaders.GetAllUsers);
    }

    protected void ReloadHelpUrlMapButton_Click(object sender, EventArgs e)
    {
        ApplicationContext.HelpUrlMap.Initialize();
    }

    protected void UserList_Delete(int entityId, object sender, EventArgs e)
    {
        UserManager.Delete(entityId);
        var users = DataCache.GetCachedObject<List<Users>>(UsersDataLoaders.GetAllUsers);
        // RemoveAll makes a missing id a no-op and drops every row with that id.
        users.RemoveAll(u => u.UserId == entityId);
        UserList.ReDataBind();
    }

    protected List<BatchLog> BatchLog_GetData()
    {
        return BatchLogDAO.GetBatchLogList(BatchLogType.Web).ToList();
    }
}
