/*
 * Builds ASP.NET validators for a control that implements IRequiredValidatable: a required check,
 * a regular-expression length check, a data type check and a range check. Settings are read
 * through two references to the same control, and the second is set only when the control also
 * implements IValidatable, so a control with only Required gets at most a required validator. Each
 * validator is tied to the control's ID by SetCommonAttributes, and its messages come from
 * ResourceContext.ResourceProvider. The caller owns the returned list and must add the validators
 * to a control tree and render them.
 */
using System;
using System.Collections.Generic;
using System.Web.Security.AntiXss;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Constants;

namespace CymeVik.Web.UI.Controls.Input.Generic
{
	/// <summary>
	/// Builds required, length, data type and range validators from a control's settings; range and
	/// type checks need IValidatable.
	/// </summary>
	public class ValidatorCreator
	{
		//---------------------------------------------------------------------
		#region Members
		//---------------------------------------------------------------------
		private readonly IRequiredValidatable _controlToValidateRequiredValidatable;
		/// <summary>
		/// Null when the control does not implement IValidatable; every getter below checks this
		/// first and falls back to null.
		/// </summary>
		private readonly IValidatable _controlToValidateValidatable;
		#endregion

		//---------------------------------------------------------------------
		#region Properties
		//---------------------------------------------------------------------
		protected string DataTypeDisplayName
		{
			get
			{
				// Gives the type name used in the DataTypeInvalid message; Int16 and any unlisted
				// type get an empty name.
				if(Type == null)
				{
					return "";
				}

				if(Type == typeof(DateTime))
				{
					return "Date";
				}

				if(Type == typeof(double))
				{
					return "Numeric";
				}

				if(Type == typeof(Int32))
				{
					return "Numeric";
				}

				if(Type == typeof(string))
				{
					return "String";
				}

				return "";
			}
		}
		#endregion

		//---------------------------------------------------------------------
		#region Properties
		//---------------------------------------------------------------------
		private bool IsRequired
		{
			get
			{
				// Covers a null control passed to the constructor.
				if(_controlToValidateRequiredValidatable == null)
				{
					return false;
				}

				// An unset Required counts as not required.
				return _controlToValidateRequiredValidatable.Required ?? false;
			}
		}

		//---------------------------------------------------------------------
		private bool IsSingleLineTextBox
		{
			get
			{
				// TextBox here is the Generic TextBox of this namespace, so any other control
				// counts as not single-line; single-line and password modes both count.
				var asTextBox = _controlToValidateValidatable as TextBox;
				return asTextBox != null && asTextBox.TextMode != TextBoxMode.MultiLine;
			}
		}

		//---------------------------------------------------------------------
		private int? Length
		{
			get
			{
				if(_controlToValidateValidatable == null)
				{
					return null;
				}

				return _controlToValidateValidatable.Length;
			}
		}

		//---------------------------------------------------------------------
		private object MinValue
		{
			get
			{
				if(_controlToValidateValidatable == null)
				{
					return null;
				}

				return _controlToValidateValidatable.MinValue;
			}
		}

		//---------------------------------------------------------------------
		private object MaxValue
		{
			get
			{
				if(_controlToValidateValidatable == null)
				{
					return null;
				}

				return _controlToValidateValidatable.MaxValue;
			}
		}

		//---------------------------------------------------------------------
		private bool NeedCompareValidator
		{
			get
			{
				// Only DateTime, double, Int32 and Int16 get a data type check; strings accept any
				// text, so they need none.
				if(Type == null || Type == typeof(string))
				{
					return false;
				}

				if(Type == typeof(DateTime))
				{
					return true;
				}

				if(Type == typeof(double))
				{
					return true;
				}

				if(Type == typeof(Int32))
				{
					return true;
				}

				if(Type == typeof(Int16))
				{
					return true;
				}

				return false;
			}
		}

		//---------------------------------------------------------------------
		private Type Type
		{
			get
			{
				if(_controlToValidateValidatable == null)
				{
					return null;
				}

				return _controlToValidateValidatable.Type;
			}
		}
		#endregion

		//---------------------------------------------------------------------
		#region Constructor
		//---------------------------------------------------------------------
		public ValidatorCreator(IRequiredValidatable controlToValidate)
		{
			_controlToValidateRequiredValidatable = controlToValidate;
			// Stays null for controls that are not IValidatable, which turns off the length, type
			// and range checks.
			_controlToValidateValidatable = controlToValidate as IValidatable;
		}
		#endregion

