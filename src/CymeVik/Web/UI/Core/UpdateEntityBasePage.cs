using System;
using System.Web.UI;
using CymeVik.Common.Core;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Utils;

namespace CymeVik.Web.UI.Core
{
    /// <summary>
    /// Base for edit pages. It handles the order of validation, saving, and the client-side
    /// dirty-state script.
    /// </summary>
    public abstract class UpdateEntityBasePage : EntityBasePage
    {
        private bool _hasValidated;
        private bool _resetDirtyStateOnSave = true;
        public bool AllowTabChangeWithErrors { get; set; }

        protected UpdateEntityBasePage()
        {
            ResetPageHistory = false;   
        }

        /// <summary>
        /// Subclasses can override this method to prevent the page from exiting if they fail to validate.
        /// </summary>
        public virtual bool OnCancel()
        {
            return true;
        }
        /// <summary>
        /// Subclasses can override this method to provide a sort of 'pre validate' to perform a sanity check.
        /// </summary>
        public virtual void PreValidate()
        {
        }

        /// <summary>
        /// Subclasses can override this method to provide custom validation.
        /// </summary>
        /// <returns>True if entity validated, false otherwise.</returns>
        public virtual bool OnValidate()
        {
            return true;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the client dirty state is reset after a successful save.
        /// </summary>
        protected bool ResetDirtyStateOnSave
        {
            get { return _resetDirtyStateOnSave; }
            set { _resetDirtyStateOnSave = value; }
        }

        protected bool SetActivatedControlPanelPreferenceOnAdd { get; set; }

        /// <summary>
        /// Subclasses must override this method.
        /// </summary>
        /// <returns>True if entity saved correctly, false otherwise.</returns>
        public abstract bool OnSave();



        protected bool IsNewEntity(object cacheKey)
        {
            // The entity counts as new only when there is no EntityId and nothing for this key in
            // the DataCache yet, so a new entity that is already cached is treated as existing.
            return !EntityId.HasValue &&
                   !DataCache.Contains(cacheKey);
        }

        /// <summary>
        /// Calls the Cancel virtual method to allow subclasses to prevent the page from exiting.
        /// </summary>
        /// <returns>True if subclass allows exit, false otherwise.</returns>
        public bool Cancel()
        {
            return OnCancel();
        }




        public override void Validate()
        {
            foreach (System.Web.UI.WebControls.BaseValidator validator in Validators)
            {
                validator.Validate();
            }
            base.Validate();
            // This flag tells PerformValidate that validation has already run during this request,
            // which keeps it from validating twice.
            _hasValidated = true;

        }


        public virtual bool PerformValidate()
        {

            // Pre-validation runs in this order: the active panel, then the page, then each
            // visible child control. Hidden controls are skipped entirely.
            var activeControlPanel = ActivatableControlPanel.GetActiveControl(this);
            if (activeControlPanel != null)
            {
                activeControlPanel.PreValidate();
            }

            PreValidate();

            var controls = ControlUtils.FindAllChildren<IUpdateEntityUserControl>(this);

            foreach (ActivatableControl control in controls)
            {
                if (control.Visible)
                {
                    control.PreValidate();
                }
            }

            if (!_hasValidated)
            {
                Page.Validate();
            }
            var isValid = Page.IsValid;
            foreach (var control in controls)
            {
                if (control.Visible)
                {
                    // control.Validate() is evaluated first so that every visible control runs its
                    // validators, even after one of them has failed.
                    isValid = control.Validate() && isValid;
                }
            }
            return isValid;
        }


        /// <summary>
        /// Performs page validation. Subclasses should not override this method, but OnValidate instead.
        /// </summary>
        /// <returns>True if page validated and entity saved successfully, false otherwise.</returns>
        public bool Save()
        {
            // The order is fixed: validation, then OnValidate, then the active panel's own Save,
            // then OnSave. Dirty state is cleared only after OnSave succeeds.
            if (PerformValidate())
            {
                if (OnValidate())
                {
                    var activeControlPanel = ActivatableControlPanel.GetActiveControl(this);
                    if (activeControlPanel is IUpdateEntityUserControl)
                    {
                        ((IUpdateEntityUserControl) activeControlPanel).Save();
                    }
                    if (OnSave())
                    {
                        if (ResetDirtyStateOnSave)
                        {
                            ResetDirtyState();
                        }
                        return true;
                    }
                }
            }
            return false;
        }

        protected void ResetDirtyState()
        {
            // ResetDirtyState registers a startup script under the key "Save", so several calls in
            // one request add the script only once.
            ScriptManager.RegisterStartupScript(this,GetType(),"Save","if (typeof($.dirtyState) != undefined) { $.dirtyState.resetDirtyState(); }",true);
        }

        public void ForceDirty()
        {
            ScriptManager.RegisterStartupScript(this,GetType(),"ForceDirty","if (typeof($.dirtyState) != undefined) { $.dirtyState.forceDirty(); }",true);
        }
        public void ForceDirtyIfDirty()
        {
            // This uses the same "ForceDirty" key as ForceDirty, so whichever is registered first
            // in a request is the one that runs.
            ScriptManager.RegisterStartupScript(this,GetType(),"ForceDirty","if (typeof($.dirtyState) != undefined) { $.dirtyState.forceDirtyIfDirty(); }",true);
        }

        /// <summary>
        /// Disable all the actions that would cause the dirty flag to be reset.
        /// </summary>
        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            // The account buttons are disabled because navigating away through them would lose
            // unsaved edits.
            var button = (LinkButton)Master.FindControl("MyAccountButton");
            var userNameButton = (LinkButton)Master.FindControl("UserNameButton");
            if (button != null) button.Enabled = false;
            if (userNameButton != null) userNameButton.Enabled = false;
            // "PopupContinue" and "PopupCancel" are postback targets from the unsaved-changes
            // popup. The popup is closed only when the save or cancel succeeds.
            if (Request["__EVENTTARGET"] == "PopupContinue")
            {
                if (Save())
                {
                    PopupSubmitContinue();
                }
            }
            if (Request["__EVENTTARGET"] == "PopupCancel")
            {
                if (Cancel())
                {
                    PopupSubmitCancel();
                }
            }
        }

        protected override void OnInit(EventArgs e)
        {
            if (Master is CymeVikMasterPage)
            {
                ((CymeVikMasterPage)Master).EnableMyAccount = false;
            }
            // Page_Load is attached here instead of through AutoEventWireup.
            Load += Page_Load;
            base.OnInit(e);
        }

        private void Page_Load(object sender, EventArgs e)
        {
            if (!SetActivatedControlPanelPreferenceOnAdd && !IsPostBack)
            {
                // On the first GET of a new entity, the panels are told not to store the tab
                // preference, unless the subclass has opted in.
                if (!EntityId.HasValue)
                {
                    foreach (var activePane in ControlUtils.FindAllControls<ActivatableControlPanel>(this))
                    {
                        activePane.DoNotSetPreference = true;
                    }
                }
            }
            // A posted dirty flag is echoed back as a hidden field and re-forced on the client, so
            // the unsaved state carries over across postbacks.
            if (TypeConvert.ChangeType<Nullable<bool>>(Request.Params["DirtyState_IsDirty"]) == true)
            {
                ClientScript.RegisterHiddenField("DirtyState_IsDirty","true");
                ForceDirty();
            }
        }
    }

    public abstract class UpdateEntityBasePage<T> : UpdateEntityBasePage
    {
        protected abstract T GetEntity();

        protected T Entity
        {
            get { return GetEntity(); }
        }
        
    }
}
