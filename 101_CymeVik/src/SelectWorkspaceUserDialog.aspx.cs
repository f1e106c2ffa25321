/*
 * Popup dialog for adding users to the workspace named by the WorkspaceId page parameter. A Finder
 * control gets its IUserSearcher from Finder_GetData. When Finder raises ItemAdded, the chosen
 * user is added as a workspace user, the page is validated and the popup continues. Both loaders
 * read through the data cache, with the workspace id added to the global parameters.
 */
using System.Collections;
using System.Collections.Generic;
using CymeVik.Business.Managers;
using CymeVik.Business.User;
using CymeVik.Business.Workspaces;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Entities;
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.App_Code.Controls.Events;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Navigation;
using Users = CymeVik.Business.Workspaces.WorkspaceUsers;

using CymeVik.Common.Core.Enums;

using CymeVik.Common.Core.License;

using CymeVik.Common.Core.Utils;

using CymeVik.Web.UI.Controls;

public partial class Users_SelectWorkspaceUserDialog : PopupDialogBasePage
{
    protected int WorkspaceId
    {
        get { return PageParameters.Get<int>("WorkspaceId"); }
    }

    protected override IDictionary GetDataCacheParameters()
    {
       var parameters = ContextManager.Current.GetGlobalParameters();
        // IDictionary.Add throws if workspaceId is already present, whereas the indexer would
        // overwrite it.
        parameters.Add("workspaceId", WorkspaceId);

        return parameters;
    }

    protected IUserSearcher Finder_GetData()
    {
        var parent = DataCache.GetCachedObject<int, int, IUserSearcher>(WorkspaceDataLoaders.UserSearcher);
        return parent;
    }
    protected List<Users> List_GetData()
    {
        var parent = DataCache.GetCachedObject<int, List<Users>>(WorkspaceDataLoaders.UserList);
        return parent;
    }
 
    protected void Finder_ItemAdded(object sender, UserFinderItemEventArgs e)
    {
        // UserId is nullable, and .Value throws if the found user has none.
        WorkspaceManager.AddWorkspaceUser(new Users
                                     {
                                         WorkspaceId = WorkspaceId, 
                                         UserId = e.User.UserId.Value
                                     });
        Page.Validate();
        PopupSubmitContinue();
    }
}
