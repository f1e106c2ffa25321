/*
 * Workbench page that shows the workspaces for the current user, customer and selected project. It
 * also acts as the project selector for the toolbar's project drop-down. The workspace list is
 * read from the data cache through one loader, keyed by user, customer and current project id.
 * Copying drops that cache entry so the copy shows up. Deleting removes the item from the cached
 * list in place. A project change drops the cache and rebinds everything.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web.UI;
using CymeVik.Business.Managers;
using CymeVik.Business.Workspaces;
using CymeVik.Web.UI.Controls.Input.DataBound;
using CymeVik.Web.UI.Controls.Toolbar;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Security;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.Services;
using CymeVik.Core.Caches;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Enums;

public partial class Workbench_Default : BasePage, IProjectSelector
{
    #region Properties

    protected ToolbarProjectDrop ProjectDrop;
    protected ActivatableControlPanel ActivatableControlPanel;
    protected Workspaces_Controls_List WorkspaceList;
    /// <summary>
    /// Ids of the projects the current principal may access within the current customer.
    /// </summary>
    protected IEnumerable<int> Projects
    {
        get
        {
            return CymeVikPrincipal.Current.SecurityContext.GetProjectIds(CustomerId);
        }
    }

    #endregion

    #region Data Binding

    protected override IDictionary GetDataCacheParameters()
    {
        return ContextManager.Current.GetGlobalParameters();
    }

    protected List<DisplayWorkspace> GetData_Workspaces()
    {
        return GetCachedData();
    }

    #endregion

    #region Workspace List Control

    /// <summary>
    /// The cache entry is removed first, so the rebind reloads the list and picks up the new copy.
    /// </summary>
    protected void Workspace_CopyItem(int entityId, Object sender, EventArgs e)
    {
        DataCache.Remove(WorkspaceDataLoaders.WorkspaceList);
        WorkspaceManager.CopyWorkspace(UserId, entityId, false);
        WorkspaceList.ReDataBind();
    }

    protected void Workspace_DeleteItem(int entityId, Object sender, EventArgs e)
    {
        WorkspaceManager.DeleteWorkspace(entityId);

        // The cached list is edited in place rather than reloaded, so the rebind shows the
        // deletion without another load.
        GetCachedData().RemoveAll(w => w.EntityId == entityId);
        WorkspaceList.ReDataBind();
    }

    #endregion

    #region Private methods

    private List<DisplayWorkspace> GetCachedData()
    {
        var projectId = ContextManager.Current.CurrentProjectId;

        // The project id is nullable, so the key can hold no project.
        return DataCache.GetCachedObject<int, int, int?, List<DisplayWorkspace>>(
                WorkspaceDataLoaders.WorkspaceList, CymeVikPrincipal.Current.UserId, CymeVikPrincipal.Current.Session.CustomerId, projectId);
    }

    #endregion

    #region IProjectSelector Members

    public ToolbarProjectDrop ProjectDropControl
    {
        get
        {
            return ProjectDrop;
        }
    }

    public void OnProjectChanged()
    {
        //Workspace is in global data but the value is and must be specific to the selected project
        DataCache.Remove(WorkspaceDataLoaders.WorkspaceList);
        // With the cache entry gone, this rebind loads the list for the newly selected project.
        ReDataBind();
    }

    #endregion
}
