using System;
using System.Collections;
using System.Web.UI;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Core.Value;
using CymeVik.Web.UI.Controls;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core.CachedData;
using CymeVik.Web.UI.Core.CachedData.DataCacheParameters;
using CymeVik.Web.UI.Core.SessionManagement;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Navigation.Pages.PageLinks.Browser;
using CymeVik.Web.UI.Utils;

namespace CymeVik.Web.UI.Core.Pages
{
    /// <summary>
    /// Base for application pages: sets culture, fills the data cache parameters lazily, guards
    /// against posting a page from a stale browser window, and records the session logout time at
    /// render.
    /// </summary>
    public abstract class BasePage : Page
    {
        private const string PageIdKey = "PageIdKey";

        private bool _resetCache = true;
        private bool _resetPageHistory = true;
        private bool _showApplicationMenu = true;
        private bool _showSystemMenu = true;
        private bool _showTestMode = true;
        private bool _addToHistory = true;
        private PageInfo _pageInfo;
        private ParameterCollection _pageParameters;
        private bool _isInitializingCache;

        protected bool ShowTestMode
        {
            get { return _showTestMode; }
            set { _showTestMode = value; }
        }

        public bool AllowAutoComplete { get; protected set; }

        public CymeVik.Web.UI.Core.CachedData.DataCache DataCache
        {
            get
            {
                // The flag stops re-entry while parameters are being built, because
                // GetDataCacheParameters or a LoadParameters handler may read DataCache again;
                // during that time the cache is returned with null Parameters.
                if (SessionManager.DataCache.Parameters == null && !_isInitializingCache)
                {
                    _isInitializingCache = true;
                    try
                    {
                        SessionManager.DataCache.Parameters = GetDataCacheParameters();
                        if (LoadParameters != null)
                        {
                            LoadParameters(this, new LoadParametersEventArgs(SessionManager.DataCache.Parameters));
                        }
                    }
                    finally
                    {
                        // Reset in finally so a failure while building parameters lets the next
                        // access retry.
                        _isInitializingCache = false;
                    }
                }
                return SessionManager.DataCache;
            }
        }

        /// <summary>
        /// Event handler for elements to use other than GetDataCacheParameters,
        /// which doesn't require subclassess to do anything.
        /// Only needed in the context of BasePage, by elements in the DataCache container
        /// </summary>
        public event EventHandler<LoadParametersEventArgs> LoadParameters;

        public PageInfo PageInfo
        {
            get
            {
                if (_pageInfo == null)
                {
                    _pageInfo = new PageInfo();
                }
                return _pageInfo;
            }
        }

        public int? ProjectId
        {
            get { return ContextManager.Current.CurrentProjectId; }
        }

        public ProjectValue2 ProjectValue
        {
            get { return ContextManager.Current.CurrentProject; }
        }
        
        public bool ResetCache
        {
            get { return _resetCache; }
            set { _resetCache = value; }
        }

