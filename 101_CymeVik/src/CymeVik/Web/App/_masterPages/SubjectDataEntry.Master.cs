/*
 * Master-page code-behind for the subject data entry layout. Page_Load data-binds the head, logo,
 * system menu, footer and script section on every request. Render shows the system menu only when
 * the hosting BasePage asks for it and registers the client submit guard. The async postback
 * handler builds the error text sent to the client.
 */
using System;
using CymeVik.Common.Core.Applications;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Mvc;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.Navigation.Pages;

namespace CymeVik.Web.App._masterPages
{
	public partial class SubjectDataEntry
	{
		#region SessionManager

		public SessionManager SessionManager
		{
			get { return ContextManager.Current.SessionManager; }
		}

		#endregion

		#region PageTitle

		protected string PageTitle
		{
			get
			{
				BasePage basePage = Page as BasePage;

				if (basePage != null)
				{
					return basePage.PageInfo.DisplayName;
				}

				return "";
			}
		}

		#endregion

		protected void Page_Load(object sender, EventArgs e)
		{
			// Data-binding expressions in these controls' markup are evaluated only when DataBind
			// is called, so without these calls they render nothing.
			Head1.DataBind();
			Logo.DataBind();
			SystemMenu.DataBind();
			Footer.DataBind();
			ScriptSection.DataBind();
		}

		#region Render

		protected override void Render(System.Web.UI.HtmlTextWriter writer)
		{
			Page.ClientScript.RegisterOnSubmitStatement(GetType(), "stx.onsubmit", "if (!stx.onSubmit()) { return false; }");

			var basePage = Page as BasePage;

			if (basePage != null)
			{
				SystemMenu.Visible = basePage.ShowSystemMenu;
			}

			base.Render(writer);
		}

		#endregion

		/// <summary>
		/// Nothing is logged here, unlike the main layout; the text is the message, any ExtraInfo,
		/// then the stack trace when debugging is enabled.
		/// </summary>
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
