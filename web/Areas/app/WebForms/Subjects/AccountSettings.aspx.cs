/*
 * Shows and saves a subject's login account settings. The User property attaches a new
 * Subject-type User to the cached subject when it has none, so the account control always has an
 * object to bind to. OnSave lets the control write into that User and then updates the subject.
 * The reset handler unlocks the account through the user services and zeroes the failed attempt
 * count shown on the page.
 */
using System;
using System.Collections;
using System.Data.SqlTypes;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.SubjectsNS;
using CymeVik.Business.UserNS;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Navigation.Pages;
using CymeVik.Common.Core.Enums;

public partial class Subjects_AccountSettings : UpdateEntityBasePage<Subject>
{
    #region Properties

    protected User User
    {
        get
        {
            // if the Subject is fetched and they don't yet have a login account, attach a new user
            // object for binding to
            Subject entity = Entity;
            // The User is created once and stored on the entity, so later reads return the same
            // object.
            if (entity.User == null)
            {
				entity.User = new User(UserId, CustomerId, UserType.Subject);
				entity.User.SubjectId = entity.SubjectId;
            }
            return entity.User;
        }
    }
    #endregion

    #region Methods

    public override bool OnSave()
    {
        AccountSettings.Save();

        // This runs after the control has written its values into User.
        SubjectManager.UpdateData(Entity);

        return true;
    }

    protected override System.Collections.IDictionary GetDataCacheParameters()
    {
        IDictionary dictionary = ContextManager.Current.GetGlobalParameters();
        // These values become part of the cache parameters used by the Subject loader in
        // GetEntity.
        dictionary.Add("includeUserInfo", true);
        dictionary.Add("subjectId", EntityId);
        return dictionary;
    }
    #endregion

    #region DataBinding

    protected override Subject GetEntity()
    {
        return DataCache.GetCachedObject<int, int, bool, Subject>(SubjectsDataLoaders.Subject);
    }
    protected User AccountSettings_GetData()
    {
        return User;
    }
    #endregion

    #region Event Handlers

    protected void ResetFailedAttempts_Click(object sender, EventArgs e)
    { 
        ResetFailedAttempts();
    }

	private void ResetFailedAttempts()
	{
        // Assumes the participant already has a saved account.
        ServiceLocator<IUserServices>.Instance.UnlockAccount(User.UserId, null);
		// The local count is zeroed so the rebind shows the reset without reloading the subject.
		User.FailedLoginAttempts = 0;
        ReDataBind();
    }
    #endregion
}
