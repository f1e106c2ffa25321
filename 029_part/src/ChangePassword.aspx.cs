/*
 * Lets a user set a new password from a link: every load logs out the current session, and a link
 * whose ExpirationDateTime parameter is in the past is rejected. The user comes from the EntityId
 * page parameter, and that user's login data is fetched once and cached. On a valid submit the
 * password is hashed onto the loaded user and saved, then that user is logged in.
 */
using System;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Navigation;
using CymeVik.Web.UI.Navigation.Pages;
using CymeVik.Web.UI.Controls.Validators;
using ST=CymeVik.Text;
using CymeVik.Business.Security;
using CymeVik.Business.UserNS;
using CymeVik.Common.Core.Utils;
using System.Collections;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Common.Core;
using CymeVik.Web.UI.Core.Utils;

public partial class Account_ChangePassword : BasePage
{
	#region Page Parameters
	protected LoginResult LoginResult
	{
		get 
		{
			// Loaded on first use and then reused, since both the user lookup and the login in the
			// click handler read it.
			if (_loginResult == null)
				_loginResult = SecurityManager.GetLoginInformation(UserIdBeingManaged);

			return _loginResult;
		}
	}
	private LoginResult _loginResult;

	protected int UserIdBeingManaged
	{
		get { return PageParameters.Get<int>("EntityId"); }
	}
	#endregion

	#region Constructors
	public Account_ChangePassword()
	{
		ShowApplicationMenu = false;
		ShowSystemMenu = false;
	}
	#endregion

	#region Access methods (Database)
	protected override IDictionary GetDataCacheParameters()
	{
		return ContextManager.Current.GetGlobalParameters();
	}
	#endregion

	#region Event Handlers
	protected void ChangePassword_Click(Object sender, EventArgs e)
	{
		User user = UserManager.SelectSetupData(LoginResult.UserId, null, LoginResult.UserId);
		if (Page.IsValid)
		{
			String password = Password.Text;
			user.SetAndHashPassword(password);
			UserManager.UpdateData(user);
			SecurityUtils.PerformLogin(LoginResult);

			ReDataBind();
		}
	}

	protected void Page_Load(Object sender, EventArgs e)
	{
		SecurityUtils.PerformLogout();
		// The expiry arrives as a culture-neutral string; an expired link adds a failed validation
		// and swaps the form for a link back to the login page.
		DateTime expirationDateTime = DateUtils.ParseNeutralDateTime(PageParameters.Get<String>("ExpirationDateTime"));
		if (expirationDateTime < DateTime.Now)
		{
			Validators.Add(new FailedValidation("ChangePasswordLinkExpired"));
			ChangePasswordTable.Visible = false;
			ReturnToLoginPageLink.Visible = true;
		}
	}
	#endregion

	#region ASP.net Components
	protected new System.Web.Profile.DefaultProfile Profile
	{
		get { return ((System.Web.Profile.DefaultProfile)(base.Profile)); }
	}
	protected new ASP.global_asax ApplicationInstance
	{
		get { return ((ASP.global_asax)(base.ApplicationInstance)); }
	}
	#endregion
}
