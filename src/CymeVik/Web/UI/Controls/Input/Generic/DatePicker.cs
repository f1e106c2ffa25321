/*
 * Builds a Telerik date picker that only allows dates within the range SQL datetime can store.
 * When the field is required, explicitly or through metadata, it adds a RequiredFieldValidator
 * with localized messages and marks the picker with a "RequiredTextBox" CSS class while it
 * renders. OnLoad forces CreateChildControls so the validator exists before postback validation
 * runs. Render then writes the validator after the picker.
 */
using System.Data.SqlTypes;
using System.Web.UI;
using Telerik.Web.UI;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Constants;
using CymeVik.Common.Core.Entities;
using System.Web.UI.WebControls;

namespace CymeVik.Web.UI.Controls.Input.Generic
{
    public class DatePicker : RadDatePicker, IRequiredValidatable
    {
        #region Private Fields

        private string _entityName;

        /// <summary>
        /// Stays null unless the field is required when child controls are created.
        /// </summary>
        private RequiredFieldValidator _validator;

        #endregion

        #region Constructors

        public DatePicker()
        {
            // Restricting the picker to the SqlDateTime limits keeps a selected date storable in a
            // SQL datetime column.
            MinDate = SqlDateTime.MinValue.Value;
            MaxDate = SqlDateTime.MaxValue.Value;
            ClientEvents.OnDateSelected = "stx.Controls.DateAdapter.onDateSelected";
        }

        #endregion

        #region Properties

        public string EntityName
        {
            // An explicitly set non-empty name wins. Otherwise the label is looked up by
            // LabelResourceKey, then by Metadata.Name. A missing resource yields the
            // invalid-resource message with the ".Text" suffix.
            get
            {
                if (!string.IsNullOrEmpty(_entityName))
                {
                    return _entityName;
                }

                string key = LabelResourceKey ?? (Metadata != null ? Metadata.Name : "");
                string entityName = ResourceContext.ResourceProvider.GetText(ResourceType.Label, key);
                if (string.IsNullOrEmpty(entityName))
                {
                    entityName = ResourceConstants.CreateInvalidResourceMessage(ResourceType.Label, key, ".Text");
                }

                return entityName;
            }
            set { _entityName = value; }
        }

        /// <summary>
        /// These are auto-properties, not ViewState, so they must be set on every request before
        /// child controls are created.
        /// </summary>
        public string LabelResourceKey { get; set; }

        public PropertyMetadata Metadata { get; set; }

        public bool? Required { get; set; }

        #endregion

        #region Overrides

        protected override void CreateChildControls()
        {
            base.CreateChildControls();

            // As in Render, an explicit Required value overrides the metadata.
            if (Required ?? (Metadata != null && Metadata.IsRequired))
            {
                string key = LabelResourceKey ?? (Metadata != null ? Metadata.Name : "");
                // Looks up the label directly rather than reading EntityName, so an EntityName set
                // in code does not reach the error message.
                string localizedEntityName = ResourceContext.ResourceProvider.GetText(ResourceType.Label, key);

                _validator = new RequiredFieldValidator();
                // Points the validator at this control's ID, so the picker needs an ID.
                _validator.ControlToValidate = ID;
                _validator.Display = ValidatorDisplay.Dynamic;
                _validator.EnableClientScript = true;
                _validator.Enabled = true;
                _validator.SetFocusOnError = true;
                // Text is the short message shown beside the field. ErrorMessage is the full
                // message with the entity name, as used by a validation summary.
                _validator.Text = ResourceContext.ResourceProvider.GetErrorMessage(ResourceType.ErrorMessage, "Entity.Required.Short");
                _validator.ErrorMessage = ResourceContext.ResourceProvider.GetErrorMessage(ResourceType.ErrorMessage, "Entity.Required", localizedEntityName);
                Controls.Add(_validator);
            }
        }

        protected override void OnLoad(System.EventArgs e)
        {
            base.OnLoad(e);
            // The validator must exist before a postback is validated.
            EnsureChildControls();
        }

        protected override void Render(HtmlTextWriter writer)
        {
            string cssClass = CssClass;
            // Uses the same rule as CreateChildControls: an explicit Required value first, then
            // the metadata.
            if (Required ?? (Metadata != null && Metadata.IsRequired))
            {
                CssClass += " RequiredTextBox";
            }

            base.Render(writer);
            

            // The picker does not render the validator itself, so it is rendered by hand after the picker.
            if (_validator != null)
            {
                _validator.RenderControl(writer);
            }

            // Restores the class so the suffix does not build up across renders.
            CssClass = cssClass;
        }

        #endregion
    }
}
