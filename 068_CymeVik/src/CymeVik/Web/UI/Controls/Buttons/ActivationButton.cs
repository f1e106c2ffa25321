/*
 * Adds a button that, once the page validates, asks every ActivatableControlPanel on the page to
 * activate the control named by ControlID, and throws if any panel declines.
 */
using System;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Utils;

namespace CymeVik.Web.UI.Controls.Buttons
{
	public class ActivationButton : PageButton
	{
		public	string ControlID { get; set; }
		
		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);
			Click += NavigationButton_Click;
		}

		private void NavigationButton_Click(object sender, EventArgs e)
		{
			bool doActivateControl = true;
			var basePage = Page as UpdateEntityBasePage;
			if (basePage != null)
			{
				doActivateControl = basePage.PerformValidate();
			}
			else
			{
				// Pages other than UpdateEntityBasePage fall back to standard page validation,
				// which only applies when CausesValidation is set.
				doActivateControl = !CausesValidation || Page.IsValid;
			}
			
			if (doActivateControl)
			{
				var controls = ControlUtils.FindAllControls<ActivatableControlPanel>(Page);
				foreach (var control in controls)
				{
					if (!control.ActivateControl(ControlID))
                    {
                        throw new Exception("The page does not have a contol with Id: " + ControlID + " or the control does not implement IActivatableControl.");
					}
				}
			}
		}
	}
}
