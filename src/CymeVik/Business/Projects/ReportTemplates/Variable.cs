/*
 * Holds one report variable's id, name, type and its value as text, with typed readings parsed on
 * demand. Equality and hashing rest on the id alone. Ordering depends on the type: dates and
 * numeric types compare parsed values, and everything else compares text.
 */
using System;
using System.Globalization;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.Projects.ReportTemplates
{
	public sealed class Variable : IComparable
	{
		public Variable(int variableId, string variableName, string description, VariableType variableType, string value, string displayValue)
		{
			_description = description;
			_displayValue = displayValue;
			_value = value;
			_variableId = variableId;
			_variableName = variableName;
			_variableType = variableType;
		}

		public string Description
		{
			get { return _description; }
		}

		public string DisplayValue
		{
			get { return _displayValue; }
		}

		public DateTime DateValue
		{
			get { return DateTime.Parse(_value); }
		}

		public decimal NumericValue
		{
			get { return decimal.Parse(_value, NumberStyles.Float); }
		}

		public string Value
		{
			get { return _value; }
		}

		public string VariableName
		{
			get { return _variableName; }
		}

		public int VariableId
		{
			get { return _variableId; }
		}

		public VariableType VariableType
		{
			get { return _variableType; }
		}

		public override bool Equals(object obj)
		{
			// Only the ids are compared, matching GetHashCode, so instances with different values
			// are equal when their ids match.
			return ((Variable) obj)._variableId == _variableId;
		}

		public override int GetHashCode()
		{
			return _variableId;
		}

		public int CompareTo(object obj)
		{
			Variable comparisonVariable = (Variable) obj;
            // The type of this instance decides how both sides are parsed; a Date variable parses
            // both values with DateTime.Parse.
            if (this.VariableType == VariableType.Date)
            {
                return DateValue.CompareTo(comparisonVariable.DateValue);
            }
			if (VariableType.HasNumericValue())
			{
                return NumericValue.CompareTo(comparisonVariable.NumericValue);
            }
            // Plain text uses the culture-sensitive comparison of String.CompareTo.
            return Value.CompareTo(comparisonVariable.Value);
		}

		private readonly string _description;
		private readonly string _displayValue;
		private readonly string _value;
		private readonly int _variableId;
		private readonly string _variableName;
		private readonly VariableType _variableType;
	}
}
