using CymeVik.Business.Managers;
using CymeVik.Business.Users;
using CymeVik.Business.Workspaces;
using CymeVik.Common.Core.DataTypes;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.App_Code.Controls.Events;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Pages;

public partial class Users_SelectWorkspaceUserDialog : PopupDialogBasePage
{
    protected int WorkspaceId
    {
        // This is read from the page parameters on every access and is not stored.
        get { return PageParameters.Get<int>("WorkspaceId"); }
    }

    protected override System.Collections.IDictionary GetDataCacheParameters()
    {
        // The workspace id is added to the global parameters so the UserSearcher loader is scoped
        // to this workspace.
        var parameters = ContextManager.Current.GetGlobalParameters();
        parameters.Add("workspaceId", WorkspaceId);
        return parameters;
    }

    protected IUserSearcher Finder_GetData()
    {
        return DataCache.GetCachedObject<int, int, IUserSearcher>(CymeVik.Web.UI.DataLoaders.WorkspaceDataLoaders.UserSearcher);
    }

    protected void Finder_ItemAdded(object sender, UserFinderItemEventArgs e)
    {
        // Each picked user is saved at once as a workspace member; the dialog then validates the
        // page and submits to continue.
        WorkspaceManager.AddWorkspaceUser(new WorkspaceUser { WorkspaceId = WorkspaceId, UserId = e.User.UserId });
        Page.Validate();
        PopupSubmitContinue();
    }

    /// <summary>
    /// Users are added as they are picked (Finder_ItemAdded), so Continue has nothing left to save.
    /// </summary>
    protected override bool OnSubmit()
    {
        return true;
    }
}
