/*
 * Defines the fixed set of variable value types as shared instances with an id and display text,
 * and answers what each type supports and how its values move between strings and typed values.
 * The class defines no equality operators or Equals override, so every check below compares
 * instances by reference. Types are found by id through GetByInt or by description through
 * GetByDescription. Convert, CreateTypedValue and ToStringValue branch the same way: types with
 * HasNumericValue as double, Date as DateTime, and everything else as the string itself.
 */
namespace CymeVik.Common.Core.Enums
{
    using CymeVik.Common.Core;
    using CymeVik.Common.Core.Utils;
    using System;
    using System.Globalization;
    using System.Runtime.CompilerServices;

    [Serializable]
    public sealed class VariableType : IComparable, ITypeSafeEnum
    {
        /// <summary>
        /// Ids run from 1 to 11 with 8 unused; GetByInt throws for 8 as for any other id without a
        /// case.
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

        private VariableType(int id, string description)
        {
            this.Id = id;
            this.Description = description;
        }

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
            }
            throw new InvalidVariableTypeException("Unexpected Variable Type Id: " + variableTypeId);
        }

        /// <summary>
        /// Excludes Document and NumericCalculation, while CanHaveDoubleDataEntry excludes Document
        /// and Memo; the two answer differently for Memo and NumericCalculation.
        /// </summary>
        public bool CanBeDoubleDataEntered() => 
            this != Document && (this != NumericCalculation);

        /// <summary>
        /// True for every type except NumericCalculation and Memo.
        /// </summary>
        public bool CanHaveChangeReason()
        {
            if (((this != Numeric) && (this != RadioButtonHorizontal)) && ((this != RadioButtonVertical) && (this != DropDownList)))
            {
                if ((this != Text) && ((this != Date) && (this != Document)))
                {
                    return (this == Checkbox);
                }
                return true;
            }
            return true;
        }

        /// <summary>
        /// True for Numeric, both radio types, DropDownList, Text, Date and Checkbox; false for
        /// Document, NumericCalculation and Memo.
        /// </summary>
        public bool CanHaveDefaultValue()
        {
            if (((this != Numeric) && (this != RadioButtonHorizontal)) && ((this != RadioButtonVertical) && (this != DropDownList)))
            {
                return ((((this == Text) || (this == Date)) || (this == Checkbox)) ? true : false);
            }
            return true;
        }

        public bool CanHaveDoubleDataEntry() => 
            this != Document && (this != Memo);

        public bool CanHaveFieldSizeValue() => 
            this == Text;

        public bool CanHaveMinAndMaxValue() => 
            (this == Numeric) || (this == Date);

        public bool CanHaveMissingValues()
        {
            return ((((this == Numeric) || (this == RadioButtonHorizontal)) || (this == RadioButtonVertical)) || (this == DropDownList));
        }

        public bool CanHaveNumberOfTextLines() => 
            (this == Text) || (this == Memo);

        /// <summary>
        /// Null or empty gives null. Other strings go untrimmed to the numeric or neutral-date
        /// parser, and Text, Memo and Document values come back as the same string.
        /// </summary>
        public object Convert(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }
            return (this.HasNumericValue() ? (object) TypeConvert.ChangeType<double>(value) : ((this == Date) ? (object) DateUtils.ParseNeutralDate(value) : value));
        }

        /// <summary>
        /// Unlike Convert, this trims first and parses numbers with double.Parse in the current
        /// culture, so " 3.5 " gives 3.5 where the decimal separator is a dot, and a non-number
        /// throws FormatException. Dates are first rewritten from the neutral form into the current
        /// culture, then parsed with DateTime.Parse.
        /// </summary>
        public IComparable CreateTypedValue(string value)
        {
            if (StringUtils.IsEmpty(value))
            {
                return null;
            }
            value = value.Trim();
            return (this.HasNumericValue() ? (IComparable) double.Parse(value, NumberStyles.Float) : ((this == Date) ? (IComparable) DateTime.Parse(DateUtils.ConvertNeutralDateToCurrentCulture(value)) : value));
        }

        /// <summary>
        /// Case-insensitive match on the display text, so "pick list" returns DropDownList while
        /// "DropDownList" throws; any unknown text raises a plain Exception.
        /// </summary>
        public static VariableType GetByDescription(string description)
        {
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
            throw new Exception("Unknown value for Variable Type: " + description);
        }

        /// <summary>
        /// True for Numeric, both radio types, DropDownList, NumericCalculation and Checkbox, so
        /// their values take the double branches of Convert, CreateTypedValue and ToStringValue.
        /// </summary>
        public bool HasNumericValue()
        {
            if (((this != Numeric) && (this != RadioButtonHorizontal)) && ((this != RadioButtonVertical) && (this != DropDownList)))
            {
                return ((((this == NumericCalculation) || (this == Checkbox)) ? true : false) ? true : false);
            }
            return true;
        }

        public bool IsCategorical()
        {
            return ((this == RadioButtonHorizontal) || (this == RadioButtonVertical) || (this == DropDownList));
        }

        /// <summary>
        /// Leaves exactly Numeric, both radio types and DropDownList.
        /// </summary>
        public bool IsRecodeable =>
            (this.HasNumericValue() && ((this != Checkbox) && (this != NumericCalculation)));

        public bool IsTextDocumentOrMemo() => 
            (this == Text) || (this == Document) || (this == Memo);

        public bool IsTextOrMemo() => 
            (this == Text) || (this == Memo);

        /// <summary>
        /// Numbers are written in the current culture with at most three decimals and no trailing
        /// zeros: 3.0 gives "3", 2.50 gives "2.5", 1.23456 gives "1.235". A Date value must be a
        /// DateTime and any other non-numeric value a string, or the cast throws
        /// InvalidCastException.
        /// </summary>
        public string ToStringValue(object value)
        {
            if (value == null)
            {
                return "";
            }
            return (this.HasNumericValue() ? string.Format("{0:0.###}", System.Convert.ToDouble(value)) : ((this == Date) ? DateUtils.GetNeutralDate((DateTime) value) : ((string) value)));
        }

        public override string ToString() => 
            this.Description;

        /// <summary>
        /// Orders by description text, not by Id, so Checkbox sorts before Date; obj must be a
        /// VariableType or the cast throws.
        /// </summary>
        public int CompareTo(object obj)
        {
            VariableType type = (VariableType) obj;
            return string.Compare(this.Description, type.Description, StringComparison.InvariantCulture);
        }

        public string Description { get; private set; }

        public int Id { get; private set; }

        /// <summary>
        /// Removes spaces and parentheses from the description: "Radio Button (Horizontal)" gives
        /// "RadioButtonHorizontal", but "Pick List" gives "PickList", not the field name
        /// DropDownList.
        /// </summary>
        public string Name =>
            this.Description.Replace(" ", "").Replace("(", "").Replace(")", "");
    }
}
