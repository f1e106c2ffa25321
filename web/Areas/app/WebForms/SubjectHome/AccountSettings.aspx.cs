/*
 * Hosts the account settings control for one user. It loads the User through the SelectUser cache
 * loader, writes it with UserManager.UpdateData when saving, and returns to the previous page
 * after a successful save or a cancel.
 */
using System;
using System.Collections;
using System.Web.UI;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.Systems;
using CymeVik.Business.UserNS;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Security;

public class SubjectHome_AccountSettings : UpdateEntityBasePage<User>
{
    protected SubjectHome_Controls_AccountSettings Settings;

    protected override IDictionary GetDataCacheParameters()
    {
        IDictionary dictionary = ContextManager.Current.GetGlobalParameters();
        // Blanks the global projectId so that cached loads for this page run without a project
        // scope.
        dictionary["projectId"] = null;
        // Add throws ArgumentException if the global parameters already contain this key.
        dictionary.Add("userIdBeingManaged", EntityId);

        return dictionary;
    }

    public override bool OnSave()
    {
        // The entity is written exactly as the hosted control left it; OnSave itself always
        // reports success.
        UserManager.UpdateData(Entity);

        return true;
    }

    protected override User GetEntity()
    {
        return DataCache.GetCachedObject<int, int?, int, User>(UsersDataLoaders.SelectUser, true);
    }

    protected void Save_Click(object sender, EventArgs e)
    {
        // The page moves back only when Save returns true; otherwise it stays, so validation
        // messages can be shown.
        if (Save())
        {
            SessionManager.PageHistory.ToPreviousPage();
        }
    }

    protected void Cancel_Click(object sender, System.EventArgs e)
    {
        SessionManager.PageHistory.ToPreviousPage();
    }
}
