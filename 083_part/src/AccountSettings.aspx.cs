/*
 * Edits a user record: the user is loaded through the page's data cache, written back through
 * UserManager on save, and the browser returns to the previous page after a successful save or on
 * cancel.
 */
using System;
using System.Collections;
using CymeVik.Business.UserNS;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.DataLoaders;

public partial class SubjectHome_AccountSettings : UpdateEntityBasePage<User>
{
  protected override IDictionary GetDataCacheParameters()
  {
    // "projectId" is cleared before the user id is added, so the user loader is not scoped to a
    // project.
    IDictionary parameters = ContextManager.Current.GetGlobalParameters();
    parameters ["projectId"] = null;
    parameters.Add("userIdBeingManaged", EntityId);
    return parameters;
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

  protected void Save_Click(object sender, EventArgs e)
  {
    // Only a true result from Save leads back to the previous page; otherwise the user stays on
    // this page.
    bool updated = Save();
    if (updated) SessionManager.PageHistory.ToPreviousPage();
  }

  protected void Cancel_Click(object sender, EventArgs e)
  {
    SessionManager.PageHistory.ToPreviousPage();
  }
}
