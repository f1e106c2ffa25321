/*
 * UpdatePanel that hosts ActivatableControl children as tabs and keeps one of them active. On
 * first load, DataBind hides all children and activates the one named by the user preference if it
 * passes the activation check. Otherwise it activates the first child that passes. ActivateControl
 * switches tabs by saving and deactivating the current child, then activating and rebinding the
 * target and storing its ID as the preference. Only direct children of the panel's first inner
 * control count as tabs, and the CanActivate event can veto a child.
 */
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Web.UI.Utils;

namespace CymeVik.Web.UI.Core.UserControls
{
    public class ActivatableControlPanel : UpdatePanel
    {
        #region Delegates and Events (2)

        // Delegates (1)

        public delegate bool CanActivateDelegate(ActivatableControl control);

        // Events (1)

        public event CanActivateDelegate CanActivate;

        #endregion Delegates and Events

        #region Properties (4)

        public string ActivatedPanelPreferenceId { get; set; }

        public Core.Pages.BasePage BasePage
        {
            get { return ((Core.Pages.BasePage)Page); }
        }

        protected SessionManager SessionManager
        {
            get
            {
                return ContextManager.Current.SessionManager;
            }
        }

        public bool DoNotSetPreference { get; set; }

        #endregion Properties

        #region Methods (13)

        // Public Methods (10)

        public static ActivatableControl GetActiveControl(Control parent)
        {
            // ActivatableControls are collected only under parent, while panels are searched for
            // across the whole page.
            IList<ActivatableControl> controls = ControlUtils.FindAllIControls<ActivatableControl>(parent);
            IList<ActivatableControlPanel> panels = ControlUtils.FindAllIControls<ActivatableControlPanel>(parent.Page);
            foreach (ActivatableControl item in controls)
            {
                // With no panel on the page, the first control found is returned even if inactive,
                // and null is returned when nothing qualifies.
                if (item.IsActive || panels.Count == 0)
                {
                    return item;
                }
            }

            return null;
        }

        public override void DataBind()
        {
            if (!Page.IsPostBack)
            {
                InitializeChildren();
                ActivateInitialControl();
            }
            else
            {
                // Probably from a PostBack caused by an asynchronous export.
                ActivatableControl active = GetActiveControl(this);
                if (active is IListUserControl)
                {
                    // Only an active control that implements IListUserControl is rebound on
                    // postback.
                    active.ReDataBind();
                }
            }
        }

        public ActivatableControl GetActiveControl()
        {
            return GetActiveControl(this);
        }

        public void ReActivateControls()
        {
            string activateId = "";
            ActivatableControl activeControl = GetActiveControl();
            // The current control stays when it is still allowed. Otherwise the first allowed
            // child in order is chosen, and activateId stays empty if none is allowed.
            if (activeControl != null && CanActivateControl(activeControl))
            {
                activateId = activeControl.ID;
            }
            else
            {
                foreach (ActivatableControl item in GetActivatableControls())
                {
                    if (CanActivateControl(item))
                    {
                        activateId = item.ID;
                        break;
                    }
                }
            }

            ActivateControl(activateId);
        }

        // Internal Methods (1)

        internal bool ActivateControl(string controlId)
        {
            foreach (var item in GetActivatableControls())
            {
                // Only the first active child is saved and deactivated, and for update controls
                // the save comes before deactivation.
                if (item.IsActive)
                {
                    /* SAVE AND/OR UPDATE IF UPDATEENTITYUSERCONTROL */
                    if (item is IUpdateEntityUserControl)
                    {
                        ((IUpdateEntityUserControl)item).Save();
                    }
                    item.Deactivate();
                    break;
                }
            }
            {
                // An ID that matches no ActivatableControl ends the switch with an exception, and
                // the method otherwise always returns true.
                ActivatableControl control = (ActivatableControl)FindControl(controlId);
                if (control == null)
                {
                    throw new System.Exception("Could not find an ActivatableControl with the ID: " + controlId);
                }
                control.Activate();
                control.ReDataBind();

                if (!string.IsNullOrEmpty(ActivatedPanelPreferenceId))
                {
                    // The preference is written whenever a preference ID is set, even when
                    // DoNotSetPreference is true, because that flag is only checked when reading
                    // the preference.
                    SessionManager.UserPreference.SetValue(ActivatedPanelPreferenceId, control.ID);
                }
                return true;
            }
        }

        protected override void OnPreRender(System.EventArgs e)
        {
            base.OnPreRender(e);
            
            // BasePage requires the page to derive from Core.Pages.BasePage. The script key
            // includes ClientID, so each panel registers its own startup script.
            if(BasePage.ScriptManager.IsInAsyncPostBack)
            {
                ScriptManager.RegisterStartupScript(this, 
                    GetType(),
                    "FireControlInitEvent-" + ClientID,
                    "stx.Controls.parseScript('"+ClientID+"');",
                    true);
            }
        }

        #endregion Methods

        #region Methods (3) 

        // Private Methods (2) 

        private void ActivateInitialControl()
        {
            ActivatableControl control = null;

            /* ACTIVE PAGE FROM PREFERENCE */
            if (!string.IsNullOrEmpty(ActivatedPanelPreferenceId) && !DoNotSetPreference)
            {
                // The preferred child is looked up by its stored ID, and a null result falls
                // through to the loop below.
                var preferenceId = SessionManager.UserPreference.GetValue<string>(ActivatedPanelPreferenceId, "");
                control = (ActivatableControl)FindControl(preferenceId);
            }

            ActivatableControl activatedControl = control;

            if (control != null)
            {
                // The child is activated and bound before CanActivateControl is asked, and it is
                // rolled back if refused.
                control.Activate();
                control.DataBind();

                if (!CanActivateControl(control))
                {
                    control.Deactivate();
                    activatedControl = null;
                }
            }

            /* IF ACTIVE CONTROL WAS NOT FOUND FROM PREFERENCE, LOOP THROUGH TAB PANELS AND FIND THE FIRST ACTIVATABLE ONE. */
            if (activatedControl == null)
            {
                foreach (ActivatableControl tabPage in GetActivatableControls())
                {
                    // The preferred child that was already refused is skipped. Each candidate is
                    // activated and bound, then kept if allowed or deactivated before the next. As
                    // a result, at most one child stays active, and none does if all refuse.
                    if (tabPage != control)
                    {
                        tabPage.Activate();
                        tabPage.DataBind();

                        if (CanActivateControl(tabPage))
                        {
                            break;
                        }

                        tabPage.Deactivate();
                    }
                }
            }
        }

        // Private Methods (2) 

        private bool CanActivateControl(ActivatableControl control)
        {
            // When CanActivate has several handlers, only the last handler's return value decides.
            return control.CanActivate && (CanActivate == null || CanActivate(control));
        }

        private List<ActivatableControl> GetActivatableControls()
        {
            List<ActivatableControl> list = new List<ActivatableControl>();
            //Find the direct reference controls
            foreach (Control item in Controls[0].Controls)
            {
                if (item is ActivatableControl)
                {
                    list.Add((ActivatableControl)item);
                }
            }
            return list;
        }

        private void InitializeChildren()
        {
            foreach (ActivatableControl tabPageControl in GetActivatableControls())
            {
                // Hidden, inactive children give ActivateInitialControl a clean starting point.
                tabPageControl.Visible = false;
                tabPageControl.IsActive = false;
            }
        }

        #endregion Methods 
    }
}
