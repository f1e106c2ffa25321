/*
 * Extends the Telerik time picker with an optional required-field validator. It is required when
 * Required is true, or, when Required is null, when Metadata says the property is required. The
 * validator is built in CreateChildControls, which OnLoad forces to run. Its short and long
 * messages come from the resource provider. Render marks required pickers with an extra CSS class
 * and writes the validator right after the picker.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Entities;
using Telerik.Web.UI;

namespace CymeVik.Web.UI.Controls.Input.Generic
{
	public class TimePicker : RadTimePicker
	{
		private RequiredFieldValidator _validator;

		public string LabelResourceKey { get; set; }
		public PropertyMetadata Metadata { get; set; }
		public bool? Required { get; set; }

		protected override void CreateChildControls()
		{
			base.CreateChildControls();

			// Null metadata with a null Required means the picker is not required, so no validator
			// is created.
			if (Required ?? (Metadata != null && Metadata.IsRequired))
			{
				// The label key is LabelResourceKey if set, otherwise the metadata name, and is
				// resolved to the entity name shown in the long message.
				string id = LabelResourceKey ?? ((Metadata != null) ? Metadata.Name : "");
				string entityName = ApplicationContext.ResourceProvider.GetText(ResourceType.DatabaseStatic, id);

				_validator = new RequiredFieldValidator();
				_validator.ControlToValidate = ID;
				_validator.Display = ValidatorDisplay.Dynamic;
				_validator.EnableClientScript = true;
				_validator.Enabled = true;
				_validator.SetFocusOnError = true;
				_validator.Text = ApplicationContext.ResourceProvider.GetErrorMessage(ResourceType.ErrorMessage, "Entity.Required.Short");
				_validator.ErrorMessage = ApplicationContext.ResourceProvider.GetErrorMessage(ResourceType.ErrorMessage, "Entity.Required", entityName);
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
			// CssClass is saved so that " RequiredTextBox" is only added for this render and not
			// appended again on every render.
			string temp = CssClass;
			bool isRequired = Required ?? (Metadata != null && Metadata.IsRequired);

			if (isRequired)
			{
				CssClass += " RequiredTextBox";
			}

			base.Render(writer);

			if (_validator != null)
			{
				// The picker does not render the validator itself, so it is rendered by hand
				// straight after the picker.
				_validator.RenderControl(writer);
			}

			// restore original just in case
			CssClass = temp;
		}


	}
}
