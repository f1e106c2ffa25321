/*
 * Code-behind for a page that lists the user's workspaces from a page data cache and handles copy
 * and delete actions from the list control. Both handlers change stored workspaces through
 * WorkspaceManager and then rebind the list. Copy drops the cached list, while delete edits the
 * cached list in place.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web.UI.WebControls;
using CymeVik.Business;
using CymeVik.Business.Managers;
using CymeVik.Business.Workspaces;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Core.UserControls;

public partial class Workbench_Default : BasePage
{
    protected Workspaces_Controls_List WorkspaceList;
    protected ActivatableControlPanel ActivatableControlPanel;

    protected new System.Web.Profile.DefaultProfile Profile
    {
        get { return (System.Web.Profile.DefaultProfile)Context.Profile; }
    }

    protected new ASP.global_asax ApplicationInstance
    {
        get { return (ASP.global_asax) Context.ApplicationInstance; }
    }

    /// <summary>
    /// The data cache parameters are the current context's global parameters, returned unchanged.
    /// </summary>
    protected override IDictionary GetDataCacheParameters()
    {
        var cacheParams = ContextManager.Current.GetGlobalParameters();

        return cacheParams;
    }


    #region DataBinding
    protected List<Workspace> GetData_Workspaces()
    {
        return GetCachedData();
    }
    #endregion

    protected void Workspace_CopyItem(int entityId, object sender, EventArgs e)
    {
        // Drops the cached list before copying, so the cache no longer holds the list from before
        // the copy.
        DataCache.Remove(WorkspaceDataLoaders.WorkspaceList);
        var newWorkspaceId = WorkspaceManager.CopyWorkspace(UserId, entityId, false, false);
        WorkspaceList.ReDataBind();
    }

    protected void Workspace_DeleteItem(int entityId, object sender, EventArgs e)
    {
        var workspaces = GetCachedData();
        // An id missing from the cached list, or an empty cache, returns early and deletes
        // nothing.
        if (workspaces == null || !workspaces.Exists(w => w.WorkspaceId == entityId))
        {
            return;
        }
        WorkspaceManager.DeleteWorkspace(entityId);
        // Removing the entry from the cached list keeps it in step with the deletion without
        // dropping the cache.
        workspaces.RemoveAll(w => w.WorkspaceId == entityId);
        WorkspaceList.ReDataBind();
    }

    private List<Workspace> GetCachedData()
    {
        return DataCache.GetCachedObject<int, int, List<Workspace>>(WorkspaceDataLoaders.WorkspaceList);
    }
}
