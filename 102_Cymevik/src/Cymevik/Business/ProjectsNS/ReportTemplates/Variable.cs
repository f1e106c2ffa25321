/*
 * Holds one immutable report-template variable whose value is kept as a string and parsed on
 * demand into a date or number. Equality and hashing use only the id, while ordering compares by
 * the parsed value, so two variables can sort apart yet still be equal.
 */
namespace CymeVik.Business.ProjectsNS.ReportTemplates
{
    using System;
    using System.Globalization;
    using CymeVik.Common.Core.Enums;

    public sealed class Variable : IComparable
    {
        private readonly string _description;
        private readonly string _displayValue;
        private readonly string _value;
        private readonly int _variableId;
        private readonly string _variableName;
        private readonly VariableType _variableType;

        public string Description
        {
            get { return _description; }
        }

        public string DisplayValue
        {
            get { return _displayValue; }
        }

        /// <summary>
        /// Parsed again on every read, using the current culture's date rules.
        /// </summary>
        public DateTime DateValue
        {
            get { return DateTime.Parse(_value); }
        }

        /// <summary>
        /// Float style accepts a sign, decimal point and exponent but not thousands separators, and
        /// parsing uses the current culture.
        /// </summary>
        public double NumericValue
        {
            get { return double.Parse(_value, NumberStyles.Float); }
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

        public Variable(int variableId, string variableName, string description, VariableType variableType, string value, string displayValue)
        {
            _description = description;
            _displayValue = displayValue;
            _value = value;
            _variableId = variableId;
            _variableName = variableName;
            _variableType = variableType;
        }

        public override bool Equals(object obj)
        {
            return ((Variable) obj)._variableId == _variableId;
        }

        public override int GetHashCode()
        {
            return _variableId;
        }

        /// <summary>
        /// The comparison kind follows this instance's type, so with numeric values "9" sorts
        /// before "10", but compared as strings "10" sorts before "9".
        /// </summary>
        public int CompareTo(object obj)
        {
            var variable = (Variable) obj;

            if (VariableType == VariableType.Date) return DateValue.CompareTo(variable.DateValue);
            if (VariableType.HasNumericValue()) return NumericValue.CompareTo(variable.NumericValue);
            return Value.CompareTo(variable.Value);
        }
    }
}
