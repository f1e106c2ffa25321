/*
 * Holds one variable value as text, with its type, its name and flags for a missing value and for
 * belonging to an encounter. A value counts as null when its text is empty or it is flagged
 * missing. In that case NumericValue gives NaN instead of parsing, and CompareTo sorts it first.
 * Value is the only settable member and is used to write calculation results back.
 */
using System;
using System.Globalization;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.Projects.ReportTemplates
{
	public sealed class VariableValue : IComparable
	{
		public static VariableValue CreateNullVariableValue(VariableType type)
		{
			// Empty text with no missing flag still makes IsNull true, so the value reads as NaN
			// numerically.
			return new VariableValue(type, "", "", false, false);
		}

		public VariableValue(VariableType variableType, string name, string value, bool isMissingValue, bool isPartOfEncounter)
		{
			_isMissingValue = isMissingValue;
			_isPartOfEncounter = isPartOfEncounter;
			_name = name;
			_variableType = variableType;
			_value = value;
		}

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
			get { return StringUtils.IsEmpty(_value) || this.IsMissingValue; }
		}

		public bool IsPartOfEncounter
		{
			get { return _isPartOfEncounter; }
		}

		public decimal MissingNumericValue
		{
			get { return decimal.Parse(_value, NumberStyles.Float); }
		}

		public decimal MissingValue
		{
			get { return decimal.Parse(_value, NumberStyles.Float); }
		}

		public string Name
		{
			get { return _name; }
		}

		public object Num
		{
			get { return NumericValue; }
		}

		public object NumericValue
		{
			// Returned as object so that the null case can give a double NaN while other values
			// give a parsed decimal; with NumberStyles.Float, "1e2" gives 100.
			get { return this.IsNull ? (object)Double.NaN : decimal.Parse(_value, NumberStyles.Float); }
		}

		public VariableType VariableType
		{
			get { return _variableType; }
		}

		public string Value
		{
			// A missing value reads as empty, while the parsing properties still see the stored
			// text.
			get { return IsMissingValue ? "" : _value; }
			set { _value = value; }
		}

		public int CompareTo(object compareObject)
		{
			if (compareObject == null)
			{
				return 1;
			}
			VariableValue comparisonVariableValue = (VariableValue) compareObject;
			// Emptiness is checked the same way on both sides, so a value flagged as missing
			// counts as empty on either side.
			bool currentVariableValueIsNull = this.IsNull;
			bool comparisonVariableValueIsNull = comparisonVariableValue.IsNull;
			// Null values sort before any non-null value: comparing an empty value with "3" gives
			// -1, and two null values compare as equal.
			if (currentVariableValueIsNull)
			{
				if (comparisonVariableValueIsNull)
				{
					return 0;
				}
				return -1;
			}
			if (comparisonVariableValueIsNull)
			{
				return 1;
			}
			if (this.VariableType == VariableType.Date)
			{
                return DateValue.CompareTo(comparisonVariableValue.DateValue);
            }
			if (this.VariableType.HasNumericValue())
			{
                // After the null checks, NumericValue holds a decimal, so the cast applies; the
                // other side is passed boxed.
                return ((decimal)NumericValue).CompareTo(comparisonVariableValue.NumericValue);
			}
            return Value.CompareTo(comparisonVariableValue.Value);
		}

		private readonly bool _isMissingValue;
		private readonly bool _isPartOfEncounter;
		private readonly string _name;
		private readonly VariableType _variableType;
		private string _value;
	}
}
