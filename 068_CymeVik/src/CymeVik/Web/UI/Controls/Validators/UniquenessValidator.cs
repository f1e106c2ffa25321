/*
 * Checks the text of the target generic TextBox for uniqueness by asking a ValidateCodeUnique
 * handler whether the value is taken. This happens only when the text differs from OriginalValue
 * and a handler is attached. A non-null answer fails validation: the short resource message
 * becomes the inline text, and the long message combines the entity label with the handler's text.
 */
using System;
using System.Web.UI.WebControls;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Entities;
using TextBox = CymeVik.Web.UI.Controls.Input.Generic.TextBox;

namespace CymeVik.Web.UI.Controls.Validators
{
    public class UniquenessValidator : BaseValidator
    {
        /// <summary>
        /// Handlers return null for a free value, or a text that goes into the long message.
        /// </summary>
        public event Func<string, string> ValidateCodeUnique;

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

        protected override bool EvaluateIsValid()
        {
            var controlToValidate = (TextBox)FindControl(ControlToValidate);
            var valueToCompare = controlToValidate.Text;

            // Without a handler, every value passes.
            if (OriginalValue != valueToCompare && ValidateCodeUnique != null)
            {
                var message = ValidateCodeUnique(valueToCompare);
                
                if (message != null)
                {
					string entityName = ApplicationContext.ResourceProvider.GetText(ResourceType.LABEL, EntityNameResourceKey);

                    Text = ApplicationContext.ResourceProvider.GetErrorMessage(ResourceType.ERROR_MESSAGE, "UniqueEntityExists.Short");
					ErrorMessage = ApplicationContext.ResourceProvider.GetErrorMessage(ResourceType.ERROR_MESSAGE, "UniqueEntityExists.Long", entityName, message);

                    return false;
                }
            }

            return true;
        }
    }
}