		//---------------------------------------------------------------------
		#region Methods: Public
		//---------------------------------------------------------------------
		public List<IValidator> CreateValidators()
		{
			// Read once and used in every message; a null control throws here.
			string description = _controlToValidateRequiredValidatable.EntityName;
			// Controls without IValidatable have no EnableClientScript setting, so client script
			// stays on for them.
			bool enableClientScript = _controlToValidateValidatable == null || _controlToValidateValidatable.EnableClientScript;

			List<IValidator> validators = new List<IValidator>();

			// Required
			if(IsRequired)
			{
				RequiredFieldValidator requiredFieldValidator = new RequiredFieldValidator();
				SetCommonAttributes(requiredFieldValidator);
				requiredFieldValidator.Text = ResourceContext.ResourceProvider.GetErrorMessage(ResourceType.ErrorMessage, "Entity.Required.Short");
				// The full message is HTML-encoded with named entities off, so the resource text
				// and entity name are written as text, not markup.
				requiredFieldValidator.ErrorMessage = AntiXssEncoder.HtmlEncode(ResourceContext.ResourceProvider.GetErrorMessage(ResourceType.ErrorMessage, "Entity.Required", description), false);
				requiredFieldValidator.EnableClientScript = enableClientScript;
				validators.Add(requiredFieldValidator);
			}

			// Length
			if(Length != null && Length != 0)
			{
				// A Length of null or 0 adds no length check.
				RegularExpressionValidator regularExpressionValidator = new RegularExpressionValidator();
				SetCommonAttributes(regularExpressionValidator);
				// Leading and trailing whitespace are not counted, e.g. Length 5 accepts "  abcde
				// " but not "abcdef".
				regularExpressionValidator.ValidationExpression = @"\s*[\S\s]{1," + Length + "}\\s*";
				// Length is passed as a format argument to the short message.
				regularExpressionValidator.Text = ResourceContext.ResourceProvider.GetErrorMessage(ResourceType.ErrorMessage, "Entity.Length.Short", Length);
				regularExpressionValidator.ErrorMessage = AntiXssEncoder.HtmlEncode(ResourceContext.ResourceProvider.GetErrorMessage(ResourceType.ErrorMessage, "Entity.Length", description, Length), false);
				regularExpressionValidator.EnableClientScript = enableClientScript;

				// wait on client side validation until further testing
				if(IsSingleLineTextBox)
				{
					// Single-line boxes check length only on the server, whatever
					// EnableClientScript says; multi-line boxes keep the control's setting.
					regularExpressionValidator.EnableClientScript = false;
				}

				validators.Add(regularExpressionValidator);
			}

			// DataType (non-String)
			if(NeedCompareValidator)
			{
				CompareValidator compareValidator = new CompareValidator();
				SetCommonAttributes(compareValidator);
				compareValidator.Text = ResourceContext.ResourceProvider.GetErrorMessage(ResourceType.ErrorMessage, "DataTypeInvalid.Short");
				compareValidator.ErrorMessage = AntiXssEncoder.HtmlEncode(ResourceContext.ResourceProvider.GetErrorMessage(ResourceType.ErrorMessage, "DataTypeInvalid", description, DataTypeDisplayName), false);
				compareValidator.Type = GetValidationType();
				// DataTypeCheck compares against no other value and only checks that the input
				// parses as the validator's Type.
				compareValidator.Operator = ValidationCompareOperator.DataTypeCheck;
				compareValidator.EnableClientScript = enableClientScript;
				validators.Add(compareValidator);
			}

			// MinValue, MaxValue
			if(MinValue != null || MaxValue != null)
			{
				// Added when either bound is set; the missing bound takes the type default. For
				// example, Int32 with MinValue 1 and no MaxValue gives a range of 1 to 2147483647.
				// With Type null both bounds come back empty and GetValidationType throws below.
				RangeValidator rangeValidator = new RangeValidator();
				SetCommonAttributes(rangeValidator);
				rangeValidator.MinimumValue = GetMinValueOrDefault();
				rangeValidator.MaximumValue = GetMaxValueOrDefault();
				// The range Text is encoded here, unlike the short Text of the other validators.
				rangeValidator.Text = AntiXssEncoder.HtmlEncode(GetRangeValidatorText(), false);
				rangeValidator.ErrorMessage = AntiXssEncoder.HtmlEncode(GetRangeValidatorErrorMessage(description), false);
				rangeValidator.Type = GetValidationType();
				rangeValidator.EnableClientScript = enableClientScript;
				validators.Add(rangeValidator);
			}

			// Set common CSS
			foreach(IValidator validator in validators)
			{
				// Every validator built above derives from BaseValidator, so all of them get the
				// class.
				if(validator is BaseValidator)
				{
					((BaseValidator)validator).CssClass = "ValidationMessage";
				}
			}

			return validators;
		}
		#endregion

