/*
 * Supplies the popup layout's title from the hosting BasePage and builds the error text returned
 * for failed async postbacks: the message, then any ExtraInfo, then the stack trace when debugging
 * is enabled.
 */
using System;
using CymeVik.Web.UI.Core.Pages;

namespace CymeVik.Web.App._masterPages
{
	public partial class PopupPage
	{
		#region PageTitle

		protected string PageTitle
		{
			get
			{
				var basePage = Page as BasePage;

				if (basePage != null)
				{
					return basePage.PageInfo.DisplayName;
				}

				return "";
			}
		}

		#endregion

		protected void ScriptManager_AsyncPostBackError(object sender, System.Web.UI.AsyncPostBackErrorEventArgs e)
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
	}
}
