/*
 * A password input built on this namespace's TextBox. It renders as a password field that selects
 * its content on focus and is required by default. It adds a minimum-length check and a match
 * against a confirm field to the validators built by the creator. The list is built on first
 * access and then reused.
 */
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Common.Core.Applications;

namespace CymeVik.Web.UI.Controls.Input.Generic
{
	public class PasswordTextBox : TextBox
	{
		//---------------------------------------------------------------------
		#region Members
		private List<IValidator> _validators;
		#endregion

		//---------------------------------------------------------------------
		// PROPERTIES
		//---------------------------------------------------------------------
		#region Properties
		public int? MinLength
		{
			get;
			set;
		}
		#endregion

		//---------------------------------------------------------------------
		// CONSTRUCTORS
		//---------------------------------------------------------------------
		#region Constructors
		public PasswordTextBox()
			: base()
		{
			// Sets the base Required flag, which the base TextBox also reads in Render to add the
			// required CSS class.
			Required = true;
		}
		#endregion

		//---------------------------------------------------------------------
		// PROPERTIES
		//---------------------------------------------------------------------
		#region Properties
		public string ConfirmPasswordId
		{
			get;
			set;
		}
		#endregion

		//---------------------------------------------------------------------
		// METHODS: Protected
		//---------------------------------------------------------------------
		#region Methods: Protected
		protected override void AddAttributesToRender(HtmlTextWriter writer)
		{
			// The type attribute is written before the base attributes are added.
			writer.AddAttribute(HtmlTextWriterAttribute.Type.ToString(), "password");
			writer.AddAttribute("onFocus", "this.select()");
			base.AddAttributesToRender(writer);
		}
		#endregion

		//---------------------------------------------------------------------
		// PROPERTIES
		//---------------------------------------------------------------------
		#region Properties
		public override List<IValidator> Validators
		{
			get
			{
				// The list is built once, so changes to MinLength or ConfirmPasswordId after the
				// first access do not reach the cached list.
				if(_validators == null)
				{
					_validators = GetValidators();
				}

				return _validators;
			}
		}
		#endregion

		//---------------------------------------------------------------------
		// METHODS: Protected
		//---------------------------------------------------------------------
		#region Methods: Protected
		protected List<IValidator> GetValidators()
		{
			List<IValidator> validators = new ValidatorCreator(this).CreateValidators();

			// With MinLength 8 the expression becomes ".{8,80}", so the whole value must be 8 to
			// 80 characters long. This validator does not check an empty value.
			if(MinLength != null)
			{
				RegularExpressionValidator regularExpressionValidator = new RegularExpressionValidator();
				regularExpressionValidator.ID = "PasswordMinLengthValidator";
				// Uses this control's ID, so the ID must be set before the validators are first
				// built.
				regularExpressionValidator.ControlToValidate = this.ID;
				regularExpressionValidator.Display = ValidatorDisplay.Dynamic;
				regularExpressionValidator.Text = ResourceContext.ResourceProvider.GetErrorMessage(ResourceType.ErrorMessage, "Password.MinLength.Short", MinLength);
				regularExpressionValidator.ErrorMessage = ResourceContext.ResourceProvider.GetErrorMessage(ResourceType.ErrorMessage, "Password.MinLength", MinLength);
				regularExpressionValidator.ValidationExpression = string.Format(".{{{0},{1}}}", MinLength, 80);

				validators.Add(regularExpressionValidator);
			}

			if(!string.IsNullOrEmpty(ConfirmPasswordId))
			{
				CompareValidator compareValidator = new CompareValidator();
				compareValidator.ID = "ComparePasswordValidator";
				compareValidator.ControlToValidate = this.ID;
				// ConfirmPasswordId must name a control that the validator can find from this
				// control's naming container.
				compareValidator.ControlToCompare = ConfirmPasswordId;
				compareValidator.Operator = ValidationCompareOperator.Equal;
				compareValidator.Display = ValidatorDisplay.Dynamic;
				compareValidator.Text = ResourceContext.ResourceProvider.GetErrorMessage(ResourceType.ErrorMessage, "Password.DoesNotMatch.Short");
				compareValidator.ErrorMessage = ResourceContext.ResourceProvider.GetErrorMessage(ResourceType.ErrorMessage, "Password.DoesNotMatch");

				validators.Add(compareValidator);
			}

			return validators;
		}
		#endregion
	}
}
