/*
 * Validator that asks a handler whether a changed code is already in use and, if the handler names
 * an owner, reports a duplicate with entity and owner names.
 */
using System;
using System.Web.UI.WebControls;
using CymeVik.Common.Core.Applications;
using CymeVik.Web.UI.Controls.Input.Generic;
using TextBox = CymeVik.Web.UI.Controls.Input.Generic.TextBox;

namespace CymeVik.Web.UI.Controls.Validators
{
	public class UniquenessValidator : BaseValidator
	{
		public string EntityNameResourceKey
		{
			get { return (string)ViewState["EntityNameResourceKey"]; }
			set { ViewState["EntityNameResourceKey"] = value; }
		}

		public string OriginalValue
		{
			get { return (string)ViewState["OriginalValue"]; }
			set { ViewState["OriginalValue"] = value; }
		}

		/// <summary>
		/// With several handlers only the last one's return value is seen.
		/// </summary>
		public event Func<string, string> ValidateCodeUnique;

		protected override bool EvaluateIsValid()
		{
			string code = ((TextBox)FindControl(ControlToValidate)).Text;

			// An unchanged code, or no handler, passes without a lookup.
			if ((OriginalValue != code) && (ValidateCodeUnique != null))
			{
				string codeOwner = ValidateCodeUnique(code);

				// Null means the code is free; any other value is the owner's name used in the
				// long message.
				if (codeOwner != null)
				{
					string entityName = ResourceContext.ResourceProvider.GetText(ResourceType.Label, EntityNameResourceKey);
					Text = ResourceContext.ResourceProvider.GetErrorMessage(ResourceType.ErrorMessage, "UniqueEntityExists.Short");
					ErrorMessage = ResourceContext.ResourceProvider.GetErrorMessage(ResourceType.ErrorMessage, "UniqueEntityExists.Long", entityName, codeOwner);
					return false;
				}
			}

			return true;
		}
	}
}