		//---------------------------------------------------------------------
		#region Methods: Protected
		//---------------------------------------------------------------------
		private string ConvertMetadataValue(object value)
		{
			if(value == null)
			{
				return null;
			}

			// The getters below handle a null Type before calling here, so this throw only guards
			// other callers.
			if(Type == null)
			{
				throw new Exception("Could not create validator because Type not supplied");
			}

			if(Type == typeof(DateTime))
			{
				// With Type DateTime, the value must be a boxed DateTime, or the cast throws; it
				// is formatted as a short date in the current culture.
				return ((DateTime)value).ToShortDateString();
			}

			return value.ToString();
		}

		//---------------------------------------------------------------------
		private string GetMinValueOrDefault()
		{
			// Without a Type no bound can be formatted, so the range is left empty.
			if(Type == null)
			{
				return "";
			}

			// An explicit bound always wins over the type default.
			if(MinValue != null)
			{
				return ConvertMetadataValue(MinValue);
			}

			if(Type == typeof(DateTime))
			{
				return ConstantsDatabaseDataType.DateTimeMin.ToShortDateString();
			}

			if(Type == typeof(double))
			{
				// Default double bounds are plus and minus 9.9999999999e+07, i.e. just under
				// 100,000,000.
				return (-9.9999999999e+07).ToString();
			}

			// The full Int32 range is used, so a one-sided range still accepts every other int.
			if(Type == typeof(Int32))
			{
				return int.MinValue.ToString();
			}

			if(Type == typeof(Int16))
			{
				return short.MinValue.ToString();
			}

			// Types other than date, double, Int32 and Int16 get an empty bound.
			return "";
		}

		//---------------------------------------------------------------------
		private string GetMaxValueOrDefault()
		{
			if(Type == null)
			{
				return "";
			}

			// Same order as the minimum: an explicit value first, then the type default.
			if(MaxValue != null)
			{
				return ConvertMetadataValue(MaxValue);
			}

			if(Type == typeof(DateTime))
			{
				return ConstantsDatabaseDataType.DateTimeMax.ToShortDateString();
			}

			if(Type == typeof(double))
			{
				return 9.9999999999e+07.ToString();
			}

			if(Type == typeof(Int32))
			{
				return int.MaxValue.ToString();
			}

			if(Type == typeof(Int16))
			{
				return short.MaxValue.ToString();
			}

			return "";
		}

		//---------------------------------------------------------------------
		private string GetRangeValidatorErrorMessage(string entityToValidate)
		{
			// Recomputes the same bounds that were set on the validator, so the message matches
			// the checked range.
			string minValue = GetMinValueOrDefault();
			string maxValue = GetMaxValueOrDefault();

			return ResourceContext.ResourceProvider.GetErrorMessage(ResourceType.ErrorMessage, "Entity.MinMax", entityToValidate, minValue, maxValue);
		}

		//---------------------------------------------------------------------
		private string GetRangeValidatorText()
		{
			string minValue = GetMinValueOrDefault();
			string maxValue = GetMaxValueOrDefault();

			// Unlike the full message, the short text leaves out the entity name.
			return ResourceContext.ResourceProvider.GetErrorMessage(ResourceType.ErrorMessage, "Entity.MinMax.Short", minValue, maxValue);
		}

		//---------------------------------------------------------------------
		private ValidationDataType GetValidationType()
		{
			// Matches NeedCompareValidator, but Int16 maps to Integer as well, and unlisted types
			// fall back to String.
			if(Type == null)
			{
				throw new Exception("Could not create validator because Type not supplied");
			}

			if(Type == typeof(DateTime))
			{
				return ValidationDataType.Date;
			}

			if(Type == typeof(double))
			{
				return ValidationDataType.Double;
			}

			if(Type == typeof(Int32))
			{
				return ValidationDataType.Integer;
			}

			if(Type == typeof(Int16))
			{
				return ValidationDataType.Integer;
			}

			return ValidationDataType.String;
		}

		//---------------------------------------------------------------------
		private void SetCommonAttributes(BaseValidator validator)
		{
			// The control must be a Control, as the validator needs its ID; otherwise this throws.
			var controlToValidate = _controlToValidateRequiredValidatable as Control;
			// Any control passed to the constructor that is not a Control fails here, on the first
			// validator created.
			if(controlToValidate == null)
			{
				throw new Exception("Control to Validate must inherit from System.Web.UI.Control");
			}

			// The ID is copied when the validator is built; a later ID change is not followed
			// unless ControlToValidate is set again.
			validator.ControlToValidate = controlToValidate.ID;
			validator.Display = ValidatorDisplay.Dynamic;
			// Callers set EnableClientScript again after this call, so their value is the one that
			// holds.
			validator.EnableClientScript = true;
			validator.Enabled = true;
			validator.SetFocusOnError = true;
		}
		#endregion
	}
}
