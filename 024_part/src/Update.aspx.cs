/*
 * Backs the workspace edit page. GetEntity takes the workspace from the data cache and, when no id
 * is given, first caches a new one for the user's customer. OnSave has the attributes control
 * save, then stores the workspace through WorkspaceManager under the current user's id.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.UI;
using CymeVik.Business.Managers;
using CymeVik.Business.Workspaces;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;

public partial class Workspaces_Update : UpdateEntityBasePage<Workspace>
{
    #region protected properties

    protected Workspaces_Controls_Attributes Workspace;

    #endregion

    #region asp profile properties

    protected new System.Web.Profile.DefaultProfile Profile
    {
        get { return (System.Web.Profile.DefaultProfile)Context.Profile; }
    }

    protected new ASP.global_asax ApplicationInstance
    {
        get { return (ASP.global_asax)Context.ApplicationInstance; }
    }

    #endregion

    #region protected overrides

    protected override IDictionary GetDataCacheParameters()
    {
        var result = ContextManager.Current.GetGlobalParameters();
        // The indexer sets "workspaceId" even if the global parameters already hold it, as the
        // Overview page does for this key.
        result["workspaceId"] = this.EntityId;
        return result;
    }
    #endregion

    #region public overrides

    public override bool OnSave()
    {
        // Runs before the manager call, so anything the control writes is in place when the
        // workspace is updated.
        Workspace.Save();

        WorkspaceManager.UpdateWorkspace(
            this.SessionManager.AuthorizationContext.UserId,
            this.Entity);

        // Returns true whenever the two calls above return without throwing.
        return true;
    }
    #endregion

    protected override Workspace GetEntity()
    {
        var getFunction = WorkspaceDataLoaders.Workspace;
        // Creates a workspace only when there is no id and none is cached yet, so later calls
        // reuse the cached object instead of creating another.
        if (!this.EntityId.HasValue && !DataCache.Contains(getFunction))
        {
            var workspace = new Workspace(
                this.SessionManager.AuthorizationContext.CustomerId);

            DataCache.AddCachedObject(getFunction, workspace);
        }
        return this.DataCache.GetCachedObject(getFunction, true);
    }
}
