/*
 * Validator that checks a submitted password against the user service's password rules, using the
 * customer, the managed user and the original hash, and joins any rule messages into one error.
 */
using System.Collections.Generic;
using System.Text;
using System.Web.UI.WebControls;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Validation;

namespace CymeVik.Web.UI.Controls.Validators
{
	public class UserPasswordValidator : BaseValidator
	{
		/// <summary>
		/// Kept in the session rather than ViewState, so the hash is not sent to the browser.
		/// </summary>
		public string OriginalHashedPassword
		{
			// Keyed by UniqueID so two validators in one session keep separate hashes.
			get { return (string)Context.Session["OriginalPassword_" + UniqueID]; }
			set { Context.Session["OriginalPassword_" + UniqueID] = value; }
		}

		public int CustomerId
		{
			// Must be set before validation; reading an unset entry throws when unboxing null.
			get { return (int)ViewState["CustomerId"]; }
			set { ViewState["CustomerId"] = value; }
		}

		public int UserIdBeingManaged
		{
			get { return (int)ViewState["UserIdBeingManaged"]; }
			set { ViewState["UserIdBeingManaged"] = value; }
		}

		#region Overrides of BaseValidator

		protected override bool EvaluateIsValid()
		{
			string textSubmitted = ((TextBox)FindControl(ControlToValidate)).Text;
			IList<ValidationMessage> validationMessages = ServiceLocator<IUserServices>.Instance.VerifyPasswordRulesLegacy(CustomerId, UserIdBeingManaged, textSubmitted, OriginalHashedPassword);
			if (validationMessages.Count == 0) return true;

			StringBuilder errorMessage = new StringBuilder();
			foreach (ValidationMessage message in validationMessages)
			{
				// Two messages A and B become "A.<br>B.<br>".
				errorMessage.Append(message.GetErrorMessage()).Append(".<br>");
			}
			ErrorMessage = errorMessage.ToString();
			// The inline text is a blank space; the full list goes to ErrorMessage.
			Text = "&nbsp;";

			return false;
		}

		#endregion
	}
}
