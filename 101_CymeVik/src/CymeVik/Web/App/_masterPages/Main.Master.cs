/*
 * Master-page code-behind that fits the shared layout to the current page and user. Page_Load
 * hides application-menu items the authenticated user has no role for. Render then applies the
 * hosting BasePage's menu flags, hides empty title and toolbar regions and registers a client
 * submit guard. The async postback error handler logs the exception and builds the text the
 * ScriptManager sends back. Session and preference properties are read through
 * ContextManager.Current on each access.
 */
using System;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Controls.Badges;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Mvc;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.Navigation.Pages;

namespace CymeVik.Web.App._masterPages
{
	public partial class Main
	{
		#region SessionManager

		public SessionManager SessionManager
		{
			get { return ContextManager.Current.SessionManager; }
		}

		#endregion

		#region UserPreference

		public UserPreference UserPreference
		{
			get { return ContextManager.Current.SessionManager.UserPreference; }
		}

		#endregion

		#region AllowAutoComplete

		/// <summary>
		/// This uses a direct cast, unlike PageTitle, so a page not derived from BasePage throws
		/// InvalidCastException here.
		/// </summary>
		protected bool AllowAutoComplete
		{
			get { return ((BasePage)Page).AllowAutoComplete; }
		}

		#endregion

		#region IsUserPreferenceOk

		protected bool IsUserPreferenceOk
		{
			get { return SecurityUtils.IsAuthenticated(); }
		}

		#endregion

		#region PageTitle

		/// <summary>
		/// Falls back to an empty title when the page is not a BasePage.
		/// </summary>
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

		#region Render

		protected override void Render(System.Web.UI.HtmlTextWriter writer)
		{
			// Registered under this master's type and key, so it is emitted once per page; the
			// form submit is cancelled whenever stx.onSubmit() returns false.
			Page.ClientScript.RegisterOnSubmitStatement(GetType(), "stx.onsubmit", "if (!stx.onSubmit()) { return false; }");

			var basePage = Page as BasePage;

			if (basePage != null)
			{
				ApplicationMenu.Visible = basePage.ShowApplicationMenu;
				SystemMenu.Visible = basePage.ShowSystemMenu;

        // This is checked during Render, after content pages have filled the placeholders, so a
        // page that supplies no title or toolbar content gets no empty wrapper.
        PageTitleCtrl.Visible = PageTitleContent.HasControls();
        Toolbar.Visible = ToolbarContent.HasControls();
			}

			base.Render(writer);
		}

		#endregion

		protected void Page_Load(object sender, EventArgs e)
		{
			if (SecurityUtils.IsAuthenticated() && !ContextManager.Current.SessionManager.AuthorizationContext.IsSuperUserContext)
			{
				AuthorizationContext authorizationContext = ContextManager.Current.SessionManager.AuthorizationContext;

				// Anonymous users and super-user contexts skip these lines and keep the markup's
				// visibility. Otherwise an item shows when the user holds the role on at least one
				// project. Workbench also shows for users assigned to any workspace, and Projects
				// shows for either creation or management rights.
				WorkbenchMenuItem.Visible = authorizationContext.HasRoleForAnyProject(SystemRole.DatasetManagement) || authorizationContext.IsUserAssignedToAnyWorkspace;
				DataSetsMenuItem.Visible = authorizationContext.HasRoleForAnyProject(SystemRole.DatasetManagement);
				ReportsMenuItem.Visible = authorizationContext.HasRoleForAnyProject(SystemRole.Reports);
				ProjectsMenuItem.Visible = authorizationContext.HasRoleForAnyProject(SystemRole.ProjectCreation) || authorizationContext.HasRoleForAnyProject(SystemRole.ProjectManagement);
				SystemSetupMenuItem.Visible = authorizationContext.HasRoleForAnyProject(SystemRole.SystemSetup);
				SystemAdministrationMenuItem.Visible = authorizationContext.HasRoleForAnyProject(SystemRole.SystemAdministration);
				MedicationsMenuItem.Visible = authorizationContext.HasRoleForAnyProject(SystemRole.MedicationManagement);
			}
		}

		protected void ScriptManager_AsyncPostBackError(object sender, System.Web.UI.AsyncPostBackErrorEventArgs e)
		{
			//CR: Log error to website logs...
			LogFactory.GetErrorLogger().Log(e.Exception);

			// The message is the exception text, then the formatted stack trace only when
			// debugging is enabled, then any ExtraInfo stored in Exception.Data.
			string stackTrace = Context.IsDebuggingEnabled ? ExceptionUtils.FormatStackTraceForDisplay(e.Exception) : "";
			if (e.Exception.Data["ExtraInfo"] != null)
			{
				ScriptManager.AsyncPostBackErrorMessage = e.Exception.Message + stackTrace + e.Exception.Data["ExtraInfo"];
			}
			else
			{
				ScriptManager.AsyncPostBackErrorMessage = e.Exception.Message + stackTrace;
			}

			if (Context.IsDebuggingEnabled)
				ScriptManager.AsyncPostBackErrorMessage += "\r\n\r\n" + e.Exception.StackTrace;
		}
	}
}
