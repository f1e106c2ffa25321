/*
 * Event data naming the control under validation, fixed at construction, with a ValidationMessage
 * that can be set afterwards.
 */
using System;
using System.Web.UI.WebControls;
using CymeVik.Common.Core.Validation;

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
