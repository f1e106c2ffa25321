/*
 * A text input that builds its validators from its own settings, adds them as child controls and
 * renders them straight after the input. Most settings live in ViewState. Metadata fills only the
 * ones still unset, so explicit values win. DataBind discards and rebuilds the validator list, and
 * Render marks required fields with an extra CSS class only while it renders.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Entities;

namespace CymeVik.Web.UI.Controls.Input.Generic
{
	public class TextBox : System.Web.UI.WebControls.TextBox, IValidatable, IRequiredValidatable
	{
		//---------------------------------------------------------------------
		#region Members
		private string _entityName;
		private List<IValidator> _validators;
		#endregion

		//---------------------------------------------------------------------
		#region Properties
		public virtual List<IValidator> Validators
		{
			get
			{
				// Create Validators
				if(_validators == null)
				{
					// A disabled box gets an empty list. That list stays empty even if the box is
					// later enabled, until DataBind resets it.
					_validators = Enabled ? new ValidatorCreator(this).CreateValidators() : new List<IValidator>();
				}

				return _validators;
			}
		}
		#endregion

		//---------------------------------------------------------------------
		#region Properties
		//---------------------------------------------------------------------
		public bool EnableClientScript
		{
			get
			{
				// An unset value counts as true; only an explicit false turns client script off.
				return ViewState["EnableClientScript"] == null || (bool)ViewState["EnableClientScript"];
			}
			set { ViewState["EnableClientScript"] = value; }
		}

		public string EntityName
		{
			get
			{
				if(!string.IsNullOrEmpty(_entityName))
				{
					return _entityName;
				}

				// LabelResourceKey is preferred over ResourceName when looking up the label text.
				string resourceKey = LabelResourceKey ?? ResourceName;
				string prop = ResourceContext.ResourceProvider.GetText(ResourceType.Label, resourceKey);

				// Backup
				if(string.IsNullOrEmpty(prop) == true)
				{
					prop = Common.Core.Constants.ResourceConstants.CreateInvalidResourceMessage(ResourceType.Label, resourceKey, ".Text");
				}

				return prop;
			}
			set { _entityName = value; }
		}

		//---------------------------------------------------------------------
		public string ItemData
		{
			get { return (string)ViewState["ItemData"]; }
			set { ViewState["ItemData"] = value; }
		}

		//---------------------------------------------------------------------
		public string LabelResourceKey
		{
			get { return (string)ViewState["LabelResourceKey"]; }
			set { ViewState["LabelResourceKey"] = value; }
		}

		//---------------------------------------------------------------------
		public int? Length
		{
			get { return (int?)ViewState["Length"]; }
			set
			{
				ViewState["Length"] = value;
				// A null length leaves MaxLength at its current value instead of clearing it.
				if(value != null)
				{
					MaxLength = value.Value;
				}
			}
		}

		//---------------------------------------------------------------------
		public object MaxValue
		{
			get { return ViewState["MaxValue"]; }
			set { ViewState["MaxValue"] = value; }
		}

		//---------------------------------------------------------------------
		public string ResourceName
		{
			get { return (string)ViewState["ResourceName"]; }
			set { ViewState["ResourceName"] = value; }
		}

		//---------------------------------------------------------------------
		public PropertyMetadata Metadata
		{
			set
			{
				if(value == null)
				{
					// don't set any properties
					return;
				}

				// Each value is copied only while it is still unset, so values from markup or code
				// set before Metadata are kept. For example, a Length of 20 set earlier stays when
				// the metadata says 50.
				if(ResourceName == null)
				{
					ResourceName = value.Name;
				}

				if(Length == null)
				{
					Length = value.Length;
				}

				if(MinValue == null)
				{
					MinValue = value.MinValue;
				}

				if(MaxValue == null)
				{
					MaxValue = value.MaxValue;
				}

				if(Required == null)
				{
					// Required becomes an explicit false, not null, when the metadata marks the
					// field optional.
					Required = value.IsRequired;
				}

				if(Type == null)
				{
					Type = value.Type;
				}
			}
		}

		//---------------------------------------------------------------------
		public object MinValue
		{
			get { return ViewState["MinValue"]; }
			set { ViewState["MinValue"] = value; }
		}

		//---------------------------------------------------------------------
		// Implements IRequiredValidatable
		public bool? Required
		{
			get { return (bool?)ViewState["Required"]; }
			set { ViewState["Required"] = value; }
		}

		//---------------------------------------------------------------------
		public Type Type
		{
			get { return (Type)ViewState["Type"]; }
			set { ViewState["Type"] = value; }
		}

		//---------------------------------------------------------------------
		public string Watermark
		{
			get { return (string)ViewState["Watermark"]; }
			set { ViewState["Watermark"] = value; }
		}
		#endregion

		//---------------------------------------------------------------------
		#region Methods: Public
		//---------------------------------------------------------------------
		public override void DataBind()
		{
			base.DataBind();

			// Rebuilds validators so settings changed before binding take effect; the old ones are
			// taken out of Controls first.
			if(_validators != null)
			{
				foreach(BaseValidator bv in _validators)
				{
					Controls.Remove(bv);
				}
			}
			_validators = null;
			CreateValidators();
		}
		#endregion

		//---------------------------------------------------------------------
		#region Methods: Protected
		//---------------------------------------------------------------------
		protected override void CreateChildControls()
		{
			base.CreateChildControls();

			CreateValidators();
			// Points every validator at this control's ID, so the ID must be set by the time the
			// children are created.
			foreach(BaseValidator bv in Validators)
			{
				bv.ControlToValidate = this.ID;
			}
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// Creates the validators during load so they exist before postback validation.
			this.EnsureChildControls();
		}

		//---------------------------------------------------------------------
		public override void RenderBeginTag(HtmlTextWriter writer)
		{
			base.RenderBeginTag(writer);
		}

		//---------------------------------------------------------------------
		protected override void Render(HtmlTextWriter writer)
		{
			if(!string.IsNullOrEmpty(Watermark))
			{
				// Added before base.Render, so it is written onto the input tag.
				writer.AddAttribute("watermark", Watermark);
			}

			string orig = CssClass;

			// add the fancy style for required fields
			if(Required.HasValue ? Required.Value : false)
			{
				CssClass = CssClass + " RequiredTextBox";
			}

			base.Render(writer);

			// Each validator is cast to BaseValidator, so every entry must be one.
			foreach(IValidator validator in Validators)
			{
				((BaseValidator)validator).RenderControl(writer);
			}

			// return it to its original state
			CssClass = orig;
		}
		#endregion

		//---------------------------------------------------------------------
		// METHODS: Private
		//---------------------------------------------------------------------
		#region Methods: Private
		//---------------------------------------------------------------------
		private void CreateValidators()
		{
			// DataBind and CreateChildControls both call this: a validator already added stays, since
			// adding it again removes it first, which on Mono also takes it out of Page.Validators.
			foreach(BaseValidator bv in Validators)
			{
				if(!Controls.Contains(bv))
				{
					Controls.Add(bv);
				}
			}
		}
		#endregion
	}
}
