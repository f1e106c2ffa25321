/*
 * A time picker that marks itself with the required CSS class during render when it is required,
 * explicitly or through its metadata. In that case it also adds a required-field validator as a
 * child and renders it after itself. Its settings are plain properties, not ViewState, so they
 * must be set again on each request.
 */
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Common.Core.Constants;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Applications;

namespace CymeVik.Web.UI.Controls.Input.Generic
{
	public class TimePicker : Telerik.Web.UI.RadTimePicker
	{
		//---------------------------------------------------------------------
		#region Members
		private RequiredFieldValidator _validator;
		#endregion

		//---------------------------------------------------------------------
		// PROPERTIES
		//---------------------------------------------------------------------
		#region Properties
		public string LabelResourceKey
		{
			get;
			set;
		}

		public PropertyMetadata Metadata
		{
			get;
			set;
		}

		public bool? Required
		{
			get;
			set;
		}
		#endregion

		//---------------------------------------------------------------------
		// METHODS: Protected
		//---------------------------------------------------------------------
		#region Methods: Protected
		protected override void CreateChildControls()
		{
			base.CreateChildControls();

			// As in Render, an explicit Required value overrides the metadata.
			if(Required ?? (Metadata != null && Metadata.IsRequired))
            {
				// The label key falls back to the metadata name and then to an empty string. It is
				// used to find the name shown in the error message.
				string resourceKey = LabelResourceKey ?? (Metadata != null ? Metadata.Name : "");
				string entityName = ResourceContext.ResourceProvider.GetText(ResourceType.Label, resourceKey);

				_validator = new RequiredFieldValidator();
				// Uses this control's ID, which must be set before the children are created.
				_validator.ControlToValidate = this.ID;
				_validator.Display = ValidatorDisplay.Dynamic;
				_validator.EnableClientScript = true;
				_validator.Enabled = true;
				_validator.SetFocusOnError = true;
				_validator.Text = ResourceContext.ResourceProvider.GetErrorMessage(ResourceType.ErrorMessage, "Entity.Required.Short");
				_validator.ErrorMessage = ResourceContext.ResourceProvider.GetErrorMessage(ResourceType.ErrorMessage, "Entity.Required", entityName);
				Controls.Add(_validator);
			}
		}

		protected override void OnLoad(System.EventArgs e)
		{
			base.OnLoad(e);
			// The validator must exist before a postback is validated.
			EnsureChildControls();
		}
		#endregion

		//---------------------------------------------------------------------
		// METHODS: Protected
		//---------------------------------------------------------------------
		#region Methods: Protected
		protected override void Render(HtmlTextWriter writer)
		{
			string orig = CssClass;

			// CssClass is changed only for this render and restored at the end.
			if(Required.HasValue ? Required.Value : (Metadata != null && Metadata.IsRequired))
			{
				CssClass = CssClass + " RequiredTextBox";
			}

			base.Render(writer);

			// The picker does not render the validator itself, so it is rendered by hand after the picker.
			if(_validator != null)
			{
				_validator.RenderControl(writer);
			}

			// return it to its original state
			CssClass = orig;
		}
		#endregion
	}
}
