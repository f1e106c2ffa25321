/*
 * Holds one named variable value as text and reads it as a date, a number or a string according to
 * its VariableType. The constructor converts date text from a neutral form to the current culture,
 * then HTML-encodes it. The typed getters parse that stored text on every call. A value flagged as
 * missing reads as empty through Value, so CompareTo and Equals treat it like an empty one.
 */
using System;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.Variables
{
    public sealed class VariableValue : IComparable, IEquatable<VariableValue>
    {
        private readonly bool _isMissingValue;
        private readonly string _name;
        private readonly VariableType _variableType;
        private string _value;

        public DateTime DateValue
        {
            get { return DateTime.Parse(_value); }
        }

        public bool IsMissingValue
        {
            get { return _isMissingValue; }
        }

        public bool IsNull
        {
            // Either empty text or the missing flag makes the value null, so NumericValue then
            // gives NaN instead of parsing.
            get { return StringUtils.IsEmpty(_value) || IsMissingValue; }
        }

        public double MissingNumericValue
        {
            get { return Double.Parse(_value, System.Globalization.NumberStyles.Float); }
        }

        public double MissingValue
        {
            get { return Double.Parse(_value, System.Globalization.NumberStyles.Float); }
        }

        public string Name
        {
            get { return _name; }
        }

        /// <summary>
        /// Returns the numeric value of this variable value.
        /// This method exists so that the name "NumericValue" is available for scripting
        /// inside of a formula when a universal "Num" identifier is use.
        /// </summary>
        public object Num
        {
            get { return NumericValue; }
        }

        public double NumericValue
        {
            // Float style accepts a sign, a decimal point and an exponent, so "1.5e3" gives 1500,
            // using the current culture's separators.
            get { return IsNull ? double.NaN : Double.Parse(_value, System.Globalization.NumberStyles.Float); }
        }

        public VariableType VariableType
        {
            get { return _variableType; }
        }

        public string Value
        {
            // The missing flag hides the stored text; the setter stores what it is given without
            // the date conversion or encoding the constructor applies.
            get { return IsMissingValue ? "" : _value; }
            set { _value = value; }
        }

        public static VariableValue CreateNullVariableValue(VariableType type)
        {
            // Empty name and value without the missing flag, so IsNull is true while
            // IsMissingValue stays false.
            return new VariableValue(type, "", "", false);
        }

        public VariableValue(VariableType variableType, string name, string value, bool isMissingValue)
        {
            _isMissingValue = isMissingValue;
            _name = name;
            _variableType = variableType;
            _value = variableType == VariableType.Date ? DateUtils.ConvertNeutralDateToCurrentCulture(value) : value;

            // Encoding runs after the date conversion, so DateValue later parses the encoded,
            // culture-formatted text.
            _value = System.Web.HttpUtility.HtmlEncode(_value);
        }

        /// <summary>
        /// Compares the value of the VariableValues in their datatype semantics. They are compared using NULL semantics if either value is empty.
        /// </summary>
        /// <param name="compareObject">The compare object.</param>
        /// <returns></returns>
        public int CompareTo(object compareObject)
        {
            if (compareObject == null)
                return 1;

            // An argument that is not a VariableValue makes this cast throw.
            var compareValue = (VariableValue)compareObject;

            bool emptyValue = StringUtils.IsEmpty(Value);
            bool otherEmptyValue = StringUtils.IsEmpty(compareValue.Value);

            // Empty values sort first: two empty values compare as 0, and an empty value against a
            // non-empty one gives -1.
            if (emptyValue)
            {
                if (otherEmptyValue)
                    return 0;

                return -1;
            }

            if (otherEmptyValue)
                return 1;

            // Only this instance's type picks the semantics; the other value is read the same way.
            if (VariableType == VariableType.Date)
                return DateValue.CompareTo(compareValue.DateValue);

            if (VariableType.HasNumericValue())
                return NumericValue.CompareTo(compareValue.NumericValue);

            return Value.CompareTo(compareValue.Value);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as VariableValue);
        }

        public bool Equals(VariableValue other)
        {
            if (ReferenceEquals(other, null))
                return false;

            var valueIsEmpty = StringUtils.IsEmpty(Value);
            var otherValueIsEmpty = StringUtils.IsEmpty(other.Value);

            // Empty values are settled before the numeric branch, so a NaN from NumericValue never
            // reaches the == comparison.
            if (valueIsEmpty)
                return otherValueIsEmpty;

            if (otherValueIsEmpty)
                return false;

            if (VariableType == VariableType.Date)
                return DateValue == other.DateValue;

            if (VariableType.HasNumericValue())
            {
                return NumericValue == other.NumericValue;
            }

            return Value.Equals(other.Value);
        }
    }
}
