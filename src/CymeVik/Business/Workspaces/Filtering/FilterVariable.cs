/*
 * Describes one column a subject filter can test. Each column has a variable name, an output
 * variable id, an interval id and the raw string values fetched for it. Subclasses turn each
 * string into a typed value. GetInstance picks the subclass from the variable type, and
 * TableColumnName produces the name a bracketed alias in a parsed filter refers to.
 */
using System;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.Workspaces.Filtering
{
    public abstract class FilterVariable
    {
        private readonly int _intervalId;
        private readonly int _outputVariableId;
        private readonly string _variableName;

        protected FilterVariable(int intervalId, int outputVariableId, string variableName)
        {
            _intervalId = intervalId;
            _outputVariableId = outputVariableId;
            _variableName = variableName;
        }

        public abstract Type Type { get; }

        public int IntervalId
        {
            get { return _intervalId; }
        }

        public int OutputVariableId
        {
            get { return _outputVariableId; }
        }

        public string TableColumnName
        {
            get
            {
                // IntervalId -1 marks a variable with no interval and gives the bare name.
                // Otherwise the interval is appended, e.g. name Weight and interval 3 give
                // Weight.3, matching a parsed alias such as [Weight.3].
                if (IntervalId == -1)
                {
                    return VariableName;
                }

                return VariableName + "." + IntervalId;
            }
        }

        /// <summary>
        /// Raw strings, one per subject, read by position in GetConvertedValue, so this must be set
        /// before any conversion.
        /// </summary>
        public System.Collections.Generic.IList<string> Values { get; set; }

        public string VariableName
        {
            get { return _variableName; }
        }

        public static FilterVariable GetInstance(int intervalId,
                                                 int outputVariableId,
                                                 string variableName,
                                                 VariableType variableType)
        {
            // Numeric types are tried first, then Text, then Date. Any other type throws, so an
            // unsupported variable fails as soon as the filter variables are built.
            if (variableType.HasNumericValue())
            {
                return new FilterVariableDecimal(intervalId, outputVariableId, variableName);
            }
            if (variableType == VariableType.Text)
            {
                return new FilterVariableText(intervalId, outputVariableId, variableName);
            }
            if (variableType == VariableType.Date)
            {
                return new FilterVariableDateTime(intervalId, outputVariableId, variableName);
            }

            throw new Exception("Cannot filter on variable type: " + variableType);
        }

        /// <summary>
        /// Returns the value at the subject's position in Values, converted to this column's Type.
        /// </summary>
        public abstract object GetConvertedValue(int index);
    }
}
