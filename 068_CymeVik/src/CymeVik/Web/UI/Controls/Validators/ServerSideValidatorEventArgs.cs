/*
 * Carries the control being validated to ValidateControl handlers. A handler sets
 * ValidationMessage to report a failure, and leaving it null means valid.
 */
using System;
using CymeVik.Common.Core.Validation;

namespace CymeVik.Web.UI.Controls.Validators
{
    public class ServerSideValidatorEventArgs : EventArgs
    {
        public ServerSideValidatorEventArgs(System.Web.UI.WebControls.WebControl control)
        {
            Control = control;
        }

        public System.Web.UI.WebControls.WebControl Control { get; private set; }
        public ValidationMessage ValidationMessage { set; get; }
    }
}
