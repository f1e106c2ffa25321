 /*
  * Backs a system administration page. Data-getter methods feed its customer, user, session and
  * configuration panels, mostly from the page's data cache. Button handlers lock or unlock the
  * application, refresh configuration status, or restart the application and log the current user
  * out. The lock flag lives in application state, so every session shares it, and the handlers
  * that change it call ReDataBind so the page shows the new state.
  */
 using System;
using System.Collections.Generic;
using CymeVik.Business.Customers;
using CymeVik.Common.Core.Applications;
using CymeVik.Web.UI.Controls;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.Core.SessionManagement;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Navigation.Pages;

public partial class SystemAdministration_Default : BasePage
{
    protected void Page_Load(Object sender, EventArgs e)
    {        
    }

    protected bool IsApplicationLocked {
        get {
            // A missing flag reads as false, so the application counts as unlocked until the lock
            // button first sets it.
            return (bool?)System.Web.HttpContext.Current.Application["IsApplicationLocked"] ?? false;
        }
    }

    protected override System.Collections.IDictionary GetDataCacheParameters() {
        return CymeVik.Web.UI.Core.ContextManager.Current.GetGlobalParameters();
    }

    protected List<Customer> CustomerList_GetData() {
        return DataCache.GetCachedObject<List<Customer>>(CustomerDataLoaders.CustomerList);
    }

    protected void CustomerList_DeleteItem(Int32 entityId, Object sender, EventArgs e) {
        CustomerManager.DeleteCustomer(entityId);
        // The cached list is edited in place after the delete, so the rebind below shows the list
        // without the removed customer; if no entry matches, Find returns null and Remove changes
        // nothing.
        List<Customer> customers = DataCache.GetCachedObject<List<Customer>>(CustomerDataLoaders.CustomerList);
        Customer customer = customers.Find(delegate(Customer c) {
                                                    return c.CustomerId == entityId;
                                                });
        customers.Remove(customer);
        CustomerList.ReDataBind();
    }

    protected CymeVik.Common.Core.Applications.ICymeVikSettings Configuration_GetData() {
        return ApplicationContext.CymeVikSettings;
    }

    protected void RestartApplicationButton_Click(Object sender, EventArgs e) {
        ApplicationContext.RestartApplication();
        // After the restart the user is sent to the logout page.
        PageLinks.Account.Logout.UrlCreator().Redirect();
    }

    protected List<SessionStateDetails> SessionList_GetData() {
        // The module's list is copied first, so RemoveAll filters only this local copy.
        List<SessionStateDetails> sessionList = new List<SessionStateDetails>(CymeVikSessionStateModule.Instance.GetSessionDetailsList());
        // Sessions without an authorization context are dropped, leaving only sessions that carry
        // one.
        sessionList.RemoveAll(delegate(SessionStateDetails s) { return s.AuthorizationContext == null; });
        return sessionList;
    }

    protected void LockApplicationButton_Click(Object sender, EventArgs e) {
        System.Web.HttpContext.Current.Application["IsApplicationLocked"] = true;
        ReDataBind();
    }

    protected void UnLockApplicationButton_Click(Object sender, EventArgs e) {
        System.Web.HttpContext.Current.Application["IsApplicationLocked"] = false;
        ReDataBind();
    }
    
    protected void RefreshButton_Click(Object sender, EventArgs e) {
        ApplicationContext.ConfigurationStatus.Refresh();
        ReDataBind();
	}

    protected List<CymeVik.Business.Security.User> UserList_GetData() {
        return DataCache.GetCachedObject<List <CymeVik.Business.Security.User>>(UsersDataLoaders.GetAllUsers);
    }
}
