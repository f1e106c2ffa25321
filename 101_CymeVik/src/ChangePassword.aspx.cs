/*
 * Page that updates a User while a password is being changed. It loads the user through the data
 * cache, keyed on userIdBeingManaged. Login details for that user are fetched lazily through
 * SecurityManager. Save_Click writes the entity via OnSave and returns to the previous page. The
 * cancel handlers return without saving.
 */
using System;
using CymeVik.Business.Security;
using CymeVik.Business.UserNS;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Controls;
using System.Collections;
using CymeVik.Web.UI.Constants;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Common.Core;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Navigation.Pages;

public partial class SubjectHome_ChangePassword : UpdateEntityBasePage<User>
{
	/// <summary>
	/// Holds the login details for the lifetime of this page instance, so SecurityManager is
	/// queried at most once per request.
	/// </summary>
	private LoginResult _loginResult;

	protected LoginResult LoginResult
	{
		get
		{
			// The lookup uses the EntityId page parameter, not the cached User entity.
			if (_loginResult == null)
				_loginResult = SecurityManager.GetLoginInformation(UserIdBeingManaged);

			return _loginResult;
		}
	}

	protected int UserIdBeingManaged
	{
		get
		{
			// This is the same EntityId page parameter used by the cache parameters, so the login
			// data and the User entity describe one user.
			return PageParameters.Get<int>("EntityId");
		}
	}

	protected override IDictionary GetDataCacheParameters()
	{
		var parameters = ContextManager.Current.GetGlobalParameters();
		// Unlike the account settings page, any projectId in the global parameters is left as it
		// is. Add throws if userIdBeingManaged is already present.
		parameters.Add("userIdBeingManaged", EntityId);

		return parameters;
	}

	protected void Save_Click(object sender, EventArgs e)
	{
		if (Save())
		{
			SessionManager.PageHistory.ToPreviousPage();
		}
	}

	/// <summary>
	/// This reaches the page history through ContextManager.Current rather than the page's own
	/// SessionManager; it still discards unsaved edits.
	/// </summary>
	protected void CancelButton_Click(object sender, EventArgs e)
	{
		ContextManager.Current.SessionManager.PageHistory.ToPreviousPage();
	}

	public override bool OnSave()
	{
		UserManager.UpdateData(Entity);
		return true;
	}

	protected override User GetEntity()
	{
		return DataCache.GetCachedObject<int, int?, int, User>(
			UsersDataLoaders.SelectUser, true);
	}

	protected void Cancel_Click(object sender, EventArgs e)
	{
		SessionManager.PageHistory.ToPreviousPage();
	}
}
