/*
 * Serves the system setup page's site, user, project-group and subject-group lists from the page's
 * data cache, and deletes sites and users. The cache parameters are the global ones with projectId
 * set to null, and every loader on the page reads through them. A delete goes to the store first.
 * The matching cached table or list is then edited in place and its list control rebound, so no
 * reload is needed. The variable group lists are refreshed differently: their cache entry is
 * dropped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.UserNS;
using CymeVik.Common.Core.Enums;
using CymeVik.Core;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.DataLoaders;
using System.Collections;
using CymeVik.Business.Security;
using User = CymeVik.Business.Security.User;

public class SystemSetup_Default : BasePage
{
    #region Public Methods

    public List<SiteDataSet.SiteTableRow> SiteList_GetData()
    {        
        // ToList builds a new list over the cached table's rows, so adding or removing items in
        // the result leaves the cached table unchanged.
        return DataCache
            .GetCachedObject<int, int?, SiteDataSet.SiteTableDataTable>(SiteDataLoaders.SiteList)
            .ToList();
    }

    public List<User> UserList_GetData()
    {
        // Unlike the site and group getters, this returns the cached list object directly with no
        // copy made here, which is what lets User_DeleteItem edit it in place.
        return DataCache.GetCachedObject<int, List<User>>(UsersDataLoaders.GetUsersForCustomer);
    }

    /// <summary>
    /// Clears projectId so the lists are loaded system-wide.
    /// </summary>
    protected override IDictionary GetDataCacheParameters()
    {
        IDictionary parameters = ContextManager.Current.GetGlobalParameters();
        parameters["projectId"] = null;
        return parameters;
    }

    protected List<VariableGroupLinkDataSet.VariableGroupRow> ProjectVariableGroups_GetData()
    {
        return DataCache
            .GetCachedObject<int, VariableGroupLinkDataSet.VariableGroupDataTable>(VariableGroupsDataLoaders.GetProjectVariableGroups)
            .ToList();
    }

    /// <summary>
    /// Deletes in the store, then removes the row from the cached table so the list rebinds without
    /// reloading.
    /// </summary>
    protected void Site_DeleteItem(int entityId, object sender, EventArgs e)
    {
        // The store delete runs first; if it throws, the cached table and the list on screen are
        // left as they were.
        ServiceLocator<ISiteServices>.Instance.Delete(CustomerId, entityId);        
        SiteDataSet.SiteTableDataTable dt = DataCache.GetCachedObject<int, int?, SiteDataSet.SiteTableDataTable>(SiteDataLoaders.SiteList);
        // Accepting changes after the delete drops the row from the table for good, so the rebind
        // below no longer sees it.
        DataSetUtils.DeleteRowAndAcceptChanges(dt, "SiteId", entityId);
        this.SiteList.ReDataBind();
    }

    protected List<VariableGroupLinkDataSet.VariableGroupRow> SubjectVariableGroups_GetData()
    {
        return DataCache
            .GetCachedObject<int, VariableGroupLinkDataSet.VariableGroupDataTable>(VariableGroupsDataLoaders.GetSubjectVariableGroups)
            .ToList();
    }

    protected void User_DeleteItem(int entityId, object sender, EventArgs e)
    {
        // As with sites, a failing delete here leaves the cached user list untouched.
        UserManager.Delete(entityId);                

        // Remove user from the cache.
        var users = DataCache.GetCachedObject<int, List<User>>(UsersDataLoaders.GetUsersForCustomer);
        // The cached list is edited in place, so later reads in this session skip the deleted
        // user.
        users.RemoveAll(u => u.UserId == entityId);

        this.UserList.ReDataBind();
    }

    /// <summary>
    /// Dropping the cache entry makes the next read reload the groups.
    /// </summary>
    protected void ProjectVariableGroups_ClearData()
    {
        DataCache.Remove(VariableGroupsDataLoaders.GetProjectVariableGroups);
    }

    protected void SubjectVariableGroups_ClearData()
    {
        DataCache.Remove(VariableGroupsDataLoaders.GetSubjectVariableGroups);
    }
    #endregion

    /// <summary>
    /// The delete handlers rebind SiteList and UserList through these fields.
    /// </summary>
    protected VariableGroups_Controls_List SubjectVariableGroupList;

    protected VariableGroups_Controls_List ProjectVariableGroupList;

    protected Sites_Controls_List SiteList;

    protected Users_Controls_List UserList;

    protected CymeVik.Web.UI.Core.UserControls.ActivatableControlPanel ActivatableControlPanel;

    protected CymeVik.Web.UI.Controls.Buttons.ActivationButton SubjectVariablesButton;

    protected CymeVik.Web.UI.Controls.Buttons.ActivationButton ProjectVariablesButton;

    protected CymeVik.Web.UI.Controls.Buttons.ActivationButton SitesButton;

    protected CymeVik.Web.UI.Controls.Buttons.ActivationButton UsersButton;

    protected CymeVik.Web.UI.Controls.NavigationPanel NavigationPanel;
}
