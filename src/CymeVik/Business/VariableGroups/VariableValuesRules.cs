/*
 * Validates one entered value against limits built from a data-entry variable definition. The
 * public Create reads pick-list values or, only when there are none, missing-value ranges, then
 * passes them with min, max and field size to the internal Create. That overload returns null when
 * no rule of any kind is set, so callers must allow for a null rules object. Validate then checks
 * the value according to the variable type and returns the first error found, or null.
 */
using System.Collections.Generic;
using System.Linq;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;

namespace CymeVik.Business.VariableGroups
{
    public class VariableValuesRules
    {
        private readonly string _code;
        /// <summary>
        /// Chooses which branch of Validate runs and how error values are displayed.
        /// </summary>
        internal readonly VariableType VariableType;

        /// <summary>
        /// Dynamic so one property can hold either a numeric or a date bound and be compared with
        /// the value using ordinary operators.
        /// </summary>
        public dynamic MaxValue { get; set; }
        public dynamic MinValue { get; set; }
        public int? MaxLength { get; set; }
        public IList<double> PickListValues { get; set; }
        public IList<(double Start, double End)> MissingValues { get; set; }

        private VariableValuesRules(string code, VariableType variableType)
        {
            _code = code;
            VariableType = variableType;
        }

        public static VariableValuesRules Create(DataEntryVariableDefinition variable)
        {
            IList<double> pickListValues = null;
            IList<(double Start, double End)> missingValues = null;

            // either pick list values (for categorical) are defined or missing values (for non-categorical) are defined
            if (variable.PickLists?.Any() ?? false)
            {
                pickListValues = variable.PickLists.Select(pl => pl.VariablePickListElementValue).ToList();
            }
            else if (variable.MissingValues?.Any() ?? false)
            {
                // Missing ranges are read only when the variable has no pick list, so a variable
                // never carries both.
                missingValues = variable.MissingValues.Select(mv => (mv.MissingValueBegin, mv.MissingValueEnd)).ToList();
            }

            return Create(variable.Code, variable.VariableType, variable.MinValue, variable.MaxValue, variable.FieldSize, pickListValues, missingValues);
        }

        public CymeVikError Validate(dynamic value)
        {
            // A null value passes every check, so a required value is not enforced here.
            if (value == null)
            {
                return null;
            }

            if (VariableType.IsCategorical())
            {
                // A categorical variable with no pick list rejects every non-null value, because a
                // null PickListValues fails this test.
                if (PickListValues == null || !PickListValues.Any(v => VariableType.AreValuesEqual(v, value)))
                {
                    return ErrorDefinition.Entity.NoMatchingPicklistValue.ToError(_code, value.ToString());
                }
            }
            else if (VariableType == VariableType.Numeric || VariableType == VariableType.Date)
            {
                // Both bounds are inclusive. A value inside any missing-value range skips the min
                // and max checks; for example, the range (-99, -99) accepts -99 even when MinValue
                // is 0. The != true comparison treats a null list as no match.
                if (MissingValues?.Any(mv => value >= mv.Item1 && value <= mv.Item2) != true)
                {
                    if (MinValue != null && value < MinValue)
                    {
                        return ErrorDefinition.Entity.ValueLessThanMin.ToError(_code, ConvertToDisplayValue(value), ConvertToDisplayValue(MinValue));
                    }
                    if (MaxValue != null && value > MaxValue)
                    {
                        return ErrorDefinition.Entity.ValueGreaterThanMax.ToError(_code, ConvertToDisplayValue(value), ConvertToDisplayValue(MaxValue));
                    }
                }
            }
            else if (VariableType == VariableType.Text)
            {
                // Length is measured on the value's text form, so non-string values are counted by
                // their ToString output.
                if (MaxLength.HasValue && value.ToString().Length > MaxLength.Value)
                {
                    return ErrorDefinition.Entity.MaxLengthExceeded.ToError(new ErrorDetailEntity(EntityType.EncounterVariableValue, _code), _code, value.ToString(), MaxLength.Value, null, null);
                }
            }

            return null; // no failures
        }

        internal static VariableValuesRules Create(string code, VariableType variableType, string minValue, string maxValue, int? maxLength, IList<double> pickListValues, IList<(double Start, double End)> missingValues)
        {
            if (!maxLength.HasValue && string.IsNullOrEmpty(maxValue) && string.IsNullOrEmpty(minValue) &&
                (pickListValues == null || !pickListValues.Any()) &&
                (missingValues == null || !missingValues.Any()))
            {
                return null;
            }

            // The bounds are converted by the variable type so that Validate compares values of
            // the same data type.
            return new VariableValuesRules(code, variableType)
            {
                MaxValue = variableType.ConvertToDataType(maxValue),
                MinValue = variableType.ConvertToDataType(minValue),
                MaxLength = maxLength,
                MissingValues = missingValues,
                PickListValues = pickListValues
            };
        }

        private string ConvertToDisplayValue(dynamic value)
        {
            // In error messages, dates appear as short date strings and all other types use
            // ToString.
            return VariableType == VariableType.Date ? value.ToShortDateString() : value.ToString();
        }
    }
}
