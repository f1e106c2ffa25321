/*
 * Lists the users of the customer given by the CustomerId page parameter, limited to
 * UserType.Normal through the data cache parameters. The grid data comes from the page data cache.
 * A delete removes the user, drops the cached list and rebinds, so the grid reloads from the store
 * rather than showing the removed user.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.Profile;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business;
using CymeVik.Business.UserNS;
using CymeVik.Business.Security;
using CymeVik.Common;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Controls;
using CymeVik.Web.UI;
using CymeVik.Web.UI.App_Code.Controls.Events;


public partial class Users_List : BasePage {
    
    protected global::CymeVik.Web.UI.Controls.PageDescriptionPanel PageDescriptionPanel1;
    
    protected global::CymeVik.Web.UI.Controls.Toolbar.BackButton BackButton1;
    
    protected global::Users_Controls_List CustomerList;
    
    protected global::CymeVik.Web.UI.Core.UserControls.ActivatableControlPanel ActivatableControlPanel;
    
    protected new global::ASP.global_asax ApplicationInstance {
        get {
            return ((global::ASP.global_asax)(this.Context.ApplicationInstance));
        }
    }
    
    protected new global::System.Web.Profile.DefaultProfile Profile {
        get {
            return ((global::System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }
    
    public Users_List() {
        // Set in the constructor so the value is in place before any page lifecycle code reads it.
        ResetPageHistory = false;
    }
    
    public List<CymeVik.Business.Security.User> UserList_GetData() {
        // ToList returns a new list, so callers that change it leave the cached copy untouched.
        return DataCache.GetCachedObject<int, List<CymeVik.Business.Security.User>>(CymeVik.Web.UI.DataLoaders.UsersDataLoaders.GetUsersForCustomer).ToList();
    }
    
    protected override System.Collections.IDictionary GetDataCacheParameters() {
        IDictionary parameters = ContextManager.Current.GetGlobalParameters();
        
        // The indexer adds the key or overwrites an existing one, so matching global parameters
        // are replaced.
        parameters["customerId"] = PageParameters.Get<int>("CustomerId");
        parameters["userType"] = UserType.Normal;
        
        return parameters;
    }
    
    protected void UserList_Delete(int entityId, object sender, EventArgs e) {
        UserManager.Delete(entityId);
        
        // The cache entry must go before ReDataBind; otherwise the rebind would read the stale
        // list that still holds the deleted user.
        DataCache.Remove(CymeVik.Web.UI.DataLoaders.UsersDataLoaders.GetUsersForCustomer);
        
        ReDataBind();
    }
}
