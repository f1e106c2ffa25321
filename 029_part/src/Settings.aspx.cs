/*
 * Edits a user's account through the generic update-entity page. The entity comes from a cached
 * data loader; for a new user, a fresh setup-customer User is built and cached under that loader.
 * Saving writes the user and, for the signed-in user, refreshes the session's login name and
 * roles. Other handlers reset failed attempts, send a reset email, and reload after a language
 * change.
 */
using System;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.Controls.Toolbar;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Navigation;
using CymeVik.Web.UI.Navigation.Pages;
using ST=CymeVik.Text;
using CymeVik.Web.UI.Resources;
using CymeVik.Business.Security;
using CymeVik.Business.NotificationNS;
using DataAccess=CymeVik.Business.UserNS.DataAccess;
using CymeVik.Business.UserNS;
using CymeVik.Business.Customers;
using CymeVik.Web.UI.Utils;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Enums;

public partial class Account_Settings : UpdateEntityBasePage<User>
{
	/// <summary>
	/// Preference key for the active view; it is forced back to Settings whenever the preferences
	/// view is hidden.
	/// </summary>
	private const string ActivatedControlPreferenceId = "Account.Settings.ActivatedControl";

	protected new System.Web.Profile.DefaultProfile Profile
	{
		get { return ((System.Web.Profile.DefaultProfile)(base.Profile)); }
	}
	protected new ASP.global_asax ApplicationInstance
	{
		get { return ((ASP.global_asax)(base.ApplicationInstance)); }
	}

	private CustomerValue _customer;
	protected CustomerValue Customer
	{
		get
		{
			if (_customer == null)
			{
				int customerId = PageParameters.Get<int>("CustomerId");
				_customer = CustomerManager.GetCustomer(customerId);
			}

			return _customer;
		}
	}

	/// <summary>
	/// False for an unsaved user, whose UserId has no value.
	/// </summary>
	protected bool IsCurrentUser
	{
		get { return Entity.UserId.HasValue && Entity.UserId.Value == SessionManager.AuthorizationContext.UserId; }
	}

	#region UpdateEntityBasePage Members
	public override Boolean OnSave()
	{
		UserManager.UpdateData(Entity);
		if (IsCurrentUser)
		{
			// Keeps the session in step with a renamed login and changed roles without signing in
			// again.
			SessionManager.AuthorizationContext.LoginName = Entity.LoginName;
			SessionManager.AuthorizationContext.ResetSystemRolesFromDatabase();
		}

		return true;
	}

	#endregion

	#region Datasource Parameters
	protected int CustomerId
	{
		get { return PageParameters.Get<int>("CustomerId"); }
	}

	#endregion

	#region Access Methods (Database)
	protected override System.Collections.IDictionary GetDataCacheParameters()
	{
		System.Collections.IDictionary parameters = ContextManager.Current.GetGlobalParameters();
		// customerId is added only when EntityId is null; userIdBeingManaged uses Add, which
		// throws if the global parameters already hold that key.
		parameters["projectId"] = null;

		if (EntityId == null)
			parameters["customerId"] = CustomerId;

		parameters.Add("userIdBeingManaged", EntityId);

		return parameters;
	}

	protected override User GetEntity()
	{
		return User_GetData();
	}

	#endregion

	#region Event Handlers
	protected void Page_Load(Object sender, EventArgs e)
	{
		if (!IsPostBack && Entity.UserId == SessionManager.AuthorizationContext.UserId)
		{
			SessionManager.UserPreference.SetValue(ActivatableControlPanel.ActivatedPanelPreferenceId, Settings.ID);
		}

		if (!IsCurrentUser)
		{
			PreferencesButton.Visible = false;
			string viewId = UserPreference.GetValue(ActivatedControlPreferenceId, String.Empty);

			if (viewId == Preferences.ID)
				UserPreference.SetValue(ActivatedControlPreferenceId, Settings.ID);
		}
	}

	protected void ResetFailedAttempts_Click(Object sender, EventArgs e)
	{
		ResetFailedAttempts();
	}

	protected void ResetPassword_Click(Object sender, EventArgs e)
	{
		EmailTemplates.SendPasswordResetEmail(Entity);
		ContextManager.Current.SessionManager.PageHistory.ToPreviousPage();
	}

    protected void SaveAndContinue_Click(Object sender, EventArgs e)
    {
		// Redirects only after a successful save whose language differs from the current UI
		// culture, so the page reloads in the new language; IsMyAccount missing or false picks the
		// update page.
		if (Save() && System.Threading.Thread.CurrentThread.CurrentUICulture.Name != UserPreference.Language)
		{
			bool? isMyAccount = PageParameters.Get<bool?>("IsMyAccount");
			if (isMyAccount == null || isMyAccount == false)
				PageLinks.Account.Update.UrlCreator(Entity.CustomerId.Value, Entity.UserId.Value).Redirect();
			else
				PageLinks.Account.MyAccount.UrlCreator(Entity.CustomerId.Value, Entity.UserId.Value).Redirect();	
		}
    }

	#endregion

	#region User Functions
	protected User User_GetData()
	{
		FunctionInvoker.Function<int, int?, int, User> function = UsersDataLoaders.SelectUser;

		// When IsNewEntity reports true, a blank User is cached under the loader function, so the
		// shared GetCachedObject call returns it.
		if (IsNewEntity(function))
		{
			User entity = new User(SessionManager.AuthorizationContext.UserId, CustomerId, UserType.SetupCustomer);

			DataCache.AddCachedObject(function, entity);
		}

		return DataCache.GetCachedObject(function);
	}

	#endregion

	#region Local Methods
	private void ResetFailedAttempts()
	{
		UserManager.ResetFailedLoginAttempts(Entity.UserId.Value, false);
		// The in-memory counter is zeroed as well, so the rebind shows 0 without reloading the
		// entity.
		Entity.FailedLoginAttempts = 0;
		ReDataBind();
	}

	#endregion
}
