/*
 * Signs users in: on the first load it ends any session and checks browser support, and it sets a
 * JavaScriptEnabled cookie if the browser sent none. Submitting credentials maps the login error
 * to a resource key. Any key becomes a failed validation, an expired password redirects to the
 * change-password page, and otherwise the user is logged in.
 */
using System;
using System.Web;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Navigation;
using CymeVik.Web.UI.Navigation.Pages;
using ST=CymeVik.Text;
using CymeVik.Text.Resources.Web.UI.Shared;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Business.Security;
using System.Collections;
using System.Collections.Generic;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Resources;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Utils;
using CymeVik.Web.UI.Controls.Format;
using App_Code;

public partial class Account_Login : BasePage, IDoNotEnforcePageId
{
    #region ASP.net components

	protected bool IsApplicationLocked
	{
		get
		{
			// True only off localhost and when the application-level IsApplicationLocked value is
			// true; an unset value casts to null and counts as unlocked.
			return (!HttpUtils.IsLocalhost() && (bool?)HttpContext.Current.Application["IsApplicationLocked"] == true);
		}
	}
 	#endregion

    #region Constructors
    public Account_Login() 
        {
        ShowApplicationMenu = false;
        ShowSystemMenu = false;
        ShowTestMode = false;
        AllowAutoComplete = true;
        }
    #endregion

    #region Datasource Methods
    protected override IDictionary GetDataCacheParameters()
        {
        // Returns an empty case-insensitive table instead of the global parameters the other
        // account pages use.
        return CollectionUtils.CreateCaseInsensitiveHashtable();
        }
    #endregion

    #region Event Handlers
    protected void LoginButton_Click(Object sender, EventArgs e)
        {
        String loginName = Username.Text;
        String password = Password.Text;

        LoginResult result = SecurityManager.GetLoginInformation(loginName, password);
		string errorKey = ErrorMessageResourceUtils.GetResourceKey(result.LoginError);
		// A non-null key wins over expiry, so a failed login never reaches the change-password
		// redirect.
		if (errorKey != null)
		{
			Page.Validators.Add(new FailedValidation(errorKey));
		}
		else if (result.IsPasswordExpired)
		{
			PageLinks.Account.ChangePassword.UrlCreator(result.UserId).Redirect();
		}
		else
		{
			SecurityUtils.PerformLogin(result);
		}
	}
	#endregion

    #region Page Events
    private void Page_Load(object sender, EventArgs e)
        {
        // Logout only on the first request, not on the postback that carries the submitted
        // credentials.
        if (!IsPostBack)
            SecurityUtils.PerformLogout();

		BrowserUtils.HandleBrowserIncompatability();

		// Check to see if javascript is enabled...
		HttpCookie cookie = Request.Cookies["JavaScriptEnabled"];
		if (cookie == null)
		{
			cookie = new HttpCookie("JavaScriptEnabled", "true");
			Response.Cookies.Add(cookie);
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
