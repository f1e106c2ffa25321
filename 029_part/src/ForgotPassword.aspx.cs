/*
 * Starts a password reset by username: the name is looked up with an empty password, and only the
 * InvalidUsername error stops the flow. For a known user who passes the IsEmailInvalidValid check,
 * the page hides the form, shows the success row and sends the reset email.
 */
using System;
using System.Web.UI.HtmlControls;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Navigation;
using CymeVik.Web.UI.Navigation.Pages;
using ST=CymeVik.Text;
using CymeVik.Text.Resources.Web.UI.Shared;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Business.UserNS;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Controls.Validators;
using System.Collections;
using CymeVik.Business.Security;
using CymeVik.Web.UI.Utils;

public partial class Account_ForgotPassword : BasePage
{
	protected new System.Web.Profile.DefaultProfile Profile
	{
		get { return ((System.Web.Profile.DefaultProfile)(base.Profile)); }
	}
	protected new ASP.global_asax ApplicationInstance
	{
		get { return ((ASP.global_asax)(base.ApplicationInstance)); }
	}

	#region Constructors
	public Account_ForgotPassword()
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
	protected void ResetPassword_Click(Object sender, EventArgs e)
	{
		// An empty password is enough here, because only the username result is used.
		LoginResult result = SecurityManager.GetLoginInformation(Username.Text, String.Empty);

		if (result.LoginError == LoginError.InvalidUsername)
		{
			Validators.Add(new FailedValidation("InvalidUsername"));
			return;
		}

		// Both the form and the success row are hidden before the email check, so a user without
		// an address sees only the validation message.
		ForgotPasswordTable.Visible = false;
		RequestPasswordSuccessfulRow.Visible = false;

		int userId = result.UserId;
		User user = UserManager.SelectSetupData(userId, null, userId);

		if (user.IsEmailInvalidValid)
		{
			Validators.Add(new FailedValidation("EmailAddressNotSet"));
			return;	
		}


		// The success row comes back only on the path that actually sends the email.
		RequestPasswordSuccessfulRow.Visible = true;
		EmailTemplates.SendPasswordResetEmail(user);
	}
	#endregion
}
