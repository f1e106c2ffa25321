/*
 * Master page for subject data entry pages, supplying the page title, a session timeout in seconds
 * and the error text shown for failed partial postbacks. On load it data-binds its head, logo,
 * menu, footer and script section. Before rendering it registers a submit check and lets a
 * BasePage show or hide the system menu through ShowSystemMenu.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.Security;


public partial class _masterPages_SubjectDataEntry : MasterPage
{
	#region Properties
	public SessionManager SessionManager { get { return ContextManager.Current.SessionManager; } }

	protected string PageTitle
	{
		get
		{
			BasePage page = Page as BasePage;
			if (page != null)
				return page.PageInfo.DisplayName;
			else
				return "";
		}
	}
	protected int SessionTimeout
	{
		get
		{
			CymeVikPrincipal principal = CymeVikPrincipal.Current;
			// Example: a session TimeoutMinutes of 20 gives 1200 seconds; with no principal or no
			// session the fallback is 1800.
			if (principal?.Session != null)
				return principal.Session.TimeoutMinutes * 60;

			// The cookie is set to 30 minutes by default. We'll use that.
			return 30 * 60;
		}
	}
	#endregion

	#region Control event handlers
	protected void Page_Load(object sender, EventArgs e)
	{
		Head1.DataBind();
		Logo.DataBind();
		SystemMenu.DataBind();
		Footer.DataBind();
		ScriptSection.DataBind();
	}

	protected override void Render(HtmlTextWriter writer)
	{
		// Form submission stops when the client-side stx.onSubmit returns false; registering under
		// a fixed type and key adds the statement only once per page.
		Page.ClientScript.RegisterOnSubmitStatement(GetType(), "stx.onsubmit", "if (!stx.onSubmit()) { return false; }");

		BasePage page = Page as BasePage;
		if (page != null)
		{
			SystemMenu.Visible = page.ShowSystemMenu;
		}

		base.Render(writer);
	}

	/// <summary>
	/// When debugging is enabled, only the outer exception's stack trace is appended. ExtraInfo follows the message with no
	/// separator.
	/// </summary>
	protected void ScriptManager_AsyncPostBackError(object sender, AsyncPostBackErrorEventArgs e)
	{
		if (e.Exception.Data["ExtraInfo"] != null)
		{
			ScriptManager.AsyncPostBackErrorMessage = e.Exception.Message + e.Exception.Data["ExtraInfo"];
		}
		else
		{
			ScriptManager.AsyncPostBackErrorMessage = e.Exception.Message;
		}
		if (Context.IsDebuggingEnabled)
			ScriptManager.AsyncPostBackErrorMessage += "\r\n\r\n" + e.Exception.StackTrace;
	}
	#endregion
}
