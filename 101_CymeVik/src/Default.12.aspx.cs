/*
 * Lists the user's workspaces for the project chosen in the toolbar and handles copy and delete
 * from that list. The list comes from DataCache through GetCachedData, keyed by user, customer and
 * current project, and each action rebinds WorkspaceList so that it reads the cache again. Copying
 * a workspace or changing the project drops the cached list so it is reloaded, while deleting
 * edits the cached list in place.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Business.Managers;
using CymeVik.Business.Workspaces;
using CymeVik.Common.Core.App.Security;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Data.Core.RowHandlers;
using CymeVik.Web.UI.Controls.Toolbar;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Controls.Input.DataBound;

public partial class Workbench_Default : BasePage, IProjectSelector
{
    protected ToolbarProjectDrop ProjectDrop;
    protected ActivatableControlPanel ActivatableControlPanel;
    protected Workspaces_Controls_List WorkspaceList;

    protected override IDictionary GetDataCacheParameters()
    {
        IDictionary parameters = ContextManager.Current.GetGlobalParameters();

        return parameters;
    }

    protected List<DisplayWorkspace> GetData_Workspaces()
    {
        return GetCachedData();
    }

    protected void Workspace_CopyItem(int entityId, object sender, EventArgs e)
    {
        // Removed before the copy so that the rebind loads a fresh list that includes the new
        // workspace.
        DataCache.Remove(WorkspaceDataLoaders.WorkspaceList);
        WorkspaceManager.CopyWorkspace(UserId, entityId, false, false);
        WorkspaceList.ReDataBind();
    }

    protected void Workspace_DeleteItem(int entityId, object sender, EventArgs e)
    {
        WorkspaceManager.DeleteWorkspace(entityId);
        // The cached list is trimmed in place rather than reloaded; RemoveAll drops every entry
        // with this id.
        List<DisplayWorkspace> cachedList = GetCachedData();
        cachedList.RemoveAll(w=>w.EntityId == entityId);
        WorkspaceList.ReDataBind();
    }


    private List<DisplayWorkspace> GetCachedData()
    {
        // The project part of the cache lookup is nullable, so a page with no project selected
        // still gets a list.
        int? projectId = Env.ProjectId;
        List<DisplayWorkspace> list = DataCache.GetCachedObject<int, int, int?, List<DisplayWorkspace>>(WorkspaceDataLoaders.WorkspaceList, 
                                                                                        Env.UserId, 
                                                                                        Env.CustomerId, 
                                                                                        projectId);

        return list;
    }

    #region IProjectSelector Members

    public ToolbarProjectDrop ProjectDropControl
    {
        get { return ProjectDrop; }
    }

    public void OnProjectChanged()
    {
        // The list depends on Env.ProjectId, so the cached copy is dropped before the page
        // rebinds.
        DataCache.Remove(WorkspaceDataLoaders.WorkspaceList);
        ReDataBind();
    }

    #endregion
}
