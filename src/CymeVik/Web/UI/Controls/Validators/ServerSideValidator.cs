#region

using System;
using System.Web.UI.WebControls;

#endregion

namespace CymeVik.Web.UI.Controls.Validators
{
    public class ServerSideValidator : BaseValidator
    {
        /// <summary>
        ///   An event raised to validate the control
        /// </summary>
        public event EventHandler<ServerSideValidatorEventArgs> ValidateControl;

        /// <summary>
        ///   Calls the ValidateControl event to validate the control based on the delegate.
        /// </summary>
        protected override bool EvaluateIsValid()
        {
            var args = new ServerSideValidatorEventArgs(
                (WebControl)FindControl(ControlToValidate));

            // A ValidateControl handler must be attached before validation runs, since the event
            // is invoked directly.
            ValidateControl(this, args);

            var validationMessage = args.ValidationMessage;

            // Handlers report failure only by setting ValidationMessage; leaving it null means the
            // control is valid.
            if (validationMessage == null)
            {
                return true;
            }

            ErrorMessage = validationMessage.GetErrorMessage();

            return false;
        }
    }
}
