/*
 * Loads a user by the page's entity id for editing, fetches that user's login information on
 * demand, and persists the user through UserManager on save. Save returns to the previous page in
 * the session's history only when it succeeds, and both cancel handlers return there
 * unconditionally.
 */
using System;
using System.Collections;
using CymeVik.Business.Security;
using CymeVik.Business.UserNS;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.DataLoaders;

public partial class SubjectHome_ChangePassword : UpdateEntityBasePage<User>
{
  /// <summary>
  /// Filled on the first read of LoginResult and reused by later reads on the same page instance.
  /// </summary>
  private LoginResult _loginResult;

  protected LoginResult LoginResult
  {
    get
    {
      if (_loginResult == null)
      {
        // A null result is not kept, so the lookup runs again on the next read.
        _loginResult = SecurityManager.GetLoginInformation(UserIdBeingManaged);
      }

      return _loginResult;
    }
  }

  /// <summary>
  /// Access this For the User Name and associated information to display to the User
  /// </summary>
  protected int UserIdBeingManaged
  {
    get
    {
      return PageParameters.Get<int>("EntityId");
    }
  }

  protected override IDictionary GetDataCacheParameters()
  {
    IDictionary parameters = ContextManager.Current.GetGlobalParameters();
    // Unlike the account settings page, "projectId" is left as the global parameters supply it.
    parameters.Add("userIdBeingManaged", EntityId);
    return parameters;
  }

  protected void Save_Click(object sender, EventArgs e)
  {
    bool updated = Save();

    if (updated)
    {
      SessionManager.PageHistory.ToPreviousPage();
    }
  }


  protected void CancelButton_Click(object sender, EventArgs e)
  {
    // Cancel_Click below does the same through the SessionManager member.
    ContextManager.Current.SessionManager.PageHistory.ToPreviousPage();
  }

  public override bool OnSave()
  {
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
