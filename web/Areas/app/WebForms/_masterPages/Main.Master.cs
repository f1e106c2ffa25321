using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using NLog;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.Services.Areas.client.Views;
using CymeVik.Web.Services.Areas.client.Views.Shared;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Security;

public partial class _masterPages_Main : MasterPage, CymeVikMasterPage
{
	private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

	#region Properties
	public bool EnableMyAccount { get; set; } = true;
	public SessionManager SessionManager { get { return ContextManager.Current.SessionManager; } }
	public UserPreference UserPreference { get { return ContextManager.Current.SessionManager.UserPreference; } }

	/// <summary>
	/// The direct casts here and below throw InvalidCastException on a page that is not a BasePage,
	/// unlike PageTitle, which falls back to an empty string.
	/// </summary>
	protected bool AllowAutoComplete { get { return ((BasePage)Page).AllowAutoComplete; } }
	protected bool IsUserPreferenceOk { get { return SecurityUtils.IsAuthenticated(); } }
	protected string IEDocumentVersion { get { return ((BasePage)Page).IEDocumentVersion; } }
	protected string PageTitle
	{
		get
		{
			BasePage page = Page as BasePage;
			if (page != null)
				return page.PageInfo.DisplayName;

			return "";
		}
	}
	/// <summary>
	/// Value in seconds: a 20-minute session gives 1200. Without a session it gives 1800.
	/// </summary>
	protected int SessionTimeout
	{
		get
		{
			CymeVikPrincipal principal = CymeVikPrincipal.Current;
			if (principal?.Session != null)
				return principal.Session.TimeoutMinutes * 60;

			// The cookie is set to 30 minutes by default. We'll use that.
			return 30 * 60;
		}
	}
	#endregion

	#region Control methods
	protected override void Render(HtmlTextWriter writer)
	{
		#region CheckOut/CheckIn Securing
		//Add on to the client side script to check the edit lock.
		Page.ClientScript.RegisterOnSubmitStatement(GetType(), "stx.onsubmit", "if (!stx.onSubmit()) { return false; }");
		#endregion

		#region Customization for BasePage
		// Done at render time so content added late in the lifecycle still counts. An empty title
		// or toolbar is hidden.
		if (Page is BasePage)
		{
			PageTitleCtrl.Visible = PageTitleContent.HasControls();
			Toolbar.Visible = ToolbarContent.HasControls();
		}
		#endregion
		base.Render(writer);
	}

	protected void Page_Load(object sender, EventArgs e)
	{
	}
	#endregion

	#region Control event handlers
	/// <summary>
	/// The message carries any ExtraInfo. Only when debugging is enabled, it also carries the formatted
	/// trace, and the raw stack trace of every exception in the inner chain follows, outermost first,
	/// each after a blank line.
	/// </summary>
	protected void ScriptManager_AsyncPostBackError(object sender, AsyncPostBackErrorEventArgs e)
	{
		string stackTrace = Context.IsDebuggingEnabled ? ExceptionUtils.FormatStackTraceForDisplay(e.Exception) : "";
		if (e.Exception.Data["ExtraInfo"] != null)
		{
			ScriptManager.AsyncPostBackErrorMessage = e.Exception.Message + stackTrace + e.Exception.Data["ExtraInfo"];
		}
		else
		{
			ScriptManager.AsyncPostBackErrorMessage = e.Exception.Message + stackTrace;
		}

		// Append the stacktrace(s) to the error message when debugging is enabled.
		Exception ex = Context.IsDebuggingEnabled ? e.Exception : null;
		while (ex != null)
		{
			ScriptManager.AsyncPostBackErrorMessage += "\r\n\r\n" + ex.StackTrace;
			ex = ex.InnerException;
		}
	}
	#endregion
}
