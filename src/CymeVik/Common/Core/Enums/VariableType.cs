/*
 * Defines a closed set of variable types as a type-safe enum: eleven shared instances, each
 * pairing an integer id with a display description. Because the constructor is private and no
 * equality operator is overloaded, `==` compares instance identity. The capability predicates
 * compare against the fixed instances. The conversion and comparison methods route each value
 * through those predicates in a fixed order. GetByInt and GetByDescription map stored ids or
 * descriptions back to the shared instances, so each new instance must also be added to both
 * lookups and to the relevant predicates.
 */
using System;
using System.Globalization;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Common.Core.Enums
{
    [Serializable]
    public sealed class VariableType : IComparable, ITypeSafeEnum
    {
        /// <summary>
        /// Ids are not contiguous: 8 has no instance, and GetByInt mirrors exactly these ids, so an
        /// id added here must also be added there.
        /// </summary>
        public static readonly VariableType RadioButtonHorizontal = new VariableType(1, "Radio Button (Horizontal)");
        public static readonly VariableType RadioButtonVertical = new VariableType(2, "Radio Button (Vertical)");
        public static readonly VariableType DropDownList = new VariableType(3, "Pick List");
        public static readonly VariableType Numeric = new VariableType(4, "Numeric");
        public static readonly VariableType Date = new VariableType(5, "Date");
        public static readonly VariableType Text = new VariableType(6, "Text");
        public static readonly VariableType Document = new VariableType(7, "Document");
        public static readonly VariableType NumericCalculation = new VariableType(9, "Numeric Calculation");
        public static readonly VariableType Memo = new VariableType(10, "Memo");
        public static readonly VariableType Checkbox = new VariableType(11, "Checkbox");
        public static readonly VariableType Signature = new VariableType(12, "Signature");


        /// <summary>
        /// Only these static fields are ever constructed, which is what lets every predicate below
        /// test membership with reference comparisons.
        /// </summary>
        private VariableType(int id, string description)
        {
            Id = id;
            Description = description;
        }


        public string Description { get; private set; }

        public int Id { get; private set; }

        /// <summary>
        /// Derived by stripping spaces and parentheses from Description, e.g. "Radio Button
        /// (Horizontal)" becomes "RadioButtonHorizontal" and "Pick List" becomes "PickList", which
        /// is not the field name DropDownList.
        /// </summary>
        public string Name
        {
            get
            {
                return Description.Replace(" ", "").Replace("(", "").Replace(")", "");
            }
        }

        /// <summary>
        /// Of the six numeric types, this leaves Numeric, both radio buttons and DropDownList.
        /// </summary>
        public bool IsRecodeable
        {
            get
            {
                return HasNumericValue() && this != Checkbox && this != NumericCalculation;
            }
        }


        /// <summary>
        /// Any id not listed, such as 0 or 8, falls through to the exception instead of returning
        /// null.
        /// </summary>
        public static VariableType GetByInt(int variableTypeId)
        {
            switch (variableTypeId)
            {
                case 1:
                    return RadioButtonHorizontal;
                case 2:
                    return RadioButtonVertical;
                case 3:
                    return DropDownList;
                case 4:
                    return Numeric;
                case 5:
                    return Date;
                case 6:
                    return Text;
                case 7:
                    return Document;
                case 9:
                    return NumericCalculation;
                case 10:
                    return Memo;
                case 11:
                    return Checkbox;
                case 12:
                    return Signature;
            }
            throw new InvalidVariableTypeException("Unexpected Variable Type Id: " + variableTypeId);
        }


        /// <summary>
        /// Unlike CanHaveDoubleDataEntry below, this allows Memo and excludes NumericCalculation;
        /// the two sets are not the same.
        /// </summary>
        public bool CanBeDoubleDataEntered()
        {
            return this != Document && this != NumericCalculation && this != Signature;
        }

        /// <summary>
        /// Excludes the free-form and computed types, leaving Numeric, Date, Text, Checkbox,
        /// DropDownList and both radio buttons.
        /// </summary>
        public bool CanBePrimaryKey()
        {
            return this != Document && this != Memo && this != NumericCalculation && this != Signature;
        }

        /// <summary>
        /// Every type except Memo and NumericCalculation.
        /// </summary>
        public bool CanHaveChangeReason()
        {
            return this == Checkbox || this == Date || this == Document || this == DropDownList || this == Numeric || this == RadioButtonHorizontal || this == RadioButtonVertical || this == Signature || this == Text;
        }
        
        public bool CanHaveDefaultValue()
        {
            return this == Numeric || this == RadioButtonHorizontal || this == RadioButtonVertical || this == DropDownList || this == Text || this == Date || this == Checkbox;
        }
        
        /// <summary>
        /// Allows NumericCalculation but excludes Memo, the reverse of CanBeDoubleDataEntered on
        /// those two types.
        /// </summary>
        public bool CanHaveDoubleDataEntry()
        {
            return this != Document && this != Memo && this != Signature;
        }

        public bool CanHaveFieldSizeValue()
        {
            return this == Text;
        }

        public bool CanHaveMinAndMaxValue()
        {
            return this == Numeric || this == Date;
        }

        public bool CanHaveNumberOfTextLines()
        {
            return this == Text || this == Memo;
        }

        /// <summary>
        /// True for the three categorical types plus Numeric; Checkbox and NumericCalculation are
        /// numeric but return false.
        /// </summary>
        public bool CanHaveMissingValues()
        {
            if (this == Numeric || this == RadioButtonHorizontal || this == RadioButtonVertical || this == DropDownList)
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// Similar to the FormatValue function, the function is used just for purposes of reading and sending the data. 
        /// The difference is this function assumes you are working with a variable from a database so it has some more intelligence
        /// to the formatting than the generic functions.
        /// </summary>
        public string ToStringValue(dynamic value)
        {
            if (value == null)
            {
                return null;
            }

            // Checked before HasNumericValue; the two sets do not overlap, so the order only
            // affects readability. Whitespace-only text becomes null rather than an empty string.
            if (IsTextDocumentOrMemo())
            {
                return !string.IsNullOrWhiteSpace(value) ? value.Trim() : null;
            }

            if (HasNumericValue())
            {
                // Rounds to at most three decimals and drops trailing zeros, e.g. 3.14159 gives
                // "3.142", 2.50 gives "2.5" and 4.0 gives "4"; no format provider is passed, so
                // the current culture's decimal separator is used.
                return string.Format("{0:0.###}", value);
            }

            if (this == Date)
            {
                // The value must be a boxed DateTime here; any other runtime type makes the cast
                // throw.
                return DateUtils.GetNeutralDate((DateTime) value);
            }

            // Every current instance is handled by one of the three branches above, so this is
            // reached only if a type is added without extending them.
            throw new Exception("Did not account for this Variable Type " + Description);
        }

        /// <summary>
        /// Determines if the value is valid for the variable type. For example, most variable types could be null, 
        /// but a radio button could not take the text "supercalifragilisticexpialidocious" as a value.
        /// </summary>
        public bool IsValidType(dynamic value)
        {
            // Null counts as valid for every type, so required-value checks must happen elsewhere.
            if (value == null)
            {
                return true;
            }

            var valueType = value.GetType();
            if (HasNumericValue())
            {
                // Exact runtime type match: a float, decimal or short returns false even though it
                // holds a number.
                return valueType == typeof (int) || valueType == typeof(double) || valueType == typeof(long); 
            }

            if (this == Date)
            {
                return valueType == typeof (DateTime);
            }

            if (IsTextDocumentOrMemo())
            {
                return valueType == typeof (string);
            }

            // As in ToStringValue, all eleven instances fall into one of the three branches above.
            throw new Exception("This variable type (" + Description + ") was not expected");
        }

        public bool AreValuesEqual(dynamic value1, dynamic value2)
        {
            if (value1 == null && value2 == null)
            {
                return true;
            }

            // Runs before the null check, so null, "" and "   " all normalise to null and compare
            // equal, while "a " equals " a".
            if (IsTextDocumentOrMemo())
            {
                var trimmedValue1 = !string.IsNullOrWhiteSpace(value1) ? value1.Trim() : null;
                var trimmedValue2 = !string.IsNullOrWhiteSpace(value2) ? value2.Trim() : null;
                return trimmedValue1 == trimmedValue2;
            }

            // Past this point exactly one null makes the values unequal, and the branches below
            // can assume both are present.
            if (value1 == null || value2 == null)
            {
                return false;
            }

            if (this == Checkbox)
            {
                // Either operand outside {0, 1} throws rather than returning false, e.g. comparing
                // 1 with 2.
                if ((value1 != 0 && value1 != 1) || (value2 != 0 && value2 != 1))
                {
                    throw new Exception($"The value for a checkbox must be either 0 or 1, but was {value1} and {value2}");
                }
                return value1 == value2;
            }

            if (HasNumericValue())
            {
                // Tolerance comparison, so 1.00005 and 1.0 are equal but 1.0002 and 1.0 are not.
                return Math.Abs(value1 - value2) <= 0.0001; 
            }

            if (this == Date)
            {
                // Only the calendar day is compared; two DateTimes on the same day with different
                // times are equal.
                return ((DateTime)value1).Date == ((DateTime)value2).Date;
            }

            throw new Exception("Did not account for this Variable Type " + Description);
        }

        /// <summary>
        /// This function converts a string into a format that is consistent with the rest of the system.
        /// For example, a number is converted to a double truncated to 3 decimals
        /// (regardless of how many leading zeros were included). A date is converted into a DateTime uisng the 
        /// expected neutral format. 
        /// </summary>
        public Object ConvertToDataType(String value)
        {
            // Blank or whitespace-only input yields null for every type, including text.
            if (string.IsNullOrWhiteSpace(value))
            {
                return null;
            }

            value = value.Trim();

            if (HasNumericValue())
            {
                double result;
                // NumberStyles.Float with a null provider parses with the current culture, so
                // "1,5" and "1.5" can be read differently on different machines.
                if (!double.TryParse(value, NumberStyles.Float, null, out result))
                {
                    throw new Exception("Could not convert " + value + " to a number");
                }

                if (this == Checkbox)
                {
                    // Only exactly 0 or 1 is accepted; fractional inputs such as 0.7 or 1.9 are
                    // rejected here.
                    if (!(result == 0 || result == 1))
                    {
                        throw new Exception("Could not convert " + value + " to a valid checkbox value (0, 1)");
                    }
                }

                // The parsed value is passed to MathUtils.Truncate with 3 digits, so the returned
                // object is a double for every numeric type, including Checkbox.
                return MathUtils.Truncate(result, 3);
            }

            if (this == Date)
            {
                try
                {
                    return DateUtils.ParseNeutralDate(value);
                }
                catch (Exception e)
                {
                    // The parse failure is kept as the inner exception so the original cause is
                    // not lost.
                    throw new Exception("Could not convert " + value + " to a date", e);
                }
            }

            if (IsTextDocumentOrMemo())
            {
                // Returned already trimmed by the earlier step.
                return value;
            }

            throw new Exception("This variable type (" + Description + ") was not expected");
        }

        public object Convert(string value)
        {
            // Uses IsNullOrEmpty, not IsNullOrWhiteSpace, and does not trim, so "  " is returned
            // unchanged for text types; unlike ConvertToDataType, it applies no checkbox or
            // truncation rule.
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }
            return (this.HasNumericValue() ? (object) TypeConvert.ChangeType<double>(value) : ((this == Date) ? (object) DateUtils.ParseNeutralDate(value) : value));
        }

        public IComparable CreateTypedValue(string value)
        {
            // Input is trimmed before parsing; numbers parse with the current culture and throw on
            // bad input rather than returning null.
            if (StringUtils.IsEmpty(value))
            {
                return null;
            }
            value = value.Trim();
            // Dates are rewritten from the neutral format into the current culture's format before
            // DateTime.Parse. The result is a double, DateTime or string, each of which implements
            // IComparable, so callers can order values of one type.
            return (this.HasNumericValue() ? (IComparable) double.Parse(value, NumberStyles.Float) : ((this == Date) ? (IComparable) DateTime.Parse(DateUtils.ConvertNeutralDateToCurrentCulture(value)) : value));
        }

        /// <summary>
        /// This function returns if the variable type is categorical (meaning has a numeric value and has an accompanying text value)
        /// </summary>
        public Boolean IsCategorical()
        {
            // Only these three types pair a stored number with a text label.
            return this == RadioButtonHorizontal || this == RadioButtonVertical || this == DropDownList;
        }

        /// <summary>
        /// This function returns if the variable type is a document or signature
        /// </summary>
        public Boolean IsDocumentOrSignature()
        {
            // Both hold content that the type treats as text, as IsTextDocumentOrMemo shows.
            return this == Document || this == Signature;
        }

        /// <summary>
        /// This function returns if the variable type has numeric value
        /// </summary>
        public Boolean HasNumericValue()
        {
            // The six types whose values are stored as numbers; most conversion and comparison
            // branches above key off this set.
            return this == Numeric || this == RadioButtonHorizontal || this == RadioButtonVertical || this == DropDownList || this == NumericCalculation || this == Checkbox;
        }
        
        /// <summary>
        /// This function returns if the variable type is a text or memo
        /// </summary>
        public Boolean IsTextOrMemo()
        {
            return this == Text || this == Memo;
        }

        /// <summary>
        /// This function returns if the variable type is a document, signature, text or memo
        /// </summary>
        public Boolean IsTextDocumentOrMemo()
        {
            // The four types handled as strings by ToStringValue, IsValidType, AreValuesEqual and
            // ConvertToDataType.
            return this == Document || this == Memo || this == Signature || this == Text;
        }

        public override string ToString()
        {
            return Description;
        }

        /// <summary>
        /// This function returns the comparison of the string value of the current type object and another type object
        /// </summary>
        public int CompareTo(object obj)
        {
            // Ordering is by Description rather than by Id. A non-VariableType argument throws
            // InvalidCastException, and null passes the cast but throws when Description is read.
            var variableType = (VariableType) obj;
            return String.Compare(Description, variableType.Description, StringComparison.InvariantCulture);
        }


        public static VariableType GetByDescription(string description)
        {
            // Matches Description case-insensitively, not Name, so "pick list" returns
            // DropDownList while "DropDownList" or "PickList" falls through to the exception.
            if (string.Equals(description, RadioButtonHorizontal.Description, StringComparison.OrdinalIgnoreCase))
            {
                return RadioButtonHorizontal;
            }
            if (string.Equals(description, RadioButtonVertical.Description, StringComparison.OrdinalIgnoreCase))
            {
                return RadioButtonVertical;
            }
            if (string.Equals(description, DropDownList.Description, StringComparison.OrdinalIgnoreCase))
            {
                return DropDownList;
            }
            if (string.Equals(description, Numeric.Description, StringComparison.OrdinalIgnoreCase))
            {
                return Numeric;
            }
            if (string.Equals(description, Date.Description, StringComparison.OrdinalIgnoreCase))
            {
                return Date;
            }
            if (string.Equals(description, Text.Description, StringComparison.OrdinalIgnoreCase))
            {
                return Text;
            }
            if (string.Equals(description, Document.Description, StringComparison.OrdinalIgnoreCase))
            {
                return Document;
            }
            if (string.Equals(description, NumericCalculation.Description, StringComparison.OrdinalIgnoreCase))
            {
                return NumericCalculation;
            }
            if (string.Equals(description, Memo.Description, StringComparison.OrdinalIgnoreCase))
            {
                return Memo;
            }
            if (string.Equals(description, Checkbox.Description, StringComparison.OrdinalIgnoreCase))
            {
                return Checkbox;
            }
            if (string.Equals(description, Signature.Description, StringComparison.OrdinalIgnoreCase))
            {
                return Signature;
            }
            // A null description matches none of the instances and ends here.
            throw new Exception("Unknown value for Variable Type: " + description);
        }
    }
}
