#region

using System.Web.Security.AntiXss;
using System.Web.UI;
using CymeVik.Common.Core.Applications;
using CymeVik.Web.UI.Controls.Input.Generic;

#endregion

namespace CymeVik.Web.UI.Controls.Validators
{
    /// <summary>
    ///   A client-side EmailAddress validator
    /// </summary>
    public class EmailAddressValidator : System.Web.UI.WebControls.RegularExpressionValidator
    {
        /// <summary>
        ///   The regex expression to use for validating the email address
        /// </summary>
        private const string MatchEmailAddress = "^[ ]*[a-zA-Z0-9._%-]+@[a-zA-Z0-9._%-]+\\.[a-zA-Z]{2,4}[ ]*$";

        /// <summary>
        ///   A property to set the name of the entity being validated against,
        ///   Note: if not set, the entity name of the validated text box is used.
        /// </summary>
        public string EntityName
        {
            get
            {
                return (string)ViewState["EntityName"];
            }

            set
            {
                ViewState["EntityName"] = value;
            }
        }

        /// <summary>
        ///   Initializes the email address regular expression with a GlobalResource provider.
        /// </summary>
        public EmailAddressValidator()
        {
            // The short message is looked up once, when the validator is constructed.
            Text = ResourceContext.ResourceProvider.GetErrorMessage(ResourceType.ErrorMessage, "EntityInvalid.Short");

            ValidationExpression = MatchEmailAddress;
        }

        /// <summary>
        ///   Build the error message based on the EntityName against
        ///   the GlobalResource file and resource keys.
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
            // The message is built at render time. When no EntityName is set, it falls back to the
            // validated text box's entity name.
            var localEntityName = EntityName;

            // The validated control is looked up through the parent and must be the generic
            // TextBox.
            var ctrl = (TextBox)Parent.FindControl(ControlToValidate);

            if (string.IsNullOrEmpty(localEntityName))
            {
                localEntityName = ctrl.EntityName;
            }

            // The message is HTML-encoded before it reaches the markup, using numeric rather than
            // named entities.
            ErrorMessage = AntiXssEncoder.HtmlEncode(
                ResourceContext.ResourceProvider.GetErrorMessage(
                    ResourceType.ErrorMessage,
                    "EntityInvalid",
                    localEntityName),
                false);

            base.Render(writer);
        }
    }
}
