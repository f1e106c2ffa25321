/*
 * Builds the ASP.NET validators for an input control from the metadata it exposes. The Required
 * flag comes through IRequiredValidatable. Length, type, minimum and maximum values and the
 * client-script setting come through IValidatable when the control also implements it.
 * CreateValidators adds, in order, a required-field validator, a length regex validator, a
 * data-type compare validator and a range validator, each only when the metadata calls for it. All
 * of them share settings from SetCommonAttributes, target the control's ID, and take their short
 * text and full error message from the application resource provider with the entity name filled
 * in. The value type decides display names, the ValidationDataType and how bounds are formatted.
 */
using System;
using System.Collections.Generic;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Entity;
using CymeVik.Data;
using CymeVik.Web.UI.Controls.Input.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace CymeVik.Web.UI.Controls.Input.Generic {
    public class ValidatorCreator {
        /// <summary>
        /// Both fields refer to the same control. The second is null when the control does not
        /// implement IValidatable, and then Length, MinValue, MaxValue and Type are all null, so
        /// only a required-field validator can be produced.
        /// </summary>
        readonly IRequiredValidatable _controlToValidateRequiredValidatable;
        readonly IValidatable _controlToValidateValidatable;

        /// <summary>
        /// Goes into the data-type error message. Types not listed, short among them, give an empty
        /// string even though short still gets a compare validator.
        /// </summary>
        protected string DataTypeDisplayName {
            get {
                if (Type == null) {
                    return "";
                }
                if (Type == typeof (DateTime)) {
                    return "Date";
                }
                if (Type == typeof (decimal)) {
                    return "Numeric";
                }
                if (Type == typeof (int)) {
                    return "Numeric";
                }
                if (Type == typeof (string)) {
                    return "String";
                }
                return "";
            }
        }

        /// <summary>
        /// A missing Required value counts as not required.
        /// </summary>
        bool IsRequired {
            get {
                if (_controlToValidateRequiredValidatable == null) {
                    return false;
                }
                var required = _controlToValidateRequiredValidatable.Required;
                if(required.HasValue) {
                    return _controlToValidateRequiredValidatable.Required.Value;
                }
                return false;
            }
        }

        /// <summary>
        /// True only for a TextBox whose mode is not multi-line; used to turn off client-side
        /// length checking.
        /// </summary>
        bool IsSingleLineTextBox {
            get {
                var textBox = _controlToValidateValidatable as TextBox;
                return textBox != null && textBox.TextMode != TextBoxMode.MultiLine;
            }
        }

        int? Length {
            get {
                if (_controlToValidateValidatable == null) {
                    return null;
                }
                return _controlToValidateValidatable.Length;
            }
        }

        object MinValue {
            get {
                if (_controlToValidateValidatable == null) {
                    return null;
                }
                return _controlToValidateValidatable.MinValue;
            }
        }

        object MaxValue {
            get {
                if (_controlToValidateValidatable == null) {
                    return null;
                }
                return _controlToValidateValidatable.MaxValue;
            }
        }

        /// <summary>
        /// Only DateTime, decimal, int and short get a data-type check; strings and any other type
        /// get none.
        /// </summary>
        bool NeedCompareValidator {
            get {
                if (Type == null || Type == typeof (string)) {
                    return false;
                }
                if (Type == typeof (DateTime)) {
                    return true;
                }
                if (Type == typeof (decimal)) {
                    return true;
                }
                if (Type == typeof (int)) {
                    return true;
                }
                if (Type == typeof (short)) {
                    return true;
                }
                return false;
            }
        }

        Type Type {
            get {
                if (_controlToValidateValidatable == null) {
                    return null;
                }
                return _controlToValidateValidatable.Type;
            }
        }

        /// <summary>
        /// The control must not be null, because CreateValidators reads its EntityName without a
        /// check.
        /// </summary>
        public ValidatorCreator(IRequiredValidatable controlToValidate) {
            _controlToValidateRequiredValidatable = controlToValidate;
            _controlToValidateValidatable = controlToValidate as IValidatable;
        }

        public List<IValidator> CreateValidators(){
            string entityToValidate = _controlToValidateRequiredValidatable.EntityName;
            // Client script is on unless an IValidatable control turns it off. The length
            // validator can still override this below.
            bool enableClientScript = _controlToValidateValidatable == null || _controlToValidateValidatable.EnableClientScript;
            var validators = new List<IValidator>();
            if (IsRequired) {
                var requiredValidator = new RequiredFieldValidator();
                SetCommonAttributes(requiredValidator);

                requiredValidator.Text = ApplicationContext.ResourceProvider.GetErrorMessage(ResourceType.ValidationMessage, "Entity.Required.Short");
                requiredValidator.ErrorMessage = ApplicationContext.ResourceProvider.GetErrorMessage(ResourceType.ValidationMessage, "Entity.Required", entityToValidate);
                requiredValidator.EnableClientScript = enableClientScript;
                validators.Add(requiredValidator);
            }

            // A null or zero Length means no length limit.
            if (Length != null && Length != 0) {
                var regularExpressionValidator = new RegularExpressionValidator();
                SetCommonAttributes(regularExpressionValidator);

                // Example: Length 50 gives \s*[\S\s]{1,50}\s*. ASP.NET requires the whole value to
                // match, and validators other than RequiredFieldValidator skip empty input.
                // Whitespace at either end can fall outside the 50 counted characters: "abc"
                // followed by 60 spaces still matches.
                regularExpressionValidator.ValidationExpression = @"\s*[\S\s]{1," + Length + @"}\s*";
                regularExpressionValidator.Text = ApplicationContext.ResourceProvider.GetErrorMessage(ResourceType.ValidationMessage, "Entity.Length.Short", Length);
                regularExpressionValidator.ErrorMessage = ApplicationContext.ResourceProvider.GetErrorMessage(ResourceType.ValidationMessage, "Entity.Length", entityToValidate, Length);
                regularExpressionValidator.EnableClientScript = enableClientScript;

                // For single-line text boxes the length rule is checked only on the server.
                if(IsSingleLineTextBox) {
                    regularExpressionValidator.EnableClientScript = false;
                }

                validators.Add(regularExpressionValidator);
            }

            if (NeedCompareValidator) {
                var compareValidator = new CompareValidator();
                SetCommonAttributes(compareValidator);

                compareValidator.Text = ApplicationContext.ResourceProvider.GetErrorMessage(ResourceType.ValidationMessage, "DataTypeInvalid.Short");
                compareValidator.ErrorMessage = ApplicationContext.ResourceProvider.GetErrorMessage(ResourceType.ValidationMessage, "DataTypeInvalid", entityToValidate, DataTypeDisplayName);
                // Type cannot be null here, because NeedCompareValidator is false for a null Type,
                // so GetValidationType does not throw on this path.
                compareValidator.Type = GetValidationType();

                // DataTypeCheck only tests that the input parses as the given type; it compares
                // against no value.
                compareValidator.Operator = ValidationCompareOperator.DataTypeCheck;
                compareValidator.EnableClientScript = enableClientScript;

                validators.Add(compareValidator);
            }

            // A bound that is not supplied is filled from the type's static MinValue or MaxValue
            // field. Example: int with MaxValue 100 and no MinValue gives a range from
            // int.MinValue up to 100.
            if (MinValue != null || MaxValue != null) {
                var rangeValidator = new RangeValidator();
                SetCommonAttributes(rangeValidator);

                if (MinValue != null) {
                    rangeValidator.MinimumValue = ConvertMetadataValue(MinValue);
                } else {
                    // GetField finds public static fields; decimal's const MinValue and DateTime's
                    // static readonly MinValue both count. The argument to GetValue is ignored for
                    // static fields.
                    var minValueField = Type.GetField("MinValue");
                    var minValue = minValueField.GetValue(Type);
                    rangeValidator.MinimumValue = ConvertMetadataValue(minValue);
                }
                if (MaxValue != null) {
                    rangeValidator.MaximumValue = ConvertMetadataValue(MaxValue);
                } else {
                    var maxValueField = Type.GetField("MaxValue");
                    var maxValue = maxValueField.GetValue(Type);
                    rangeValidator.MaximumValue = ConvertMetadataValue(maxValue);
                }

                // The messages use only the bounds that were supplied, not the type limits filled
                // in above, so a maximum of 100 alone gives the "Entity.Max" message with 100.
                rangeValidator.Text = GetRangeValidatorText();
                rangeValidator.ErrorMessage = GetRangeValidatorErrorMessage(entityToValidate);
                rangeValidator.Type = GetValidationType();
                rangeValidator.EnableClientScript = enableClientScript;
                validators.Add(rangeValidator);
            }
            return validators;
        }

        /// <summary>
        /// Null passes through as null. Dates become a short date string in the current culture,
        /// and any other value uses ToString. It throws when the control reports no Type.
        /// </summary>
        string ConvertMetadataValue(object value) {
            if (value == null) {
                return null;
            }
            if (Type == null) {
                throw new Exception("Could not create validator because Type not supplied");
            }
            if (Type == typeof (DateTime)) {
                return ((DateTime) value).ToShortDateString();
            }
            return value.ToString();
        }

        /// <summary>
        /// Picks the "Entity.MinMax", "Entity.Min" or "Entity.Max" message depending on which
        /// supplied bounds are present. The "Entity.Max" message is the fallback, even when max is
        /// null.
        /// </summary>
        string GetRangeValidatorErrorMessage(string entityToValidate) {
            var min = ConvertMetadataValue(MinValue);
            var max = ConvertMetadataValue(MaxValue);
            if (min != null && max != null) {
                return ApplicationContext.ResourceProvider.GetErrorMessage(ResourceType.ValidationMessage, "Entity.MinMax", entityToValidate, min, max);
            }
            if (min != null) {
                return ApplicationContext.ResourceProvider.GetErrorMessage(ResourceType.ValidationMessage, "Entity.Min", entityToValidate, min);
            }
            return ApplicationContext.ResourceProvider.GetErrorMessage(ResourceType.ValidationMessage, "Entity.Max", entityToValidate, max);
        }
        string GetRangeValidatorText() {
            var min = ConvertMetadataValue(MinValue);
            var max = ConvertMetadataValue(MaxValue);
            if (min != null && max != null) {
                return ApplicationContext.ResourceProvider.GetErrorMessage(ResourceType.ValidationMessage, "Entity.MinMax.Short", min, max);
            }
            if (min != null) {
                return ApplicationContext.ResourceProvider.GetErrorMessage(ResourceType.ValidationMessage, "Entity.Min.Short", min);
            }
            return ApplicationContext.ResourceProvider.GetErrorMessage(ResourceType.ValidationMessage, "Entity.Max.Short", max);
        }

        /// <summary>
        /// decimal is checked as Double, int and short as Integer, and every other non-null type as
        /// String. A null Type throws.
        /// </summary>
        ValidationDataType GetValidationType() {
            if (Type == null) {
                throw new Exception("Could not create validator because Type not supplied");
            }
            if (Type == typeof (DateTime)) {
                return ValidationDataType.Date;
            }
            if (Type == typeof (decimal)) {
                return ValidationDataType.Double;
            }
            if (Type == typeof (int)) {
                return ValidationDataType.Integer;
            }
            if (Type == typeof (short)) {
                return ValidationDataType.Integer;
            }
            return ValidationDataType.String;
        }

        void SetCommonAttributes(BaseValidator validator) {
            // Validators need a server control ID to point at, so a control that is not a Control
            // throws here.
            var control = _controlToValidateRequiredValidatable as Control;
            if (control == null) {
                throw new Exception("Control to Validate must inherit from System.Web.UI.Control");
            }
            validator.ControlToValidate = control.ID;
            validator.Display = ValidatorDisplay.Dynamic;
            // This default is set for every validator and then overwritten by CreateValidators
            // with the value worked out for that control.
            validator.EnableClientScript = true;
            validator.Enabled = true;
            validator.SetFocusOnError = true;
        }
    }
}
