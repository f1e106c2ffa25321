using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using CymeVik.Business.Security;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Web.UI.Controls;
using CymeVik.Web.UI.Utils;
using Control = System.Web.UI.Control;
using UserRole = CymeVik.Common.Core.Enums.UserRole;

namespace CymeVik.Web.UI.Core.UserControls
{
    /// <summary>
    /// An ActivatableControl is a user control that may or may not be displayed.
    /// This control will manage validation as well as tracking whether this control is currently active or not.
    /// </summary>
    public class ActivatableControl : UserControl
    {
        protected SessionManager SessionManager
        {
            get { return ContextManager.Current.SessionManager; }
        }

        public bool IsActive
        {
            get 
            {
                // A missing ViewState entry reads as inactive.
                var isActive = (bool?) ViewState["IsActive"];
                return isActive.HasValue && isActive.Value; 
            }
            set { ViewState["IsActive"] = value; }
        }

        public bool HasRoleForAnyProject { get; set; }

        protected int? ProjectId
        {
            get { return ContextManager.Current.CurrentProjectId; }
        }

        public int? SiteId
        {
            get { return (int?)ViewState["SiteId"]; }
            set { ViewState["SiteId"] = value; }
        }

        public bool IgnorePreference { get; set; }

        public UserRole[] Roles { get; set; }

        public bool IsActivatable
        {
            get
            {
                // Go up the parent hierarchy and find out if we are ever within the scope of
                // an ActivatableControlPanel. If we are, then we are activatable, otherwise we're not.
                for (var parent = Parent; parent != null; parent = parent.Parent)
                {
                    if( parent is ActivatableControlPanel ) return true;
                }
                return false;
            }
        }

        /// <summary>
        /// An explicit value in ViewState overrides the role check. Otherwise the check uses roles
        /// in any project, or roles in the current project and site.
        /// </summary>
        public virtual bool CanActivate
        {
            get
            {
                if (ViewState["CanActivate"] != null)
                {
                    return (bool) ViewState["CanActivate"];
                }
                if (HasRoleForAnyProject)
                {
                    return AuthorizationUtils.HasRoleForAnyProject(Roles);

                }
                else
                {
                    return AuthorizationUtils.HasAnyRole(ContextManager.Current.CurrentProjectId, SiteId, Roles);
                }
                
            }
            set { ViewState["CanActivate"] = value; }
        }

        public bool IsDataBound
        {
            get 
            {
                bool? isDataBound = (bool?)ViewState["IsDataBound"];
                return isDataBound != null && (bool) isDataBound;
            }
            set { ViewState["IsDataBound"] = value; }
        }

        /// <summary>
        /// Activates this control, and sets the visible property to true
        /// </summary>
        public virtual void Activate()
        {
            IsActive = true;
            Visible = true;
        }

        /// <summary>
        /// Deactivates the control and sets the visible property to false.
        /// </summary>
        public void Deactivate()
        {
            IsActive = false;
            Visible = false;
            // Clearing the bound flag makes the next activation bind the control again.
            IsDataBound = false;
        }

        /// <summary>
        /// Performs validation before page validation occurs. This allows
        /// for dynamically created controls, as well as postback from other components
        /// to occur and cause the validation controls to record errors.
        /// </summary>
        public virtual void PreValidate()
        {
            
        }

        /// <summary>
        /// The bound flag is reset on this control and all nested activatable controls first, so
        /// the DataBind cascade does not throw.
        /// </summary>
        public virtual void ReDataBind()
        {
            IsDataBound = false;
            foreach (var activatableControl in ControlUtils.FindAllIControls<ActivatableControl>(this))
            {
                activatableControl.IsDataBound = false;
            }
            DataBind();
        }

        public override void DataBind()
        {
            // On postback, a control outside any activatable panel that is already bound is
            // skipped, since ViewState restores it.
            if (IsPostBack && (!(this.IsActivatable) && IsDataBound)) return;

            if (IsDataBound)
            {
                // Binding twice in one lifecycle is treated as an error, and callers must use
                // ReDataBind to rebind.
                throw new Exception("This control has already been databound.  You should call ReDataBind: "+ClientID);
            }

            base.DataBind();
            IsDataBound = true;
        }

    }
}
