#region

using System;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Entities;
using CymeVik.Web.UI.Controls.Input.Generic;

#endregion

namespace CymeVik.Web.UI.Controls.Validators
{
    /// <summary>
    ///   A server-side CodeValidator for entities
    /// </summary>
    public class CodeValidator : System.Web.UI.WebControls.BaseValidator
    {
        /// <summary>
        ///   An event that uses a code match check delegate to validate the code uniqueness
        /// </summary>
        public event Func<string, CodeMatchResult> ValidateCodeUnique;

        /// <summary>
        ///   The type of the entity being validated against
        /// </summary>
        public EntityType EntityType
        {
            get
            {
                // Reading this before it is set unboxes null and throws.
                return (EntityType)ViewState["EntityType"];
            }
            set
            {
                ViewState["EntityType"] = value;
            }
        }

        /// <summary>
        ///   The original value of the code
        /// </summary>
        public string OriginalValue
        {
            get
            {
                return (string)ViewState["OriginalValue"];
            }
            set
            {
                ViewState["OriginalValue"] = value;
            }
        }

        /// <summary>
        ///   The resource key to be used by the validator to append to the invalid
        ///   code message.
        /// </summary>
        public string EntityNameResourceKey
        {
            get
            {
                return (string)ViewState["EntityNameResourceKey"];
            }

            set
            {
                ViewState["EntityNameResourceKey"] = value;
            }
        }

        /// <summary>
        ///   Validates the code against the entity name by calling the local business tier
        /// </summary>
        protected override bool EvaluateIsValid()
        {
            // The validated control must be the generic TextBox; any other type makes this cast
            // throw.
            var ctrl = (TextBox)FindControl(ControlToValidate);
            var code = ctrl.Text;

            // An unchanged code is valid without any checks. Editing an entity while keeping its
            // code does not trip the uniqueness check against itself.
            if (OriginalValue != code)
            {
                // The format check runs first; the uniqueness callback is reached only when the
                // format is acceptable.
                var errorMessage = EntityUtils.GetCodeError(
                    EntityType,
                    "",
                    code,
                    null,
                    null);

                if (errorMessage != null)
                {
                    var displayKey = errorMessage.ToValidationMessage().RawResourceKey;

                    // An error that maps to a resource key gets a localized message with the
                    // entity label inserted. Otherwise the raw error definition is shown.
                    if (!string.IsNullOrEmpty(displayKey))
                    {
                        var entityResourceName = ResourceContext.ResourceProvider.GetText(ResourceType.Label, EntityNameResourceKey);

                        ErrorMessage = ResourceContext.ResourceProvider.GetErrorMessage(
                            ResourceType.ErrorMessage,
                            displayKey,
                            entityResourceName);

                        return false;
                    }

                    ErrorMessage = "The code validator returned an unmapped error code: " + (string)errorMessage.ErrorDefinition;

                    return false;
                }

                // With no subscriber, uniqueness is not checked at all. With several subscribers,
                // only the last handler's result counts, as with any multicast Func.
                if (ValidateCodeUnique != null)
                {
                    var match = ValidateCodeUnique(code);

                    if (match != null)
                    {
                        // Text is the short message shown where the validator sits, while
                        // ErrorMessage is the fuller message used by a validation summary.
                        Text = ResourceContext.ResourceProvider.GetErrorMessage(
                            ResourceType.ErrorMessage,
                            "UniqueEntityExists.Short");

                        var entityResourceName = ResourceContext.ResourceProvider.GetText(ResourceType.Label, EntityNameResourceKey);

                        ErrorMessage = match.CreateErrorMessage(entityResourceName);

                        return false;
                    }
                }
            }

            return true;
        }
    }
}
