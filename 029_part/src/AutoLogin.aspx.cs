/*
 * Serves a one-time login link by ending any current session and reading a command and a user id
 * from the packed ST_Parameters request value. It then either sends the browser to the
 * change-password page for that user or logs that user straight in.
 */
using System;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Navigation;
using CymeVik.Web.UI.Navigation.Pages;
using CymeVik.Common.Core;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Resources;
using CymeVik.Business.Security;
using CymeVik.Common.Core.Utils;

public partial class Account_AutoLogin : System.Web.UI.Page
{
	protected new System.Web.Profile.DefaultProfile Profile
	{
		get { return ((System.Web.Profile.DefaultProfile)(Context.Profile)); }
	}
	protected new ASP.global_asax ApplicationInstance
	{
		get { return ((ASP.global_asax)(Context.ApplicationInstance)); }
	}

	protected void Page_Load(Object sender, EventArgs e)
	{
		// Logout comes before anything else, so the link's user replaces whatever session was
		// already open.
		SecurityUtils.PerformLogout();
		ParameterCollection parameters = new ParameterCollection(Request["ST_Parameters"]);
		AutoLoginCommand action = parameters.Get<AutoLoginCommand>("ST_Command");
		int userId = parameters.Get<int>("ST_UserId");

		if (action == AutoLoginCommand.ChangePassword)
		{
			// DateTime.MaxValue as the expiry means the change-password page's expiry comparison
			// never fails for this link.
			PageLinks.Account.ChangePassword.AutoLoginUrlCreator(userId, DateTime.MaxValue).Redirect();
		}
		else
		{
			LoginResult result = SecurityManager.GetLoginInformation(userId);
			SecurityUtils.PerformLogin(result);
		}
	}
}
