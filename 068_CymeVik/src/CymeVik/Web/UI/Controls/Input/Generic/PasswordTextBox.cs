/*
 * Renders a masked input that is required by default and builds its validator list once, on first
 * access to Validators. The list starts from ValidatorCreator's standard validators. A
 * minimum-length regex validator is added when MinLength is set, and an equality check against
 * another control when ConfirmPasswordId is set.
 */
using System.Collections.Generic;
using CymeVik.Common.Core.Applications;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace CymeVik.Web.UI.Controls.Input.Generic
{
    public class PasswordTextBox : TextBox
    {
        private List<IValidator> _validators;

        public int? MinLength { get; set; }

        public PasswordTextBox()
        {
            // Passwords start out required; a caller can still set Required to false after
            // construction.
            Required = true;
        }

        public string ConfirmPasswordId { get; set; }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            // The type attribute makes the browser mask the text, and onFocus selects any existing
            // text so typing replaces it.
            writer.AddAttribute(HtmlTextWriterAttribute.Type.ToString(), "password");
            writer.AddAttribute("onFocus", "this.select()");

            base.AddAttributesToRender(writer);

        }

        public override List<IValidator> Validators
        {
            get
            {
                // The list is built only once, so MinLength and ConfirmPasswordId must be set
                // before the first read; later changes are ignored.
                if (_validators == null)
                {
                    _validators = GetValidators();
                }
                return _validators;
            }
        }

        protected List<IValidator> GetValidators()
        {
            var validators = new ValidatorCreator(this).CreateValidators();

            if (MinLength != null)
            {
                // The doubled braces are literal braces in the format string. For example,
                // MinLength 8 gives ".{8,80}", which also caps input at 80 characters.
                var lengthValidator = new RegularExpressionValidator
                {
                    ID = "PasswordMinLengthValidator",
                    ControlToValidate = ID,
                    Display = ValidatorDisplay.Dynamic,
                    Text = ApplicationContext.ResourceProvider.GetErrorMessage(ResourceType.Resource, "Password.MinLength.Short", MinLength),
                    ErrorMessage = ApplicationContext.ResourceProvider.GetErrorMessage(ResourceType.Resource, "Password.MinLength", MinLength),
                    ValidationExpression = string.Format(".{{{0},{1}}}", MinLength, 80)
                };

                validators.Add(lengthValidator);
            }

            // ConfirmPasswordId is the ID of the other control whose text must equal this one.
            if (!string.IsNullOrEmpty(ConfirmPasswordId))
            {
                //note that we only care about empty or match. Required is determined by the normal required field validation.
                var comparePasswordValidator = new CompareValidator
                {
                    ID = "ComparePasswordValidator",
                    ControlToValidate = ID,
                    ControlToCompare = ConfirmPasswordId,
                    Operator = ValidationCompareOperator.Equal,
                    Display = ValidatorDisplay.Dynamic,
                    Text = ApplicationContext.ResourceProvider.GetErrorMessage(ResourceType.Resource, "Password.DoesNotMatch.Short"),
                    ErrorMessage = ApplicationContext.ResourceProvider.GetErrorMessage(ResourceType.Resource, "Password.DoesNotMatch")
                };


                validators.Add(comparePasswordValidator);
            }

            return validators;
        }



    }
}
