using System;

using CymeVik.Common.Core.Enums;
using CymeVik.Web.UI.Core.CachedData;
using CymeVik.Web.UI.Navigation;
using CymeVik.Web.UI.Utils;

namespace CymeVik.Web.UI.Core.UserControls
{
    /// <summary>
    /// ActivatableControls are controls that can be placed on a page, but only "activated" under certain conditions.
    /// </summary>
    public class ActivatableControl : System.Web.UI.UserControl
    {
        #region Properties
        /// <summary>
        /// Kept in ViewState so it survives postbacks. Null is passed through to the role check as
        /// is.
        /// </summary>
        public int? SiteId
        {
            get
            {
                return (int?)ViewState["SiteId"];
            }
            set
            {
                ViewState["SiteId"] = value;
            }
        }

        /// <summary>
        /// This is used when the control can be activatable if the user has
        /// a role for ANY project.
        /// </summary>
        public bool HasRoleForAnyProject { get; set; }

        /// <summary>
        /// An explicitly set value always wins. Otherwise roles are checked either across all
        /// projects or for the current project and SiteId.
        /// </summary>
        public virtual bool CanActivate
        {
            get
            {
                //If CanActivate has been set, just return it.
                if (ViewState["CanActivate"] != null)
                    return (bool)ViewState["CanActivate"];

                if (HasRoleForAnyProject)
                {
                    return AuthorizationUtils.HasRoleForAnyProject(Roles);
                }

                return AuthorizationUtils.HasAnyRole(ContextManager.Current.CurrentProjectId, SiteId, Roles);
            }
            set
            {
                //Set the CanActivate yourself instead of relying on the base class.
                ViewState["CanActivate"] = value;
            }
        }

        /// <summary>
        /// IsDataBound is particularly useful on pages whose ViewState were turned-off, because we don't want
        /// any control to be databound twice on an AsyncPostback (specially since we're also using PageMethods.)
        /// </summary>
        public bool IsDataBound
        {
            get
            {
                // A missing ViewState entry reads as false.
                bool? value = (bool?)ViewState["IsDataBound"];
                return value.HasValue && value.Value;
            }

            set
            {
                ViewState["IsDataBound"] = value;
            }
        }

        /// <summary>
        /// True when any ancestor, at any depth, is an ActivatableControlPanel.
        /// </summary>
        public bool IsActivatable
        {
            get
            {
                for (System.Web.UI.Control parent = Parent; parent != null; parent = parent.Parent)
                {
                    if (parent is ActivatableControlPanel)
                        return true;
                }

                return false;
            }
        }

        protected SessionManager SessionManager
        {
            get { return ContextManager.Current.SessionManager; }
        }

        public bool IsActive
        {
            get
            {
                bool? value = (bool?)ViewState["IsActive"];
                return value.HasValue && value.Value;
            }

            set
            {
                ViewState["IsActive"] = value;
            }
        }

        protected int? ProjectId
        {
            get
            {
                return ContextManager.Current.CurrentProjectId;
            }
        }

        public UserRoleEnum[] Roles { get; set; }
        #endregion

        #region Methods
        public virtual void Activate()
        {
            IsActive = true;
            Visible = true;
        }

        /// <summary>
        /// Clearing IsDataBound lets the next activation bind again without throwing.
        /// </summary>
        public void Deactivate()
        {
            IsActive = false;
            Visible = false;
            IsDataBound = false;
        }

        public virtual void PreValidate()
        {
            //Implement this in your derived class to do any preValidation required when attempting to save a Group
        }

        /// <summary>
        /// Clears the flag on this control and every descendant ActivatableControl first. Otherwise
        /// the nested DataBind calls would throw.
        /// </summary>
        public virtual void ReDataBind()
        {
            IsDataBound = false;

            var children = ControlUtils.FindAllIControls<ActivatableControl>(this);

            foreach (var child in children)
            {
                child.IsDataBound = false;
            }

            DataBind();
        }

        /// <summary>
        /// By default, DataBind on any draggable control will be called multiple times during any async post
        /// back.  This is true even controls on one page, because the entire control tree is DataBound on an 
        /// async post back...you can verify this in SetParameters in ScriptResourceHandler (event handler DataBindingRecursive).
        /// This isn't really what we want when we have ViewState disabled and have our own form of ViewState, because the parent's 
        /// DataBind method will clear out the child's values, which are necessary for our custom ViewState.
        /// </summary>
        public override void DataBind()
        {
            // On postback, a control outside an ActivatableControlPanel silently skips a repeat
            // bind. Inside a panel, or on first load, a second bind throws.
            if (IsPostBack && !IsActivatable && IsDataBound)
            {
                return;
            }

            if (IsDataBound)
                throw new Exception("This control has already been databound.  You should call ReDataBind: " + ClientID);
            
            base.DataBind();

            // Set only after base.DataBind returns, so a bind that threw can be attempted again.
            IsDataBound = true;
        }
        #endregion
    }
}
