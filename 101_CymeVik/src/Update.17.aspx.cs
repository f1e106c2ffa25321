using System;
using CymeVik.Business.Managers;
using CymeVik.Business.Workspaces;
using CymeVik.Common.Core;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Navigation.Pages;
using CymeVik.Web.UI.Security;
using System.Collections;

public partial class Workspaces_Update : UpdateEntityBasePage<Workspace>
{
    // ***********************************************************************
    // Methods
    // ***********************************************************************
    protected override IDictionary GetDataCacheParameters()
    {
        // returns dictionary containing function return values used to populate the cache
        IDictionary parameters = ContextManager.Current.GetGlobalParameters();
        // Add throws if the global parameters already contain workspaceId.
        parameters.Add("workspaceId", EntityId);
        return parameters;
    }

    public override bool OnSave()
    {
        // The workspace is saved before the manager records the update for the current user.
        Workspace.Save();
        WorkspaceManager.UpdateWorkspace(SessionManager.AuthorizationContext.UserId, Entity);
        // Always reports success; any failure has to surface as an exception.
        return true;
    }

    //----------------------------------------------
    // Entity Operations
    //----------------------------------------------
    // returns an instance of Workspace from the cache
    protected override Workspace GetEntity()
    {
        // cached function definition
        var workspaceFunction = WorkspaceDataLoaders.Workspace;

        // create a new workspace if no ID is specified and the workspace is
        // not in the cache
        if (!EntityId.HasValue && !DataCache.Contains(workspaceFunction))
        {
            // A new workspace belongs to the current user's customer and is cached so later
            // requests in the edit keep working on the same instance.
            var workspace = new Workspace(SessionManager.AuthorizationContext.CustomerId);
            DataCache.AddCachedObject(workspaceFunction, workspace);
        }

        // retrieve workspace, if it exists
        return DataCache.GetCachedObject<int, Workspace>(workspaceFunction, true);
    }

    protected void SaveAndReturnButton_Navigate(object sender, EventArgs e)
    {
        // After saving, the user returns to the overview of the saved workspace.
        PageLinks.Workspaces.Overview.UrlCreator(Entity.EntityId).Redirect();
    }
}
