using System;
using System.Collections;
using CymeVik.Common.Core.Enums;
using CymeVik.Business.Projects.ReportTemplates;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.Projects.ReportTemplates
{
    /// <summary>
    /// Provides variable values.
    /// </summary>
    public sealed class VariableValueProvider
    {
        private readonly IDictionary _variableValues;

        public IDictionary VariableValues
        {
            get { return _variableValues; }
        }

        public VariableValueProvider(IDictionary variableValues)
        {
            _variableValues = variableValues;
        }

        /// <summary>
        /// An absent id gives a null variable value of type Text instead of null.
        /// </summary>
        public VariableValue GetVariableLabelForEncounter(int variableId)
        {
            VariableValue vv = (VariableValue)_variableValues[variableId];
            if (vv == null)
            {
                return VariableValue.CreateNullVariableValue(VariableType.Text);
            }
            return vv;
        }

        /// <summary>
        /// An absent id gives an empty string.
        /// </summary>
        public string GetVariableValueForEncounter(int variableId)
        {
            VariableValue vv = (VariableValue)_variableValues[variableId];
            if (vv == null)
            {
                return "";
            }
            return vv.Value;
        }

        /// <summary>
        /// The string must parse as an integer, and the id must be in the dictionary, because the
        /// entry is used without a null check.
        /// </summary>
        public object GetVariableValue(string variableIdString)
        {
            int variableId = int.Parse(variableIdString);
            VariableValue vv = (VariableValue)VariableValues[variableId];
            // The numeric value is returned only for numeric types with a non-empty value.
            // Otherwise the raw string is returned.
            if (vv.VariableType.HasNumericValue() && !StringUtils.IsEmpty(vv.Value))
            {
                return vv.NumericValue;
            }
            return vv.Value;
        }

        /// <summary>
        /// Any failure, including a parse error, gives an empty string. An id that parses returns
        /// the raw dictionary entry, which may be null.
        /// </summary>
        public object GetVariableLabel(string variableIdString)
        {
            try
            {
                int variableId = int.Parse(variableIdString);
                return VariableValues[variableId];
            }
            catch (Exception)
            {
                return "";
            }
        }

        public object GetVariableLabelForValidation(string variableIdString)
        {
            return VariableValue.CreateNullVariableValue(VariableType.Text);
        }

        public object GetVariableValueForValidation(string variableIdString)
        {
            // For the encounter-date system variable, returns today's date in the current
            // culture's short format. Any other id gives an empty string.
            if (variableIdString == SystemVariableEnum.EncounterDate.IntValue.ToString())
            {
                return DateTime.Now.ToShortDateString();
            }
            return "";
        }

        /// <summary>
        /// The id must be present. A numeric type with an empty value gives double.NaN, and any
        /// other type with an empty value gives string.Empty.
        /// </summary>
        public object gvv(int variableId)
        {
            VariableValue vv = (VariableValue)_variableValues[variableId];
            if (vv.VariableType.HasNumericValue())
            {
                if (StringUtils.IsEmpty(vv.Value))
                    return double.NaN;
                return vv.NumericValue;
            }
            if (StringUtils.IsEmpty(vv.Value))
                return string.Empty;
            return vv.Value;
        }
    }
}