        public string HelpUrl
        {
            get;
            set;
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

        public ScriptManager ScriptManager
        {
            get { return ScriptManager.GetCurrent(this); }
        }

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

        protected int CustomerId
        {
            get { return SessionManager.AuthorizationContext.CustomerId; }
        }

        public ParameterCollection PageParameters
        {
            get
            {
                if (_pageParameters == null)
                {
                    _pageParameters = ContextManager.Current.RequestParameters;
                }
                return _pageParameters;
            }
        }

        protected SessionManager SessionManager
        {
            get { return ContextManager.Current.SessionManager; }
        }

        protected int UserId
        {
            get { return SessionManager.AuthorizationContext.UserId; }
        }

        protected UserPreference UserPreference
        {
            get { return SessionManager.UserPreference; }
        }

        protected override void InitializeCulture()
        {
            try
            {
                // Only authenticated users have preferences to apply; anonymous requests keep the
                // default culture.
                if (SecurityUtils.IsAuthenticated())
                {
                    SystemUtils.SetCulture(UserPreference.Language);
                    SystemUtils.SetDateFormat(UserPreference.DateFormat, SessionManager.AuthorizationContext.LoginResult.AllowDateFormatPreference);
                }
            }
            catch
            {
                // A bad language setting is reported as a failed validation rather than breaking
                // the request. UserPreference is read again here, so that read must not throw as
                // well.
                Validators.Add(new FailedValidation("InvalidLanguage", UserPreference.Language));
            }
        }

        protected abstract IDictionary GetDataCacheParameters();


        public void CloseDialog(string dialogVariableName)
        {
            // $(document).one runs the handler once, on the next 'pageLoad', so the dialog closes
            // after the partial or full page load finishes.
            string js = string.Format("$(document).one('pageLoad', function() {{ {0}.closeDialog(); }});", dialogVariableName);
            // The key includes the dialog name, so registering the same dialog twice in a request
            // keeps only one script.
            ScriptManager.RegisterStartupScript(this, GetType(), "CloseDialog." + dialogVariableName, js, true);
        }

        public void ShowDialog(string dialogVariableName)
        {
            ShowDialog(dialogVariableName, null, false);
        }

        public void ShowDialog(string dialogVariableName, string parameter, bool quoteParameter)
        {
            ShowDialog("pageLoad", dialogVariableName, parameter, quoteParameter);
        }

        public void ShowDialog(string loadEvent, string dialogVariableName, string parameter, bool quoteParameter)
        {
            if (quoteParameter)
            {
                // Wraps the value in single quotes as a JavaScript string literal; the value is
                // not escaped, so it must not contain a quote.
                parameter = "'" + parameter + "'";
            }
            string js = string.Format("$(document).one('{0}', function() {{{1}.openDialog({2});}})",
                                               loadEvent, dialogVariableName, parameter);
            ScriptManager.RegisterStartupScript(this, GetType(), "OpenDialog." + dialogVariableName, js, true);
        }

        public void ExecuteJavascript(string loadEvent, string javascript)
        {
            string js = string.Format("$(document).one('{0}', function() {{{1}}})",
                                               loadEvent, javascript);
            // A new Guid in the key stops scripts from replacing each other, so every call adds
            // its own script.
            ScriptManager.RegisterStartupScript(this, GetType(), "OpenDialog." + Guid.NewGuid(), js, true);
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            // The base load handler is attached in OnInit so it is added before the Load handlers
            // that derived pages wire up later.
            Load += BasePageLoad;
            AspxFileInfo.RegisterCssAndJavascript();
        }

        private AspxFileInfo _aspxFileInfo;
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

        protected override void Render(HtmlTextWriter writer)
        {
            // Render runs on every page response, so each one pushes the logout time ahead by the
            // configured timeout, counted from now.
            base.Render(writer);
            // keep track of the time the page was rendered so we can display a message when it is about to timeout
            var logoutDateTime = DateTime.Now.AddMinutes(ApplicationContext.CymeVikSettings.TimeoutMinutes);
            CymeVikSessionStateModule.Instance.SetLogoutTime(logoutDateTime);
        }

        /// <summary>
        /// This is called at the beginning of the page load event
        /// It is not possible to hook the PageLoad event up from this class
        /// because the derived class will also need to hook into the even and we
        /// can't guarantee which event will fire first.
        /// </summary>
        protected void BasePageLoad(object sender, EventArgs e)
        {
            // Pages marked IDoNotEnforcePageId may be posted from more than one window and skip
            // the check.
            if (!(this is IDoNotEnforcePageId))
            {
                HandlePageId();
            }

            try
            {
                // Calls base.DataBind directly because this class's own DataBind override throws.
                base.DataBind();
            }
            catch (Exception ex)
            {
                var info = PageInfo;
                var message = string.Format("Exception during DataBinding on page {0} ({1})", info.DisplayName, info.Id);
                // Wraps the error with the page name and id so the failing page can be told apart
                // in logs.
                throw new Exception(message, ex);
            }

            // add a test mode class to the body if the current project is not in production
            if (ShowTestMode && ProjectValue != null && !ProjectValue.IsInProduction)
            {
                ScriptManager.RegisterStartupScript(this, GetType(), "TestMode", "$('body').addClass('TestMode');", true);
            }
        }

        /// <summary>
        /// A new id is stored in both ViewState and Session on every GET. A postback whose
        /// ViewState id differs from the session id came from an older window, and the user is
        /// redirected. An empty session id, for example after the session is lost, lets the
        /// postback through.
        /// </summary>
        private void HandlePageId()
        {
            if (IsPostBack)
            {
                var viewStatePageId = (string)ViewState[PageIdKey];
                var sessionPageId = (string)Session[PageIdKey];
                if (!string.IsNullOrEmpty(sessionPageId) && viewStatePageId != sessionPageId)
                {
                    // A different page was posted, so redirect to a valid page
                    var urlCreator = MultipleBrowserWindowDetection.UrlCreator();
                    // Response.Redirect ends the response here, so the return is not normally
                    // reached.
                    urlCreator.Redirect();
                    return;
                }
            }
            else if (!IsPostBack)
            {
                // Generate a unique page ID and save it
                var pageId = Guid.NewGuid().ToString();
                ViewState[PageIdKey] = pageId;
                Session[PageIdKey] = pageId;
            }
        }

        protected void PopupSubmitCancel()
        {
            ScriptManager.RegisterStartupScript(this, GetType(), "PopupSubmit",
                                                "$(document).ready(function() {{ stx.PopupDialog.submitCancel(); }});",
                                                true);
        }

        protected void PopupSubmitContinue()
        {
            // Passes the lowercased IsValid ("true" or "false") as a JavaScript boolean; the page
            // must have been validated before this is called.
            var js = string.Format("$(document).ready(function() {{ stx.PopupDialog.submitContinue({0}); }});", Page.IsValid.ToString().ToLower());
            ScriptManager.RegisterStartupScript(this, GetType(), "PopupSubmit", js, true);
        }

        /// <summary>
        /// this method will perform a databind on the page and will also databind any ajax enabled usercontrols
        /// such as the table layout control that have a databind in their overridden dataBind method.
        /// if this method is called from postback it should be called AFTER
        /// any events are handled on the usercontrols, otherwise the expected results may not occur because
        /// the usercontrol list might not be populated at the time the method is called.
        /// </summary>
        public void ReDataBind()
        {
            base.DataBind();
            var control = ActivatableControlPanel.GetActiveControl(this);
            if (control != null)
            {
                control.ReDataBind();
            }
        }

        // to prevent data weirdness we remove the DataBind() on the page level, you must use ReDataBind()
        public override void DataBind()
        {
            throw new Exception("The framework handles DataBinding.  You should not call this method directly on a page");
        }
    }
}
