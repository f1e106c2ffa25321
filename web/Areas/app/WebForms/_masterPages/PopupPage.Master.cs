using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.Security;

public partial class _masterPages_PopupPage : MasterPage
{
	#region Properties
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
	#endregion

	#region Control event handlers
	/// <summary>
	/// Only the outer exception's stack trace is appended, and only when debugging is enabled, unlike the main layout, which walks the
	/// inner exceptions. ExtraInfo follows the message with no separator.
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
