/*
 * An UpdatePanel that shows one of its ActivatableControl children at a time. On first load it
 * picks the control named in a user preference, or else the first control that accepts activation;
 * later choices are saved back to that preference. Only direct children of the panel's first child
 * control are candidates. On postbacks only an active IListUserControl is rebound. ActivateControl
 * saves an IUpdateEntityUserControl before deactivating it. The CanActivate event lets the page
 * veto candidates.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.Utils;

namespace CymeVik.Web.UI.Core.UserControls
{
	public class ActivatableControlPanel : UpdatePanel
	{
		public delegate bool CanActivateDelegate(ActivatableControl control);
		
		public event CanActivateDelegate CanActivate;
		
		public string ActivatedPanelPreferenceId { get; set; }

		public BasePage BasePage => (BasePage)Page;

		protected SessionManager SessionManager => ContextManager.Current.SessionManager;

		public static ActivatableControl GetActiveControl(Control parent)
		{
			// Controls are searched only under parent, but panels are searched across the whole
			// page.
			IList<ActivatableControl> activatableControls = ControlUtils.FindAllIControls<ActivatableControl>(parent);

			IList<ActivatableControlPanel> activatableControlPanels = ControlUtils.FindAllIControls<ActivatableControlPanel>(parent.Page);

			foreach (ActivatableControl activatableControl in activatableControls)
			{
				// The first active control wins. When the page has no ActivatableControlPanel at
				// all, the first control found is returned even if it is inactive; with no
				// controls the result is null.
				if (activatableControl.IsActive || activatableControlPanels.Count == 0)
				{
					return activatableControl;
				}
			}

			return null;
		}

		public override void DataBind()
		{
			// if this is the initial page load
			if (Page.IsPostBack == false)
			{
				InitializeChildren();
				ActivateInitialControl();
			}
			else
			{
				// if we are doing an ajax postback (Eg. partial page load rather than a full page load
				// let's make sure the active control is re-databound

				ActivatableControl activeControl = GetActiveControl(this);

				// Partial postbacks rebind only list controls; other active controls are not
				// rebound here.
				if (activeControl is IListUserControl)
				{
					activeControl.ReDataBind();
				}
			}
		}

		public ActivatableControl GetActiveControl()
		{
			return GetActiveControl(this);
		}

		public void ReActivateControls()
		{
			string controlId = "";

			ActivatableControl activeControl = GetActiveControl();

			// Keeps the current control if it still passes the checks; otherwise falls back to the
			// first candidate, in control order, that passes.
			if (activeControl != null && CanActivateControl(activeControl))
				controlId = activeControl.ID;
			else
			{
				foreach (ActivatableControl control in GetActivatableControls())
				{
					if (CanActivateControl(control))
					{
						controlId = control.ID;
						break;
					}
				}
			}

			ActivateControl(controlId);
		}

		/// <summary>
		/// Activates the control with the specified id if it exists in this <see cref="ActivatableControlPanel"/>,
		/// all controls are automatically deactivated 
		/// </summary>
		/// <param name="controlId">The id of the control to activate</param>
		internal bool ActivateControl(string controlId)
		{
			// The first active control is saved (when it is an IUpdateEntityUserControl) and
			// deactivated before the target is looked up, so an unknown id throws with no control
			// left active.
			foreach (ActivatableControl activatableControl in GetActivatableControls())
			{
				if (activatableControl.IsActive)
				{
					if (activatableControl is IUpdateEntityUserControl)
					{
						((IUpdateEntityUserControl) activatableControl).Save();
					}
					
					activatableControl.Deactivate();
					break;
				}
			}

			ActivatableControl control = (ActivatableControl) FindControl(controlId);
			if (control == null)
			{
				throw new Exception("Could not find an ActivatableControl with the ID: " + controlId);
			}

			control.Activate();
			// Rebound right after activation so it renders with current data.
			control.ReDataBind();

			// The choice is stored unless the control opts out or no preference id is set;
			// ActivateInitialControl reads it back on the next first load.
			if (!control.IgnorePreference && !string.IsNullOrEmpty(ActivatedPanelPreferenceId))
			{
				SessionManager.UserPreference.SetValue(ActivatedPanelPreferenceId, control.ID);
			}

			return true;
		}

		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender(e);

			// On partial updates the client re-parses the refreshed panel. ClientID is part of the
			// key so that each panel registers its own script.
			if (BasePage.ScriptManager.IsInAsyncPostBack)
			{
				ScriptManager.RegisterStartupScript(this, GetType(), "FireControlInitEvent-" + ClientID,
					"stx.Controls.parseScript('" + ClientID + "');",
					true);
			}
		}
		
		public bool DoNotSetPreference { get; set; }

		private void ActivateInitialControl()
		{
			ActivatableControl preferredControl = null;
			// DoNotSetPreference only stops the stored choice from being read here;
			// ActivateControl still writes it.
			if (!string.IsNullOrEmpty(ActivatedPanelPreferenceId) && !DoNotSetPreference)
			{
				string controlId = SessionManager.UserPreference.GetValue(ActivatedPanelPreferenceId, "");
				preferredControl = (ActivatableControl) FindControl(controlId);
			}
			
			ActivatableControl activeControl = preferredControl;
			if (preferredControl != null)
			{
				// The control is activated and bound before the check, so CanActivate sees a bound
				// control. A rejected control is deactivated again.
				preferredControl.Activate();
				preferredControl.DataBind();

				if (!CanActivateControl(preferredControl))
				{
					preferredControl.Deactivate();
					activeControl = null;
				}
			}
			
			if (activeControl == null)
			{
				foreach (ActivatableControl control in GetActivatableControls())
				{
					// Skips the already rejected preferred control. Each candidate is activated
					// and bound, and the first that passes stays active; if none pass, all end up
					// deactivated.
					if (control != preferredControl)
					{
						control.Activate();
						control.DataBind();

						if (CanActivateControl(control))
							return;
						
						control.Deactivate();
					}
				}
			}
		}

		private bool CanActivateControl(ActivatableControl control)
		{
			// The control's own CanActivate must be true. If event handlers are attached, their
			// result must be true too; with several handlers only the last one's return value
			// counts.
			return control.CanActivate == true && (CanActivate == null || CanActivate.Invoke(control));
		}

		private List<ActivatableControl> GetActivatableControls()
		{
			List<ActivatableControl> activatableControls = new List<ActivatableControl>();
			// Only direct children of Controls[0] are considered, so deeper ActivatableControls
			// are ignored and candidate order is child order.
			foreach (Control control in Controls[0].Controls)
			{
				if (control is ActivatableControl)
				{
					activatableControls.Add((ActivatableControl)control);
				}
			}

			return activatableControls;
		}

		private void InitializeChildren()
		{
			foreach (ActivatableControl control in GetActivatableControls())
			{
				// The first load starts with every candidate hidden and inactive.
				control.Visible = false;
				control.IsActive = false;
			}
		}
	}
}
