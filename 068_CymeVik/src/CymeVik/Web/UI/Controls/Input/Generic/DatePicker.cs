/*
 * A date picker that can attach its own required-field validator and label its errors with a
 * localized field name. Whether the field is required comes from Required when that is set,
 * otherwise from Metadata.IsRequired. CreateChildControls builds the validator, OnLoad forces that
 * step to run early, and Render marks required pickers with a CSS class and writes the validator
 * right after the picker.
 */
using System.Data.SqlTypes;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Constants;
using CymeVik.Common.Core.Entities;
using Telerik.Web.UI;

namespace CymeVik.Web.UI.Controls.Input.Generic
{
    public class DatePicker : RadDatePicker, IRequiredValidatable
    {
        private string _entityName;
        private RequiredFieldValidator _validator;
        /// <summary>
        /// Returns the explicit value when one was set. Otherwise it looks up a Text resource under
        /// LabelResourceKey, then Metadata.Name, then the empty key, and falls back to a marked
        /// invalid-resource message when the lookup is empty.
        /// </summary>
        public string EntityName
        {
            get
            {
                if (!string.IsNullOrEmpty(_entityName))
                    return _entityName;

                var resourceKey = LabelResourceKey ?? (Metadata != null ? Metadata.Name : "");
                var text = ApplicationContext.ResourceProvider.GetText(ResourceType.Text, resourceKey);
                if (string.IsNullOrEmpty(text))
                    text = ResourceConstants.CreateInvalidResourceMessage(ResourceType.Text, resourceKey, ".Text");

                return text;
            }
            set { _entityName = value; }
        }

        public string LabelResourceKey { get; set; }
        public PropertyMetadata Metadata { get; set; }
        public bool? Required { get; set; }

        public DatePicker()
        {
            // Limits selection to the range a SQL Server datetime can hold, so a chosen date can
            // be stored in such a column.
            MinDate = SqlDateTime.MinValue.Value;
            MaxDate = SqlDateTime.MaxValue.Value;
            // Names the client-side script function to run when a date is picked.
            ClientEvents.OnDateSelected = "stx.Controls.DateAdapter.onDateSelected";
        }

        protected override void CreateChildControls()
        {
            base.CreateChildControls();

            // An explicit Required value overrides the metadata, matching the check in Render.
            var required = Required.HasValue ? Required.Value
                           : (Metadata != null && Metadata.IsRequired);
            if (required)
            {
                var resourceKey = LabelResourceKey ?? (Metadata != null ? Metadata.Name : "");
                var entityName = ApplicationContext.ResourceProvider.GetText(ResourceType.Text, resourceKey);
                
                _validator = new RequiredFieldValidator();
                // The validator finds this control by its ID, so the picker must have one.
                _validator.ControlToValidate = ID;
                _validator.Display = ValidatorDisplay.Dynamic;
                _validator.EnableClientScript = true;
                _validator.Enabled = true;
                _validator.SetFocusOnError = true;
                _validator.Text = ApplicationContext.ResourceProvider.GetErrorMessage(ResourceType.Validator, "Entity.Required.Short");
                _validator.ErrorMessage = ApplicationContext.ResourceProvider.GetErrorMessage(ResourceType.Validator, "Entity.Required", entityName);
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
            // The original class is kept so it can be restored after rendering. Otherwise "
            // RequiredTextBox" would stay on the control and be appended again on a second render,
            // e.g. "date" would become "date RequiredTextBox RequiredTextBox".
            var css = CssClass;
            bool required = Required.HasValue ? Required.Value : (Metadata != null && Metadata.IsRequired);
            if (required)
                CssClass += " RequiredTextBox";

            base.Render(writer);
            // The picker does not render the validator itself, so it is rendered inline after the
            // picker.
            if (_validator != null)
                _validator.RenderControl(writer);

            CssClass = css;
        }
    }
}
