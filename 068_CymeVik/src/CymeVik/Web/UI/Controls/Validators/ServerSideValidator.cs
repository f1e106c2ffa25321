/*
 * A validator whose check is done by ValidateControl subscribers. A handler receives the target
 * control and sets a ValidationMessage when the control is invalid. A null message means valid;
 * otherwise the message's resource key and parameters are turned into ErrorMessage.
 */
using System;
using System.Web.UI.WebControls;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Constants;
using CymeVik.Common.Core.Validation;


namespace CymeVik.Web.UI.Controls.Validators
{
    public class ServerSideValidator : BaseValidator
    {
        public event EventHandler<ServerSideValidatorEventArgs> ValidateControl;

        protected override bool EvaluateIsValid()
        {
            // ControlToValidate is resolved through this validator's FindControl, and the result
            // is cast to WebControl.
            WebControl webControl = (WebControl) FindControl(ControlToValidate);
            ServerSideValidatorEventArgs args = new ServerSideValidatorEventArgs(webControl);
            ValidateControl(this, args);
            ValidationMessage message = args.ValidationMessage;
            if (message == null)
            {
                return true;
            }
            var msg = ApplicationContext.ResourceProvider.GetErrorMessage(ResourceType.ValidationError, message.ResourceKey, message.Parameters);
            // When no localized text is found, a fallback message is built from the resource type
            // and key, so ErrorMessage is never left blank.
            if (string.IsNullOrEmpty(msg))
            {
                msg = ResourceConstants.CreateInvalidResourceMessage(ResourceType.ValidationError, message.ResourceKey, string.Empty);
            }

            ErrorMessage = msg;
            return false;
        }
    }
}
