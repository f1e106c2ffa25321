/*
 * A text box that keeps field metadata (length, range, required flag, type, resource keys) in
 * ViewState, builds its own validators from that state and renders them right after itself.
 * Validators are created lazily through the Validators property and added as child controls when
 * children are built during load. They are discarded and rebuilt on each DataBind. EntityName
 * resolves a display label for messages, and Render briefly adds a required-field CSS class and a
 * watermark attribute.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Constants;
using CymeVik.Common.Core.Entities;


namespace CymeVik.Web.UI.Controls.Input.Generic
{
	public class TextBox : System.Web.UI.WebControls.TextBox, IValidatable, IRequiredValidatable
	{
		string _entityName;
		List<IValidator> _validators;
		
		public virtual List<IValidator> Validators
        {
			get
			{
				// The list is built once and cached, and a disabled box gets an empty list, so it
				// has no validation.
				if (_validators == null)
					_validators = (Enabled) ? new ValidatorCreator(this).CreateValidators() : new List<IValidator>();
				
				return _validators;
			}
		}

        public bool EnableClientScript
        {
            get
            {
                // Defaults to true when it was never set.
                return (ViewState["EnableClientScript"] == null || (bool)ViewState["EnableClientScript"]);
            }
            set
            {
                ViewState["EnableClientScript"] = value;
            }
        }

		public string EntityName
		{
			get
			{
				// An explicitly set name wins. Otherwise the label text is looked up by
				// LabelResourceKey, falling back to ResourceName, and a missing text yields an
				// invalid-resource marker for that key.
				if (!string.IsNullOrEmpty(_entityName)) return _entityName;

				var key = LabelResourceKey ?? ResourceName;

				var name = ApplicationContext.ResourceProvider.GetText(ResourceType.LABEL, key);
				if (string.IsNullOrEmpty(name))
				{
					name = ResourceConstants.CreateInvalidResourceMessage(ResourceType.LABEL, key, ".Text");
				}

				return name;
			}
			set { _entityName = value; }
		}

		public string ItemData
		{
			get { return (string) ViewState["ItemData"]; }
			set { ViewState["ItemData"] = value; }
		}

		public string LabelResourceKey
		{
			get { return (string)ViewState["LabelResourceKey"]; }
			set { ViewState["LabelResourceKey"] = value; }
		}

		public int? Length
        {
			get { return (int?) ViewState["Length"]; }
			set
			{
				ViewState["Length"] = value;
				// A null Length keeps the current MaxLength.
				if (value.HasValue)
					MaxLength = value.Value;
			}
		}

		public object MaxValue
        {
			get { return ViewState["MaxValue"]; }
			set { ViewState["MaxValue"] = value; }
		}

		public string ResourceName
        {
			get { return (string) ViewState["ResourceName"]; }
			set { ViewState["ResourceName"] = value; }
		}

		public PropertyMetadata Metadata
		{
			set
			{
				// Only fills properties that are still unset, so values given in markup or code
				// before this setter are kept. Setting Length here also sets MaxLength.
				if (value == null) return;

				if (ResourceName == null)
					ResourceName = value.Name;

				if (Length == null)
					Length = value.Length;

				if (MinValue == null)
					MinValue = value.MinValue;

				if (MaxValue == null)
					MaxValue = value.MaxValue;

				if (Required == null)
					Required = value.IsRequired;

				if (Type == null)
					Type = value.Type;
			}
		}

		public object MinValue
        {
			get { return ViewState["MinValue"]; }
			set { ViewState["MinValue"] = value; }
		}

		public bool? Required
        {
			get { return (bool?) ViewState["Required"]; }
			set { ViewState["Required"] = value; }
		}

		public Type Type
        {
			get { return (Type) ViewState["Type"]; }
			set { ViewState["Type"] = value; }
		}

		public string Watermark
		{
			get { return (string)ViewState["Watermark"]; }
			set { ViewState["Watermark"] = value; }
		}

		#region Overrides

		public override void DataBind()
        {
			base.DataBind();

			// always re-create the validators on databind since we can't be sure the state hasn't changed.
			if (_validators != null)
				foreach (var validator in _validators)
				{
					// Removes each old validator from both the child controls and the page's
					// validator list, so the page doesn't evaluate stale ones.
					Controls.Remove((Control) validator);
					if (Page != null)
						Page.Validators.Remove(validator);
				}
			_validators = null;
			CreateValidators();
		}

		protected override void CreateChildControls()
        {
			base.CreateChildControls();

			CreateValidators();
			// Points each validator at this box by its ID.
			foreach (BaseValidator validator in Validators)
				validator.ControlToValidate = ID;
		}

		protected override void OnLoad(EventArgs e)
        {
			base.OnLoad(e);
			// Forcing child creation here makes the validators exist before postback validation
			// runs.
			EnsureChildControls();
		}

		protected override void Render(HtmlTextWriter writer)
		{
		    // The attribute is queued on the writer and lands on the tag that base.Render opens
		    // next.
		    if (!string.IsNullOrEmpty(Watermark))
		    {
                writer.AddAttribute("watermark", Watermark);
		    }

		    var cssClass = CssClass;

            if (Required ?? false)
		        CssClass += " RequiredTextBox";

			base.Render(writer);
			foreach (BaseValidator validator in Validators)
			    validator.RenderControl(writer);

		    // Restores the class saved above, so the added suffix doesn't pile up across renders.
		    CssClass = cssClass;
		}
        
		void CreateValidators()
        {
			foreach (var validator in Validators)
				Controls.Add((Control) validator);
		}

		#endregion
	}
}
