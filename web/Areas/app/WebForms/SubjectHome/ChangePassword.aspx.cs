/*
 * Page for changing the password of the user given by the EntityId page parameter. It loads the
 * User through the same SelectUser cache loader as the account settings page, writes it with
 * UserManager.UpdateData, and returns to the previous page on a successful save or a cancel.
 * LoginResult is fetched lazily from the authentication service and kept for the page instance.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.Security;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.Systems;
using CymeVik.Business.UserNS;
using User = CymeVik.Business.UserNS.User;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Security;
using CymeVik.Web.UI.Navigation.Pages;

public class SubjectHome_ChangePassword : UpdateEntityBasePage<User>
{
    private LoginResult _loginResult;
    protected LoginResult LoginResult
    {
        get
        {
            // Only a non-null result is kept, so a null answer from the service causes a new query
            // on every access.
            if (_loginResult == null)
            {
                // Asks for the login state of the managed user as of the server's local current
                // time.
                _loginResult = ServiceLocator<IAuthenticationServices>.Instance.GetLoginResult(null, UserIdBeingManaged, DateTime.Now);
            }

            return _loginResult;
        }
    }

    protected int UserIdBeingManaged
    {
        // Reads the same EntityId value that GetDataCacheParameters passes as userIdBeingManaged.
        get { return PageParameters.Get<int>("EntityId"); }
    }

    protected override IDictionary GetDataCacheParameters()
    {
        var dictionary = ContextManager.Current.GetGlobalParameters();
        // Add throws ArgumentException if the global parameters already hold this key. Unlike
        // AccountSettings, projectId is left as the context supplies it.
        dictionary.Add("userIdBeingManaged", EntityId); 
        return dictionary; 
    }
           
    protected void Save_Click(object sender, EventArgs e)
    {
        // The page moves back only after a successful save, so a failed password check keeps the
        // user on the page.
        if (Save())
        {
            SessionManager.PageHistory.ToPreviousPage();
        }
    }

    protected void CancelButton_Click(object sender, EventArgs e)
    {
        // Both cancel handlers go back one page; this one reaches the session manager through
        // ContextManager.Current.
        ContextManager.Current.SessionManager.PageHistory.ToPreviousPage();
    }
    public override bool OnSave()
    {
        // Writes the entity, including a new password hash if one has been set on it.
        UserManager.UpdateData(Entity);

        return true;
    }

    protected override User GetEntity()
    {
        return DataCache.GetCachedObject<int, int?, int, User>(UsersDataLoaders.SelectUser, true);
    }

    protected void Cancel_Click(object sender, EventArgs e)
    {
        SessionManager.PageHistory.ToPreviousPage();
    }
}
