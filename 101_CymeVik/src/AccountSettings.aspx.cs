/*
 * Lets the current user edit a User record and return to the previous page. GetDataCacheParameters
 * sets the keys that GetEntity uses to load the user from the data cache. Save_Click runs the
 * inherited Save and goes back only when it returns true. The OnSave override writes Entity
 * through UserManager.
 */
using System;
using System.Collections;
using CymeVik.Business.UserNS;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Constants;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Common.Core;
using CymeVik.Web.UI.Core;

public partial class SubjectHome_AccountSettings : UpdateEntityBasePage<User>
{
	protected SubjectHome_Controls_AccountSettings Settings;

	protected override IDictionary GetDataCacheParameters()
	{
		var parameters = ContextManager.Current.GetGlobalParameters();
		// The indexer overwrites any projectId already in the global parameters with null, and
		// does not throw if the key is missing.
		parameters["projectId"] = null;
		// Add, unlike the indexer above, throws if the global parameters already hold a
		// userIdBeingManaged key.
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
		// The final flag and the three key types are passed straight to the loader; this page keys
		// the user on userIdBeingManaged.
		return DataCache.GetCachedObject<int, int?, int, User>(
			UsersDataLoaders.SelectUser, true);
	}

	protected void Save_Click(object sender, EventArgs e)
	{
		if (Save())
		{
			SessionManager.PageHistory.ToPreviousPage();
		}
	}

	protected void Cancel_Click(object sender, EventArgs e)
	{
		SessionManager.PageHistory.ToPreviousPage();
	}

}
