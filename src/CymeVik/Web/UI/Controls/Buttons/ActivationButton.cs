/*
 * A page button that, when clicked, validates the page and then asks each ActivatableControlPanel
 * found on the page to activate the control named by ControlID. On an UpdateEntityBasePage,
 * validation goes through PerformValidate. On any other page it uses the standard validators.
 */
namespace CymeVik.Web.UI.Controls.Buttons {
    using System;
    using Common.Core.Applications;
    using Core;
    using Core.UserControls;
    using Utils;

    public class ActivationButton : PageButton {
        public string ControlID { get; set; }

        public override void DataBind() {
            base.DataBind();
            // Runs after base binding, so the tooltip always comes from the resource description
            // and replaces any tooltip set earlier.
            ToolTip = ResourceContext.ResourceProvider.GetDescription(ResourceType, ResourceKey);
        }

        protected override void OnInit(EventArgs e) {
            base.OnInit(e);
            Click += NavigationButton_Click;
        }

        private void NavigationButton_Click(object sender, EventArgs e) {
            bool noError = true;

            var page = Page as UpdateEntityBasePage;
            if (page != null) {
                noError = page.PerformValidate();
            } else {
                // When CausesValidation is off, the click counts as error-free without reading
                // Page.IsValid.
                noError = !CausesValidation || Page.IsValid;
            }

            // AllowTabChangeWithErrors lets activation go ahead even when validation failed.
            if (noError || (page != null && page.AllowTabChangeWithErrors)) {
                foreach (ActivatableControlPanel control in ControlUtils.FindAllControls<ActivatableControlPanel>(Page)) {
                    if (!control.ActivateControl(ControlID)) {
                        // The first panel that returns false stops the loop with an exception,
                        // after earlier panels have already been activated.
                        throw new Exception("The page does not have a contol with Id: " + ControlID + " or the control does not implement IActivatableControl.");
                    }
                }
            }
        }
    }
}
