/*
 * Base for user controls hosted on a BasePage. It exposes the page's data cache, parameters,
 * script manager and dialog helpers, and relays the page's LoadParameters event to its own
 * subscribers. OnInit requires the page to derive from BasePage and registers the control's CSS
 * and script through AspxFileInfo. UrlBase derives the control's virtual folder from its compiled
 * type name; script includes placed beside the control are resolved from it.
 */
using System;
using System.IO;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using System.Web.UI;
using CymeVik.Common.Core;
using CymeVik.Core.Value;
using CymeVik.Web.UI.Core.CachedData;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.Security;
using CymeVik.Web.UI.Utils;

namespace CymeVik.Web.UI.Core.UserControls
{
	public class BaseUserControl : ActivatableControl
	{
		private string _urlBase;

		public event EventHandler<LoadParametersEventArgs> LoadParameters;

		public int CustomerId => CymeVikPrincipal.Current.Session.CustomerId;

		public ProjectValue Project => ContextManager.Current.CurrentProject;

		/// <summary>
		/// Provides access to the Asp.Net Mvc UrlHelper
		/// </summary>
		public UrlHelper Url => _url ?? (_url = new UrlHelper(new RequestContext(new HttpContextWrapper(HttpContext.Current), new RouteData())));

		public DataCache DataCache
		{
			get
			{
				// Throws instead of returning null when the control is hosted on another page
				// type.
				if (Page is BasePage)
				{
					return ((BasePage) Page).DataCache;
				}

				throw new Exception("Task.Control.Search must be placed on a page that extends BasePage");
			}
		}

		/// <summary>
		/// Casts directly, so unlike DataCache this throws InvalidCastException on a page that is
		/// not a BasePage.
		/// </summary>
		public ParameterCollection PageParameters => ((BasePage) Page).PageParameters;
		public ScriptManager ScriptManager => ScriptManager.GetCurrent(Page);

		public int UserId => CymeVikPrincipal.Current.UserId;

		protected BasePage BasePage => (BasePage)Page;

		protected string UrlBase
		{
			get
			{
				if (_urlBase == null)
				{
					// Example: ASP.controls_search_list_ascx becomes ASP.controls_search_list,
					// then ASP.controls/search/list, then ~/controls/search/list, and is cut at
					// the last slash to ~/controls/search. Every underscore in the name becomes a
					// slash.
					_urlBase = GetType().FullName.Replace("_ascx", "").Replace("_", "/");
					_urlBase = _urlBase.Replace("ASP.", "~/");
					_urlBase = _urlBase.Substring(0, _urlBase.LastIndexOf("/"));
				}

				return _urlBase;
			}
		}

		protected UserPreference UserPreference => SessionManager.UserPreference;

		public AspxFileInfo AspxFileInfo
		{
			get
			{
				if (_aspxFileInfo == null)
				{
					_aspxFileInfo = new AspxFileInfo(Page, GetType());
				}

				return _aspxFileInfo;
			}
		}

		public void CloseDialog(string dialogVariableName)
		{
			((BasePage)Page).CloseDialog(dialogVariableName);
		}

		/// <summary>
		/// Only works on an UpdateEntityBasePage; the cast throws on any other page.
		/// </summary>
		protected void ForceDirty()
		{
			((UpdateEntityBasePage) Page).ForceDirty();
		}

		/// <summary>
		/// Registers a script include for a javascript file located beside the UserControl
		/// </summary>
		/// <param name="javascriptFile">Name of the javascript file in the same folder as the UserControl</param>
		public void RegisterJavascriptInclude(string javascriptFile)
		{
			// With UrlBase ~/controls/search and "list.js", the path is ~/controls/search/list.js.
			// The file name is the key, so the same control type including a file twice emits it
			// once.
			string path = UrlBase + "/" + javascriptFile;

			ScriptManager.RegisterClientScriptInclude(this, GetType(), javascriptFile, ResolveUrl(path));
		}

		public void RegisterStartupScript(string key, string script)
		{
			ScriptManager.RegisterStartupScript(this, GetType(), key, script, true);
		}

		public void ShowDialog(string dialogVariableName)
		{
			((BasePage)Page).ShowDialog(dialogVariableName);
		}

		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);

			// Subscribing here makes handlers attached to this control run when the page's
			// DataCache first initializes.
			if (Page is BasePage)
			{
				((BasePage)Page).LoadParameters += BaseUserControl_LoadParameters;
			}
			else
			{
				throw new Exception("Controls derived from BaseUserControl must be placed on a page that extends BasePage");
			}

			// Runs after the page check, so a misplaced control throws before anything is
			// registered.
			AspxFileInfo.RegisterCssAndJavascript();

		}

		private AspxFileInfo _aspxFileInfo;
		private UrlHelper _url;

		private void AutoRegisterCssAndJavascript()
		{
			string[] controlSplit = GetType().Name.Split('_');

			// The second-to-last underscore segment is the control name: controls_search_list_ascx
			// gives "list", so list.css and list.js are looked for beside the control.
			string controlName = controlSplit[controlSplit.Length - 2];

			if (File.Exists(Request.MapPath(UrlBase + "/" + controlName + ".css")))
			{
				string url = VirtualPathUtility.ToAbsolute(UrlBase + "/" + controlName + ".css");

				string css = string.Format("<link href='{0}' rel='stylesheet' type='text/css'/>", url);

				BasePage.Header.Controls.Add(new LiteralControl(css));
			}

			if (File.Exists(Request.MapPath(UrlBase + "/" + controlName + ".js")))
			{
				RegisterJavascriptInclude(controlName + ".js");
			}
		}

		private void BaseUserControl_LoadParameters(object sender, LoadParametersEventArgs e)
		{
			// The page, not this control, is passed on as the sender.
			if (LoadParameters != null)
			{
				LoadParameters(sender, e);
			}
		}
	}
}
