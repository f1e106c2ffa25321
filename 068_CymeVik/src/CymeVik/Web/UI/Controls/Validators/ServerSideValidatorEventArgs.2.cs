/*
 * Carries the control being validated to a server-side validation handler; the handler may set
 * ValidationMessage to report its result.
 */
using CymeVik.Common.Core.Validation;
using System;
using System.Web.UI.WebControls;

namespace CymeVik.Web.UI.Controls.Validators
{
    public class ServerSideValidatorEventArgs : EventArgs
    {
        public WebControl Control { get; private set; }
        public ValidationMessage ValidationMessage { get; set; }

        public ServerSideValidatorEventArgs(WebControl control)
        {
            Control = control;
        }
    }
}
