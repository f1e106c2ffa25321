/*
 * Validates an entity code typed into the generic TextBox, but only when the text differs from
 * OriginalValue. It first checks the code's format through EntityUtils, then checks uniqueness
 * through the ValidateCodeUnique event if a handler is attached. Error text is built from
 * resources, using the entity label named by EntityNameResourceKey.
 */
using System;
using System.Web.UI.WebControls;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Validation;
using TextBox = CymeVik.Web.UI.Controls.Input.Generic.TextBox;

namespace CymeVik.Web.UI.Controls.Validators
{
	/// <summary>
	/// Custom validator to check and see if the code provided for codeable entities
	/// is valid.
	/// </summary>
	public class CodeValidator : BaseValidator
	{
	    /// <summary>
	    /// A handler returns null when the code is free, or a match result that builds the error
	    /// message. With several handlers, only the last one's result counts.
	    /// </summary>
	    public event Func<string, CodeMatchResult> ValidateCodeUnique;

		public string OriginalValue
		{
			get { return (string) ViewState["OriginalValue"]; }
			set { ViewState["OriginalValue"] = value; }
		}

        public string EntityNameResourceKey
        {
			get { return (string)ViewState["EntityNameResourceKey"]; }
			set { ViewState["EntityNameResourceKey"] = value; }
        }

		protected override bool EvaluateIsValid()
		{
			// ControlToValidate must name a generic TextBox that this validator's FindControl can
			// reach.
			var controlToValidate = (TextBox)FindControl(ControlToValidate);
			var valueToCompare = controlToValidate.Text;

			// An unchanged code, for example OriginalValue 'ABC' with text 'ABC', passes without
			// any checks.
			if (OriginalValue != valueToCompare)
			{
				// make sure the text of the control fits the code rules
				string invalidCodeMessage = EntityUtils.IsCodeValid(valueToCompare);
				// A non-empty result is treated as an error-message key.
				if (!string.IsNullOrEmpty(invalidCodeMessage))
				{
					var entityName = ApplicationContext.ResourceProvider
                        .GetText(ResourceType.LABEL, EntityNameResourceKey);

					ErrorMessage = ApplicationContext.ResourceProvider
                        .GetErrorMessage(ResourceType.ERROR_MESSAGE, invalidCodeMessage, entityName);

					return false;
				}
                
                // make sure the code is unique
                if (ValidateCodeUnique != null)
                {
                    CodeMatchResult message = ValidateCodeUnique(valueToCompare);
                    if (message != null)
                    {
						this.Text = ApplicationContext.ResourceProvider.GetErrorMessage(ResourceType.ERROR_MESSAGE, "UniqueEntityExists.Short");

						string entityName = ApplicationContext.ResourceProvider.GetText(ResourceType.LABEL, EntityNameResourceKey);
						ErrorMessage = message.CreateErrorMessage(entityName);

                        return false;
                    }
                }
			}

			return true;
		}
	}
}
