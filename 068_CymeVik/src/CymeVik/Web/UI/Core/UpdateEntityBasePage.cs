/*
 * Base for pages that validate and save one entity together with their active control panel and
 * any child IUpdateEntityUserControl controls. Save calls PerformValidate, which runs the
 * pre-validation hooks, validates the page once, then validates each visible child, and then calls
 * OnValidate. Only if both pass does it save the active panel, when that panel is an update
 * control, and call the subclass's OnSave. Client-side dirty tracking is driven by registering
 * startup scripts that call $.dirtyState, and a posted DirtyState_IsDirty flag is carried into the
 * next response. During PreRender, postbacks from "PopupContinue" or "PopupCancel" become a save
 * or a cancel followed by the popup submit call.
 */
using System;
using System.Web;
using System.Web.Caching;
using System.Web.UI;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Caching;
using CymeVik.Common.Core.Entity;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Navigation.Pages.Edit;
using CymeVik.Web.UI.Navigation.UI;
using CymeVik.Web.UI.Utils;
using CymeVik.Web.UltraWebGrid;

namespace CymeVik.Web.UI.Core
{
    public abstract class UpdateEntityBasePage : EntityBasePage
    {
        /// <summary>
        /// Set by the Validate override, so PerformValidate does not validate the page a second
        /// time in a request where validation has already run.
        /// </summary>
        bool _hasValidated;
        /// <summary>
        /// By default a successful save clears the client's dirty state.
        /// </summary>
        bool _resetDirtyStateOnSave = true;

        protected bool ResetDirtyStateOnSave {
            get { return _resetDirtyStateOnSave; }
            set { _resetDirtyStateOnSave = value; }
        }

        protected UpdateEntityBasePage() {
            ResetPageHistory = false;
        }

        /// <summary>
        /// If this returns false, Save returns false and the dirty state is left as it is.
        /// </summary>
        public abstract bool OnSave();
        public virtual bool OnCancel() {
            return true;
        }
        protected bool SetActivatedControlPanelPreferenceOnAdd { get; set; }
        public virtual void PreValidate()
        {

        }
        /// <summary>
        /// if returns false, does not save
        /// </summary>
        public virtual bool OnValidate()
        {
            return true;
        }

        public bool Cancel()
        {
            return OnCancel();
        }

        public override void Validate() {
            base.Validate();
            _hasValidated = true;
        }

        /// <summary>
        /// Order: the active panel's PreValidate, the page's PreValidate, each visible child's
        /// PreValidate, then page validation, then each visible child's Validate.
        /// </summary>
        public virtual bool PerformValidate() {
            var activatedControlPanel = ActivatableControlPanel.GetActiveControl(this);
            if(activatedControlPanel != null){
                activatedControlPanel.PreValidate();
            }
            PreValidate();
            var childControls = ControlUtils.FindAllChildren<IUpdateEntityUserControl>(this);
            // Every control found here must also derive from ActivatableControl, because the loop
            // casts each one.
            foreach(ActivatableControl childControl in childControls){
                if(childControl.Visible){
                    childControl.PreValidate();
                }
            }
            if(!_hasValidated){
                Page.Validate();
            }
            var isValid = Page.IsValid;
            foreach (var childControl in childControls) {
                if(childControl.Visible){
                    // Validate is called before the && so every visible child runs its checks and
                    // shows its errors even after an earlier failure.
                    isValid = childControl.Validate() && isValid;
                }
            }
            return isValid;
        }

        public bool Save()
        {
            // OnValidate runs only when PerformValidate has passed.
            if (PerformValidate() && OnValidate()) {
                var activatedControlPanel = ActivatableControlPanel.GetActiveControl(this);
                // The active panel is saved before the page's own OnSave.
                if(activatedControlPanel is IUpdateEntityUserControl){
                    var updatingActivatedControlPanel = (IUpdateEntityUserControl) activatedControlPanel;
                    updatingActivatedControlPanel.Save();
                }
                if (OnSave()) {
                    if(ResetDirtyStateOnSave){
                        ResetDirtyState();
                    }
                    return true;
                }
            }
            return false;
        }

        protected void ResetDirtyState()
        {
            // Registered under the key "Save", so it is written at most once per request.
            // ForceDirty and ForceDirtyIfDirty share the key "ForceDirty", so only the first of
            // them registered in a request reaches the page.
            ScriptManager.RegisterStartupScript(this, GetType(), "Save", "if (typeof($.dirtyState) != undefined) { $.dirtyState.resetDirtyState(); }", true);
        }

        public void ForceDirty() {
            ScriptManager.RegisterStartupScript(this, GetType(), "ForceDirty", "if (typeof($.dirtyState) != undefined) { $.dirtyState.forceDirty(); }", true);
        }
        public void ForceDirtyIfDirty() {
            ScriptManager.RegisterStartupScript(this, GetType(), "ForceDirty", "if (typeof($.dirtyState) != undefined) { $.dirtyState.forceDirtyIfDirty(); }", true);
        }
        protected override void OnPreRender(EventArgs e) {
            base.OnPreRender(e);
            // Account and user-name links in the master page are disabled on these pages when they
            // exist.
            var myAccountButton = (LinkButton) Master.FindControl("MyAccountButton");
            var usernameButton = (LinkButton) Master.FindControl("UserNameButton");
            
            if (myAccountButton != null) {
                myAccountButton.Enabled = false;
            }
            if (usernameButton != null) {
                usernameButton.Enabled = false;       
            }
            // postEventSourceID is the name of the posted event-target field. Because this runs in
            // PreRender, the save happens after the request's control events.
            if (Request[postEventSourceID] == "PopupContinue") {
                if (Save()) {
                    PopupSubmitContinue();
                }
            }
            if(Request[postEventSourceID] == "PopupCancel") {
                if (Cancel()) {
                    PopupSubmitCancel();
                }
            }
        }

        /// <summary>
        /// An entity counts as new only when there is no EntityId and nothing is cached under the
        /// given key.
        /// </summary>
        protected bool IsNewEntity(object cacheKey)
        {
            return !EntityId.HasValue && !DataCache.Contains(cacheKey);
        }

        protected override void OnInit(EventArgs e) {
            // Page_Load is attached before the base OnInit runs, so it is in place for this
            // request's Load.
            Load += Page_Load;
            base.OnInit(e);
        }

        void Page_Load(object sender, EventArgs e) {
            // On the first load of a page without an EntityId, the activatable panels are told not
            // to set their preference, unless SetActivatedControlPanelPreferenceOnAdd is on.
            if(!SetActivatedControlPanelPreferenceOnAdd && !IsPostBack && EntityId == null){
                var activableControlPanels = ControlUtils.FindAllControls<ActivatableControlPanel>(this);
                foreach(var panel in activableControlPanels){
                    panel.DoNotSetPreference = true;
                }
            }
            // A posted "true" is written back as a hidden field, and the client is forced dirty,
            // so the flag survives into the next postback.
            var isDirty = TypeConvert.ChangeType<bool?>(Request.Params["DirtyState_IsDirty"]);
            if(isDirty == true){
                ClientScript.RegisterHiddenField("DirtyState_IsDirty", "true");
                ForceDirty();
            }
        }
    }
    public abstract class UpdateEntityBasePage<T> : UpdateEntityBasePage
    {
        protected abstract T GetEntity();
        protected T Entity
        {
            get
            {
                // GetEntity is called on every access; nothing is cached here.
                return GetEntity();
            }
        }
    }
}
