/*
 * Base class for the application's user controls, which must sit on a BasePage. OnInit subscribes
 * to the page's LoadParameters event and passes it on through this control's own LoadParameters
 * event. It then registers the control's CSS and JavaScript through a lazily created AspxFileInfo.
 * Most other members forward to the hosting BasePage or to the session and context managers,
 * casting Page to the needed page type each time.
 */
using System;
using System.IO;
using System.Web;
using System.Web.UI;
using CymeVik.Core.Value;
using CymeVik.Web.UI.Core.CachedData;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.Presenter;
using CymeVik.Web.UI.Utils;

namespace CymeVik.Web.UI.Core.UserControls
{
    /// <summary>
    /// UserControl is the base class for any UserControls inside of the UserInterface Project.  It
    /// wraps the functionality for registering css and javascript without the page needing to know
    /// about them.
    /// </summary>
    public class BaseUserControl : ActivatableControl
    {
        /// <summary>
        /// Created on first use by the AspxFileInfo property and reused for the rest of the
        /// control's life.
        /// </summary>
        private AspxFileInfo _aspxFileInfo;
        /// <summary>
        /// Null until UrlBase first computes it from the runtime type name.
        /// </summary>
        private string _urlBase;

        #region Events
        /// <summary>
        /// Raised whenever the hosting BasePage raises its own LoadParameters, with the page's
        /// sender and arguments passed through unchanged.
        /// </summary>
        public event EventHandler<LoadParametersEventArgs> LoadParameters;
        #endregion

        #region Properties
        public int CustomerId
        {
            get { return SessionManager.AuthorizationContext.CustomerId; }
        }

        public ProjectValue2 Project
        {
            get
            {
                return ContextManager.Current.CurrentProject;
            }
        }

        public DataCache DataCache
        {
            get
            {
                if (Page is BasePage)
                {
                    return ((BasePage) Page).DataCache;
                }

                throw new Exception("Task.Control.Search must be placed on a page that extends BasePage");
            }
        }

        public ParameterCollection PageParameters
        {
            get
            {
                // A direct cast, unlike DataCache; OnInit has already thrown for any other page
                // type.
                return ((BasePage) Page).PageParameters;
            }
        }

        public ScriptManager ScriptManager
        {
            get { return ScriptManager.GetCurrent(Page); }
        }

        public int UserId
        {
            get { return SessionManager.AuthorizationContext.UserId; }
        }

        protected BasePage BasePage
        {
            get
            {
                return (BasePage) Page;
            }
        }

        protected string UrlBase
        {
            get
            {
                if (_urlBase == null)
                {
                    // Derives the control's folder from the compiled type name, e.g.
                    // "ASP.controls_search_results_ascx" becomes "ASP.controls/search/results",
                    // then "~/controls/search/results", and the final Substring cuts it to
                    // "~/controls/search". Underscores in folder names also turn into slashes.
                    _urlBase = GetType().FullName.Replace("_ascx", "").Replace("_", "/");
                    _urlBase = _urlBase.Replace("ASP.", "~/");
                    _urlBase = _urlBase.Substring(0, _urlBase.LastIndexOf("/"));
                }

                return _urlBase;
            }
        }

        protected UserPreference UserPreference
        {
            get
            {
                return SessionManager.UserPreference;
            }
        }
        #endregion

        #region Methods
        public void CloseDialog(string dialogVariableName)
        {
            ((BasePage) Page).CloseDialog(dialogVariableName);
        }

        /// <summary>
        /// Works only on an UpdateEntityBasePage; on any other page the cast throws
        /// InvalidCastException.
        /// </summary>
        protected void ForceDirty()
        {
            ((UpdateEntityBasePage) Page).ForceDirty();
        }

        public void RegisterJavascriptInclude(string javascriptFile)
        {
            // The file name is resolved against this control's own folder and is also the
            // registration key, so ScriptManager includes a given file only once per control type.
            string path = UrlBase + "/" + javascriptFile;

            ScriptManager.RegisterClientScriptInclude(this, GetType(),
                                                      javascriptFile,
                                                      ResolveUrl(path));
        }

        public void RegisterStartupScript(string key, string script)
        {
            // Passing true makes ScriptManager add the script tags, so the script argument should
            // be bare JavaScript.
            ScriptManager.RegisterStartupScript(this, GetType(), key, script, true);
        }

        public void ExecuteJavascript(string loadEvent, string script)
        {
            ((BasePage) Page).ExecuteJavascript(loadEvent, script);
        }

        public void ShowDialog(string dialogVariableName)
        {
            ((BasePage) Page).ShowDialog(dialogVariableName);
        }

        /// <summary>
        /// Runs base initialization first, then hooks the page event and registers assets, so both
        /// happen before the page's later lifecycle stages.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);

            //Our Base User Control should always be placed on an BasePage...
            if (Page is BasePage)
            {
                ((BasePage) Page).LoadParameters += BaseUserControl_LoadParameters;
            }
            else
            {
                throw new Exception("Controls derived from BaseUserControl must be placed on a page that extends BasePage");
            }

            // Asset registration is delegated to AspxFileInfo, which was created from this page
            // and this control's runtime type.
            AspxFileInfo.RegisterCssAndJavascript();
        }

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

        private void AutoRegisterCssAndJavascript()
        {
            // Takes the second-to-last underscore-separated segment of the type name, e.g.
            // "controls_search_results_ascx" yields "results", and looks for results.css and
            // results.js in UrlBase.
            string[] splitName = GetType().Name.Split('_');

            string fileName = splitName[splitName.Length - 2];

            //Register CSS...
            if (File.Exists(Request.MapPath(UrlBase + "/" + fileName + ".css")))
            {
                string cssFile = VirtualPathUtility.ToAbsolute(UrlBase + "/" + fileName + ".css");
                string cssStyle = string.Format("<link href='{0}' rel='stylesheet' type='text/css'/>", cssFile);

                // The stylesheet goes into the page header as a literal link tag, since the CSS is
                // not registered through ScriptManager.
                BasePage.Header.Controls.Add(new LiteralControl(cssStyle));
            }

            //Register JS...
            if (File.Exists(Request.MapPath(UrlBase + "/" + fileName + ".js")))
            {
                RegisterJavascriptInclude(fileName + ".js");
            }
        }

        private void BaseUserControl_LoadParameters(Object sender, LoadParametersEventArgs e)
        {
            // Skips raising the event when no handler has subscribed to this control's
            // LoadParameters.
            if (LoadParameters != null)
            {
                LoadParameters(sender, e);
            }
        }
        #endregion
    }
}
