/*
 * Looks up variable values for report templates in an id-keyed dictionary given at construction.
 * It also defines an Encounter subclass that reports itself as null, with empty date text. The
 * lookups differ on a missing id: the typed lookups and gvv return a null Text value, an empty
 * string or NaN, while GetVariableValue throws. The validation methods ignore the dictionary and
 * return fixed sample output.
 */
using System;
using System.Collections.Generic;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.ProjectsNS.ReportTemplates
{
    public class NullEncounter : Encounter
    {
        public NullEncounter()
            : base(DateTime.MinValue, false, false, new Dictionary<int, VariableValue>())
        {
        }

        public override string EncounterDate
        {
            get { return ""; }
        }

        public override bool IsNull
        {
            get { return true; }
        }
    }

    /// <summary>
    /// Provides information for values of variables.
    /// </summary>
    public sealed class VariableValueProvider
    {
        private readonly IDictionary<int, VariableValue> _variableValues;

        /// <summary>
        /// The dictionary is kept by reference, so later changes the caller makes to it show up in
        /// every lookup.
        /// </summary>
        public VariableValueProvider(IDictionary<int, VariableValue> variableValues, bool returnDatesAsString = true)
        {
            _variableValues = variableValues;
            ReturnDatesAsString = returnDatesAsString;
        }

        public IDictionary<int, VariableValue> VariableValues
        {
            get { return _variableValues; }
        }

        public VariableValue GetVariableLabelForEncounter(int variableId)
        {
            VariableValue value;
            if (_variableValues.TryGetValue(variableId, out value))
            {
                return value;
            }
            // A missing id yields a null Text value rather than null.
            return VariableValue.CreateNullVariableValue(VariableType.Text);
        }

        public string GetVariableValueForEncounter(int variableId)
        {
            VariableValue value;
            if (_variableValues.TryGetValue(variableId, out value))
            {
                return value.Value;
            }
            return "";
        }

        public bool ReturnDatesAsString { get; set; }

        #region For Reporting

        public object GetVariableValue(string variableIdString)
        {
            // Both steps throw on bad input: int.Parse on a non-numeric string, and the indexer on
            // an unknown id.
            var variableId = int.Parse(variableIdString);
            var value = VariableValues[variableId];
            // An empty numeric value falls through and comes back as its raw string.
            if (value.VariableType.HasNumericValue() && !StringUtils.IsEmpty(value.Value))
            {
                return value.NumericValue;
            }
            return value.Value;
        }

        public object GetVariableLabel(string variableIdString)
        {
            // Any failure, such as a bad id string or an unknown id, yields an empty string, so
            // the result is either a VariableValue or a string.
            try
            {
                var variableId = int.Parse(variableIdString);
                VariableValue value = VariableValues[variableId];
                return value;
            }
            catch
            {
                return "";
            }
        }

        public object GetVariableLabelForValidation(string variableIdString)
        {
            VariableValue value = VariableValue.CreateNullVariableValue(VariableType.Text);
            return value;
        }

        public object GetVariableValueForValidation(string variableIdString)
        {
            // Only the encounter-date id gets a value, today's short date in the current culture.
            if (variableIdString == SystemVariableEnum.EncounterDate.IntValue.ToString())
            {
                return DateTime.Now.ToShortDateString();
            }
            return "";
        }

        public object gvv(int variableId)
        {
            VariableValue value;
            if (!_variableValues.TryGetValue(variableId, out value))
            {
                return "";
            }
            if (value.VariableType.HasNumericValue())
            {
                // An empty numeric value maps to Double.NaN, so the result is still a number.
                return StringUtils.IsEmpty(value.Value) ? Double.NaN : value.NumericValue;
            }
            if (value.VariableType == VariableType.Date && !ReturnDatesAsString)
            {
                // DateTime.Parse uses the current culture and throws on text it cannot read.
                return StringUtils.IsEmpty(value.Value) ? String.Empty : (object)DateTime.Parse(value.Value);
            }
            return StringUtils.IsEmpty(value.Value) ? String.Empty : value.Value;
        }

        #endregion
    }
}
