/*
 * Backs a popup dialog that adds users to the workspace named by the WorkspaceId page parameter.
 * The finder and the current member list both read their data through the page data cache, whose
 * parameters are the global parameters plus that workspace id. When the finder reports a chosen
 * user, a membership record is saved, page validation runs and the dialog continues its popup
 * submit flow.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.Profile;
using System.Collections;
using System.Collections.Generic;
using CymeVik.Web.UI;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.Core.Enums;
using CymeVik.Business;
using CymeVik.Business.WebSite;
using CymeVik.Business.Managers;
using CymeVik.Business.Managers.WebSite;
using CymeVik.Business.User;
using CymeVik.Business.Workspaces;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Core.ObjectValues;
using CymeVik.Common;
using App_Code.Controls.Events;


public partial class Users_SelectWorkspaceUserDialog : PopupDialogBasePage {
    
    protected global::Users_Controls_Finder Finder;
    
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
    
    /// <summary>
    /// Read afresh from the page parameters on each access; the cache parameters and the membership
    /// record both use it.
    /// </summary>
    protected int WorkspaceId {
        get {
            return this.PageParameters.Get<int>("WorkspaceId");
        }
    }
    
    protected override System.Collections.IDictionary GetDataCacheParameters() {
        IDictionary parameters = ContextManager.Current.GetGlobalParameters();
        
        // Uses Add rather than the indexer, so if the global parameters already held a workspaceId
        // key, IDictionary.Add would throw instead of replacing it.
        parameters.Add("workspaceId", WorkspaceId);
        
        return parameters;
    }
    
    protected IUserSearcher Finder_GetData() {
        return this.DataCache.GetCachedObject<int, int, IUserSearcher>(CymeVik.Web.UI.DataLoaders.WorkspaceDataLoaders.UserSearcher);
    }
    
    protected List<WorkspaceUsers> List_GetData() {
        return this.DataCache.GetCachedObject<int, List<WorkspaceUsers>>(CymeVik.Web.UI.DataLoaders.WorkspaceDataLoaders.UserList);
    }
    
    protected void Finder_ItemAdded(object sender, UserFinderItemEventArgs e) {
        WorkspaceUsers wsUser = new WorkspaceUsers();
        wsUser.WorkspaceId = WorkspaceId;
        // UserId is nullable, so the event must carry a user whose id is set; otherwise Value
        // throws InvalidOperationException before anything is saved.
        wsUser.UserId = e.User.UserId.Value;
        
        WorkspaceManager.AddWorkspaceUser(wsUser);
        // Validation runs only after the membership has been stored.
        this.Page.Validate();
        
        PopupSubmitContinue();
    }
}
