/*
 * A validator that always fails, used to show an error on a given control when that error was
 * found outside normal validation. AddValidator builds one, adds it next to the control and
 * revalidates the page. The constructors load the localized error message and use a marked
 * invalid-resource text when the lookup is empty.
 */
using System.Collections.Generic;
using System.Web.UI.WebControls;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Constants;
using CymeVik.Common.Core.Validation;

namespace CymeVik.Web.UI.Controls.Validators
{
    public class ControlFailedValidation : BaseValidator
    {
        public static void AddValidator(WebControl controlToValidate,
                                        string resourceKey, params object[] parms)
        {
            var validator = new ControlFailedValidation(controlToValidate,
                                                        resourceKey, parms);
            // It is added to the control's naming container so the ID in ControlToValidate
            // resolves. Page.Validate then runs all validators, including this one, so the page
            // becomes invalid.
            controlToValidate.NamingContainer.Controls.Add(validator);
            controlToValidate.Page.Validate();
        }

        public ControlFailedValidation(WebControl controlToValidate,
                                       ValidationMessage message)
            : this(controlToValidate, message.RawResourceKey, message.Parameters)
        {

        }

        public ControlFailedValidation(WebControl controlToValidate,
                                       string resourceKey, params object[] parms)
        {
            ControlToValidate = controlToValidate.ID;
            // A non-breaking space is the inline marker at the control; the full message is in
            // ErrorMessage.
            Text = "&nbsp;";
            ErrorMessage = ApplicationContext.ResourceProvider
                .GetErrorMessage(ResourceType.ErrorMessage, resourceKey, parms);

            // Make sure that some error message gets set
            if (string.IsNullOrEmpty(ErrorMessage))
                ErrorMessage = ResourceConstants.CreateInvalidResourceMessage(
                    ResourceType.ErrorMessage, resourceKey, "");
        }

        public ControlFailedValidation(WebControl controlToValidate,
                                       IList<ValidationMessage> errorMessages)
        {
            ControlToValidate = controlToValidate.ID;
            string allMessages = "";
            foreach (var message in errorMessages)
            {
                var errorMessage = ApplicationContext.ResourceProvider
                    .GetErrorMessage(ResourceType.ErrorMessage,
                                     message.RawResourceKey, message.Parameters);

                // Make sure that some error message gets set
                if (string.IsNullOrEmpty(errorMessage))
                    errorMessage = ResourceConstants.CreateInvalidResourceMessage(
                        ResourceType.ErrorMessage, message.RawResourceKey, "");

                // Each message is followed by a line break, e.g. two messages give "A<br>B<br>";
                // an empty list leaves ErrorMessage empty.
                allMessages += errorMessage + "<br>";
            }
            ErrorMessage = allMessages;
            Text = "&nbsp;";
        }

        /// <summary>
        /// Always reports failure; the validator exists only to carry its message.
        /// </summary>
        protected override bool EvaluateIsValid()
        {
            return false;
        }
    }
}
