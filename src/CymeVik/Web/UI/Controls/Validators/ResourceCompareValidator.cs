/*
 * Compare validator whose long and short messages come from error-message resources at render
 * time, filled with the validated control's entity name and the compared value or compared
 * control's entity name.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Common.Core.Applications;
using CymeVik.Web.UI.Controls.Input.Generic;

namespace CymeVik.Web.UI.Controls.Validators
{
    public class ResourceCompareValidator : CompareValidator
    {
        /// <summary>
        /// Kept in ViewState, like both keys, so values set once survive postbacks.
        /// </summary>
        public string EntityName
        {
            get { return (string)ViewState["EntityName"]; }
            set { ViewState["EntityName"] = value; }
        }

        public string ResourceKey
        {
            get { return (string)ViewState["ResourceKey"]; }
            set { ViewState["ResourceKey"] = value; }
        }

        public string ResourceKeyShort
        {
            get { return (string)ViewState["ResourceKeyShort"]; }
            set { ViewState["ResourceKeyShort"] = value; }
        }

        public ResourceCompareValidator()
		{
		    SetFocusOnError = true;
		    Display = ValidatorDisplay.Dynamic;
        }

        protected override void Render(HtmlTextWriter writer)
        {
            string resourceKeyShort = ResourceKeyShort;
            string resourceKey = ResourceKey;

            if (string.IsNullOrEmpty(resourceKey))
            {
                // Without a key the operator's name is used, e.g. GreaterThan, with short key
                // GreaterThan.Short.
                resourceKey = Operator.ToString();
            }

            if (string.IsNullOrEmpty(resourceKeyShort))
            {
                resourceKeyShort = resourceKey + ".Short";
            }

            string entityName = EntityName;
            if (String.IsNullOrEmpty(entityName))
            {
                // Controls are found through Parent and must implement IRequiredValidatable, or
                // the cast throws.
                entityName = ((IRequiredValidatable)Parent.FindControl(ControlToValidate)).EntityName;
            }
            string valueToCompare = ValueToCompare;
            if (!String.IsNullOrEmpty(ControlToCompare))
            {
                // With a compare control, its entity name replaces ValueToCompare in the messages.
                valueToCompare = ((IRequiredValidatable)Parent.FindControl(ControlToCompare)).EntityName;
            }

            string errorMessage = ResourceContext.ResourceProvider.GetErrorMessage(ResourceType.ErrorMessage, resourceKey, entityName, valueToCompare);
            // The short text gets only the compared value, not the entity name.
            string text = ResourceContext.ResourceProvider.GetErrorMessage(ResourceType.ErrorMessage, resourceKeyShort, valueToCompare);
            
            ErrorMessage = errorMessage;
            Text = text;

            base.Render(writer);
        }

    }
}
