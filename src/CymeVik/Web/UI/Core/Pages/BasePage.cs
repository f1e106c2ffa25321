/*
 * Base for the application's Web Forms pages. It lazily fills the session data cache's parameters,
 * sets cultures from user preferences, detects stale postbacks through a per-session page id,
 * binds the page itself on Load, and extends the server session after each render. Subclasses
 * supply cache parameters through GetDataCacheParameters. LoadParameters subscribers, including
 * those relayed by BaseUserControl, can add entries when the cache first initializes. Calls to
 * DataBind are blocked; binding happens in BasePageLoad and ReDataBind. Dialog helpers register
 * jQuery startup scripts through the ScriptManager.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using System.Web.UI;
using CymeVik.Business.Customers;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Constants;
using CymeVik.Common.Core.Encryption;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Validation;
using CymeVik.Core.Caches;
using CymeVik.Core.Value;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core.CachedData;
using CymeVik.Web.UI.Core.UserControls;
using static CymeVik.Web.UI.Navigation.Pages.PageLinks;
using static CymeVik.Web.UI.Navigation.Pages.PageLinks.Browser;
using CymeVik.Web.UI.Security;
using CymeVik.Web.UI.Utils;

namespace CymeVik.Web.UI.Core.Pages
{
	public abstract class BasePage : ViewPage
	{
		private bool _resetCache = true;
		private bool _resetPageHistory = true;
		private bool _showApplicationMenu = true;
		private bool _showSystemMenu = true;
		private bool _showTestMode = true;
		private bool _addToHistory = true;
		private string _ieDocumentVersion = "IE=11";

		protected bool ShowTestMode
		{
			get
			{
				return _showTestMode;
			}
			set
			{
				_showTestMode = value;
			}
		}
		
		/// <summary>
		/// Built once per page instance against the current HttpContext with empty RouteData, so it
		/// carries no route values of the request.
		/// </summary>
		public UrlHelper Url => _url ?? (_url = new UrlHelper(new RequestContext(new HttpContextWrapper(HttpContext.Current), new RouteData())));

		public bool AllowAutoComplete { get; protected set; }

		public event EventHandler<LoadParametersEventArgs> LoadParameters;

		public DataCache DataCache
			{
				get
				{
					// Initialization runs only while the session cache has no parameters. The
					// _isInitializingCache flag makes a nested read from GetDataCacheParameters or
					// from a handler return the cache as it is instead of recursing.
					if (SessionManager.DataCache.Parameters == null && _isInitializingCache == false)
					{
						_isInitializingCache = true;
						try
						{
							// Parameters are assigned before the event fires, so handlers receive,
							// and can add to, the very dictionary the cache holds.
							SessionManager.DataCache.Parameters = GetDataCacheParameters();

							if (LoadParameters != null)
							{
								LoadParameters(this, new LoadParametersEventArgs(SessionManager.DataCache.Parameters));
							}
						}
						finally
						{
							// Cleared in finally so that an exception from a subclass or handler
							// does not block initialization on later reads.
							_isInitializingCache = false;
						}
					}

					return SessionManager.DataCache;
				}
			}

			public PageInfo PageInfo
		{
			get
			{
				if (_pageInfo == null)
				{
					_pageInfo = new PageInfo(Request);
				}

				return _pageInfo;
			}
		}

			public int? ProjectId => ContextManager.Current.CurrentProjectId;

			public ProjectValue ProjectValue => ContextManager.Current.CurrentProject;

			public bool ResetCache
			{
				get { return _resetCache; }
				set { _resetCache = value; }
			}

			public string HelpUrl
			{
				get
				{
					return CymeVik.Business.Config.ApplicationUIContext.HelpUrlMap.GetHelpUrl(PageInfo.Id);
				}
			}

			public bool AddToHistory
			{
				get { return _addToHistory; }
				set { _addToHistory = value; }
			}

			public bool ResetPageHistory
			{
				get { return _resetPageHistory; }
				set { _resetPageHistory = value; }
			}

			public ScriptManager ScriptManager => ScriptManager.GetCurrent(Page);

			public bool ShowApplicationMenu
			{
				get { return _showApplicationMenu; }
				set { _showApplicationMenu = value; }
			}

			public bool ShowSystemMenu
			{
				get { return _showSystemMenu; }
				set { _showSystemMenu = value; }
			}

			public string IEDocumentVersion
			{
				get { return _ieDocumentVersion; }
				set { _ieDocumentVersion = value; }
			}

			protected int CustomerId => CymeVikPrincipal.Current.Session.CustomerId;

			/// <summary>
			/// Read from the current context on first access and cached for the life of this page
			/// instance.
			/// </summary>
			public ParameterCollection PageParameters => _pageParameters ?? (_pageParameters = ContextManager.Current.RequestParameters);

			protected SessionManager SessionManager => ContextManager.Current.SessionManager;

			protected int UserId => CymeVikPrincipal.Current.UserId;

			protected UserPreference UserPreference => SessionManager.UserPreference;

			protected override void InitializeCulture()
			{
				try
				{
					// Cultures are set only for authenticated users; anonymous requests keep their
					// defaults.
					if (SecurityUtils.IsAuthenticated())
					{
						CustomerValue customer = CustomerCache.GetValue(CustomerId);
						SystemUtils.InitializeCultures(UserPreference.Language, UserPreference.DateFormat, customer.AllowDateFormatPreference,
							(CymeVikPrincipal.Current.SecurityContext.LoginResult.GetUsersDateFormat(customer.CustomerId)));
					}
				}
				catch
				{
					// Any exception during customer lookup or culture setup becomes a failed
					// validation carrying the language preference instead of propagating.
					Validators.Add(new FailedValidation("InvalidLanguage", UserPreference.Language));
				}
			}

			public void CloseDialog(string dialogVariableName)
			{
				// The script runs once, on the next pageLoad event. The key includes the dialog
				// name, so several dialogs can be closed in one response.
				string script = string.Format("$(document).one('pageLoad', function() {{ {0}.closeDialog(); }});", dialogVariableName);
				ScriptManager.RegisterStartupScript(this, GetType(), "CloseDialog." + dialogVariableName, script, true);
			}

			public void ShowDialog(string dialogVariableName)
			{
				// With a null parameter and no quoting, the format renders an empty argument. For
				// "dlg" the script becomes $(document).one('pageLoad', function()
				// {dlg.openDialog();}).
				ShowDialog(dialogVariableName, null, false);
			}

			public void ShowDialog(string dialogVariableName, string parameter, bool quoteParameter)
			{
				ShowDialog("pageLoad", dialogVariableName, parameter, quoteParameter);
			}

			public void ShowDialog(string loadEvent, string dialogVariableName, string parameter, bool quoteParameter)
			{
				// The parameter is inserted into the script as is; quoting makes it a JavaScript
				// string literal, so 42 becomes '42'.
				if (quoteParameter)
					parameter = "'" + parameter + "'";

				string script = string.Format("$(document).one('{0}', function() {{{1}.openDialog({2});}})",
					loadEvent, dialogVariableName, parameter);
				// Keyed per dialog name, so a second ShowDialog for the same dialog in one request
				// is not registered again.
				ScriptManager.RegisterStartupScript(this, GetType(), "OpenDialog." + dialogVariableName, script, true);
			}

			#region Private Fields

			private bool _isInitializingCache;
			private PageInfo _pageInfo;
			private ParameterCollection _pageParameters;

			#endregion

			public AspxFileInfo AspxFileInfo
			{
				get
				{
					if (_aspxFileInfo == null)
					{
						_aspxFileInfo = new AspxFileInfo(this, GetType());
					}

					return _aspxFileInfo;
				}
			}

			protected override void OnInit(EventArgs e)
			{
				base.OnInit(e);

				// Hooked here so every derived page gets page-id handling, data binding and
				// test-mode marking without overriding OnLoad.
				Load += BasePageLoad;

				AspxFileInfo.RegisterCssAndJavascript();
			}

			protected override void Render(HtmlTextWriter writer)
			{
				// The session expiry is pushed out after the markup is written, using the session
				// timeout in seconds: 20 minutes gives 1200. Requests without a principal or
				// session skip this step.
				base.Render(writer);

				CymeVikPrincipal principal = CymeVikPrincipal.Current;

				if (principal?.Session != null)
				{
					int timeout = principal.Session.TimeoutMinutes*60;
					ServiceLocator<ISessionServices>.Instance.UpdateExpiration(principal.Session.SessionId, timeout, null);
				}
			}
			
			protected void BasePageLoad(object sender, EventArgs e)
			{
				// Pages implementing IDoNotEnforcePageId, such as the popup base pages, skip the
				// page-id check.
				if (!(this is IDoNotEnforcePageId))
				{
					HandlePageId();
				}
				try
				{
					// Calls base.DataBind directly because this class's own DataBind override
					// throws.
					base.DataBind();
				}
				catch (Exception ex)
				{
					PageInfo pageInfo = PageInfo;
					// Wraps the error so that the failing page's name and id appear in the
					// message, keeping the original as the inner exception.
					throw new Exception(string.Format("Exception during DataBinding on page {0} ({1})", pageInfo.DisplayName, pageInfo.Id), ex);
				}
				// Adds the TestMode CSS class on the client when the current project has test
				// status, unless the page turns ShowTestMode off.
				if (ShowTestMode && ProjectValue != null && ProjectValue.Status == ProjectStatus.Test)
				{
					ScriptManager.RegisterStartupScript(this, GetType(), "TestMode", "$('body').addClass('TestMode');", true);
				}
			}

			private void HandlePageId()
			{
				if (IsPostBack)
				{
					var viewstateKey = (string)ViewState[PageIdKey];
					var sessionKey = (string)Session[PageIdKey];
					
					// A mismatch means a later first load in the same session replaced the session
					// id, so this postback is redirected. An empty session value lets the postback
					// through.
					if (!string.IsNullOrEmpty(sessionKey) && viewstateKey != sessionKey)
					{
						MultipleBrowserWindowDetection.UrlCreator().Redirect();
					}
				}
				else if (!IsPostBack)
				{
					// Each first load issues a fresh GUID in both view state and session, so only
					// postbacks from the most recently loaded page pass the check.
					string pageId = Guid.NewGuid().ToString();
					ViewState[PageIdKey] = pageId;
					Session[PageIdKey] = pageId;
				}
			}

			protected void PopupSubmitCancel()
			{
			ScriptManager.RegisterStartupScript(this, GetType(), "PopupSubmit", "$(document).ready(function() {{ stx.PopupDialog.submitCancel(); }});", true);
			}

			protected void PopupSubmitContinue()
			{
				// IsValid is lower-cased so the script receives a JavaScript boolean literal.
				string script = string.Format("$(document).ready(function() {{ stx.PopupDialog.submitContinue({0}); }});", Page.IsValid.ToString().ToLower());
			// Shares the PopupSubmit key with PopupSubmitCancel, so only the first of the two
			// registered in a request is emitted.
			ScriptManager.RegisterStartupScript(this, GetType(), "PopupSubmit", script, true);
			}

			public void ReDataBind()
			{
				// Normally never call DataBind on a page (the framework does it for you).
				// Although on our popups, we will act like this is an original page load
				// so that the page can setup itself at the first page load, and then
				// reset itself at each post back event

				base.DataBind();

				// After the page is rebound, the active control found under it (see
				// ActivatableControlPanel.GetActiveControl) is rebound as well.
				ActivatableControl activeControl = ActivatableControlPanel.GetActiveControl(this);
				if (activeControl != null)
				{
					activeControl.ReDataBind();
				}
			}

			public override void DataBind()
			{
				// Blocked so pages are not bound a second time; use ReDataBind when an explicit
				// rebind is needed.
				throw new Exception("The framework handles DataBinding.  You should not call this method directly on a page");
			}

			private void Page_Error(object sender, EventArgs e)
			{
				// Clears every panel's stored active-control preference and persists the change,
				// so the next first load does not restore the same control from preference.
				foreach (ActivatableControlPanel activatableControlPanel in ControlUtils.FindAllControls<ActivatableControlPanel>(this))
				{
					SessionManager.UserPreference.SetValue<string>(activatableControlPanel.ActivatedPanelPreferenceId, null);
				}

				SessionManager.UserPreferences.PersistChanges();
			}

			private const string PageIdKey = "PageIdKey";
			private AspxFileInfo _aspxFileInfo;
			private UrlHelper _url;
			/// <summary>
			/// Supplies the parameter dictionary the first time DataCache is read while the session
			/// cache's parameters are unset.
			/// </summary>
			protected abstract IDictionary GetDataCacheParameters();
	}
}
