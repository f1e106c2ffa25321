/*
 * Checks a variable's edited settings (code, type, field size, default, minimum and maximum), all
 * given as strings, and collects every problem found rather than stopping at the first.
 * GetCymeVikErrors checks the code first, then branches on the variable type into one private
 * checker per type. Each checker parses the strings itself and reports values that will not parse
 * as data-type errors. The date and numeric checkers share one pattern: unset bounds fall back to
 * the type's extremes, and when the variable already holds data, the new bounds may not be
 * narrower than its stored original bounds. GetValidationMessages wraps this for callers that need
 * ValidationMessage objects.
 */
namespace CymeVik.Business.Variables
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using global::NLog;
    using CymeVik.Common.Core;
    using CymeVik.Common.Core.Applications;
    using CymeVik.Common.Core.DataTypes;
    using CymeVik.Common.Core.Entities;
    using CymeVik.Common.Core.Enums;
    using CymeVik.Common.Core.Errors;
    using CymeVik.Common.Core.Utils;
    using CymeVik.Common.Core.Validation;
    using EntityUtils = CymeVik.Common.Core.Entities.EntityUtils;

    public static class VariableValidator
    {
        /// <summary>
        /// Used only by GetValidationMessages, to record errors whose conversion to a
        /// ValidationMessage throws.
        /// </summary>
        private static readonly global::NLog.Logger Logger = LogManager.GetCurrentClassLogger();

        #region Validation

        /// <summary>
        /// Gets the validation messages.
        /// </summary>
        /// <param name="originalVariable">The original variable.</param>
        /// <param name="variableName">Name of the variable.</param>
        /// <param name="code">The code.</param>
        /// <param name="variableType">Type of the variable.</param>
        /// <param name="length">The length.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <param name="minimumValue">The minimum value.</param>
        /// <param name="maximumValue">The maximum value.</param>
        /// <returns></returns>
        public static IList<ValidationMessage> GetValidationMessages(Variable originalVariable,
                                                                     string variableName,
                                                                     string code,
                                                                     VariableType variableType,
                                                                     string length,
                                                                     string defaultValue, 
                                                                     string minimumValue,
                                                                     string maximumValue)
        {
            // The group name is passed as an empty string, so error details built for the group
            // carry no group name on this path.
            var errors = GetCymeVikErrors(string.Empty,
                                            originalVariable,
                                            variableName,
                                            code,
                                            variableType,
                                            length,
                                            defaultValue,
                                            minimumValue,
                                            maximumValue);

            var messages = new List<ValidationMessage>();

            // Each conversion is tried separately so that one failure does not stop the rest; a
            // failed error is logged by its error code and left out, so the result can be shorter
            // than the error list.
            foreach (var err in errors)
            {
                try
                {
                    messages.Add(err.ToValidationMessage());
                }
                catch (Exception)
                {
                    Logger.Error("VariableValidator had CymeVikError with that it could not convert into a ValidationMessage: " + err.ErrorDefinition.ErrorCode);
                }
            }

            return messages;
        }

        /// <summary>
        /// Get list of errors to be added to ModelState for a CodeSaved close dialog. 
        /// 
        /// NOTE:  When updating this logic, please update the javascript 
        /// in variableEditor.js in the method: performCodeSavedChecks
        /// </summary>
        /// <param name="originalVariable"></param>
        /// <param name="variableName"></param>
        /// <param name="code"></param>
        /// <param name="variableType"></param>
        /// <param name="length"></param>
        /// <param name="defaultValue"></param>
        /// <param name="minimumValue"></param>
        /// <param name="maximumValue"></param>
        /// <returns></returns>
        public static IList<CymeVikError> GetCymeVikErrors(string variableGroupName,
                                         Variable originalVariable,
                                         string variableName,
                                         string code,
                                         VariableType variableType,
                                         string length,
                                         string defaultValue,
                                         string minimumValue,
                                         string maximumValue)
        {         
            // Errors accumulate across all checks: a missing or invalid code does not stop the
            // type checks, so one call can report both a code problem and a range problem.
            var errors = new List<CymeVikError>();
            
            // An empty or null code yields the Required error for the Code field; only a non-empty
            // code is passed on to EntityUtils.GetCodeError.
            if (string.IsNullOrEmpty(code))
            {
                errors.Add(ErrorDefinition.Entity.Required.ToError(
                    new ErrorDetailEntity(EntityType.Variable, variableName),
                    "Code",
                    new ErrorDetailEntity(EntityType.VariableGroup, variableGroupName)
                ));
            }
            else
            {
                var codeError = EntityUtils.GetCodeError(
                    EntityType.Variable,
                    variableName,
                    code,
                    new ErrorDetailEntity(EntityType.VariableGroup, variableGroupName)
                );

                // GetCodeError returns null when the code passes, so only a real error is added.
                if (codeError != null)
                {
                    errors.Add(codeError);
                }
            }
        
            // Each type check is a separate if on variableType, and every checker receives the raw
            // strings and does its own parsing.
            if (variableType == VariableType.Checkbox)
            {
                var err = ValidateWhenTypeIsCheckbox(code, defaultValue);
                if (err != null)
                {
                    errors.Add(err);
                }
            }

            if (variableType == VariableType.Date)
            {
                errors.AddRange(ValidateWhenTypeIsDate(originalVariable, code, defaultValue, minimumValue, maximumValue));
            }

            if (variableType == VariableType.Numeric)
            {
                errors.AddRange(ValidateWhenTypeIsNumeric(originalVariable, code, defaultValue, minimumValue, maximumValue));
            }

            if (variableType.IsCategorical())
            {
                // Uses the pick-list elements already held by the original variable rather than
                // any value passed in this call, so originalVariable must be non-null for
                // categorical types.
                errors.AddRange(ValidateWhenTypeIsCategorical(code, originalVariable.PickListElements, defaultValue));
            }

            if (variableType == VariableType.Text)
            {
                errors.AddRange(ValidateWhenTypeIsText(variableGroupName, variableName, originalVariable, code, length, defaultValue));
            }
            return errors;
        }

        /// <summary>
        /// Delegates to the group's export-name check, passing along the identity that the check
        /// should skip.
        /// </summary>
        public static CodeMatchResult ValidateIsCodeUnique(VariableGroup variableGroup, Identity variableIdentityToIgnore, string exportName)
        {
            return variableGroup.IsDataExportNameUnique(exportName, variableIdentityToIgnore);
        }

        #region Specific Types

        /// <summary>
        /// Returns at most one error: a missing pick list, a default that is not a number, or a
        /// default that matches no element.
        /// </summary>
        private static IEnumerable<CymeVikError> ValidateWhenTypeIsCategorical(string variableCode,
                                                                          IList<IPickListElement> pickListElements,
                                                                          string defaultValue)
        {
            var errors = new List<CymeVikError>();
            // 
            // Cannot save Categoricals without at least one PLE
            //
            if (pickListElements.Count == 0)
            {
                // Returning here skips the default-value check, so a categorical with no elements
                // reports only this error.
                errors.Add(ErrorDefinition.Variable.PickListNoPickListElements.ToError(variableCode));
                return errors;
            }

            // An empty default is allowed and needs no further checks.
            if (string.IsNullOrEmpty(defaultValue)) 
            {
                return errors;
            }

            try
            {
                // double.Parse uses the current culture, so the decimal separator follows the
                // thread's culture; any parse failure falls through to the catch below.
                var defaultValueDouble = double.Parse(defaultValue);
                // default value should be one of the valid picklist values
                if (!pickListElements.Any(pl => Math.Abs(pl.PickListElementValue - defaultValueDouble) < 0.0001))
                {
                    // Elements are matched within a tolerance of 0.0001 rather than by exact
                    // equality: a default of "2.00005" matches an element valued 2, while "2.001"
                    // does not.
                    errors.Add(ErrorDefinition.Variable.PickListDefaultValueNotAPickListValue.ToError(defaultValue, variableCode));
                }
            }
            catch
            {
                // A default that is not a number is reported with the localized Numeric label as
                // the expected data type.
                var numericLabel = ResourceContext.ResourceProvider.GetText(ResourceType.Label, "Numeric");
                errors.Add(ErrorDefinition.Variable.DefaultValueInvalidDataType.ToError(numericLabel, variableCode, defaultValue));
            }

            return errors;
        }

        /// <summary>
        /// Returns null when the default is empty or is the integer 0 or 1, and otherwise returns
        /// the CheckboxDefaultValueInvalid error; unlike the other checkers, it gives a single
        /// error rather than a list.
        /// </summary>
        private static CymeVikError ValidateWhenTypeIsCheckbox(string variableCode, string defaultValue)
        {
            if (string.IsNullOrEmpty(defaultValue))
            {
                return null;
            }

            int intDefaultValue;

            try
            {
                // int.Parse accepts surrounding whitespace and a leading sign, so " 1 " and "+1"
                // pass, while "1.0" and "true" throw and are reported.
                intDefaultValue = int.Parse(defaultValue);
            }
            catch
            {
                return ErrorDefinition.Variable.CheckboxDefaultValueInvalid.ToError(variableCode, defaultValue);
            }

            // Any other integer, such as 2 or -1, is rejected with the same error as an
            // unparseable value.
            if (intDefaultValue != 0 && intDefaultValue != 1)
            {
                return ErrorDefinition.Variable.CheckboxDefaultValueInvalid.ToError(variableCode, defaultValue);
            }

            return null;
        }

        /// <summary>
        /// Parses the default first, then the minimum, then the maximum, so the errors appear in
        /// that order.
        /// </summary>
        private static IEnumerable<CymeVikError> ValidateWhenTypeIsDate(Variable variable, 
                                                             string variableCode,
                                                             string defaultValue,
                                                             string minimumValue,
                                                             string maximumValue)
        {
            // With no default and no bounds there is nothing to compare, so an empty list is
            // returned.
            if (string.IsNullOrEmpty(minimumValue) && string.IsNullOrEmpty(maximumValue) && string.IsNullOrEmpty(defaultValue))
            {
                return new List<CymeVikError>();
            }

            var rangeFieldName = ResourceContext.ResourceProvider.GetText(ResourceType.Label, "Date");
            // Unset or unparseable bounds stay at DateTime.MinValue and DateTime.MaxValue, which
            // keeps them from triggering the min-greater-than-max check or the default range
            // checks below.
            var minDate = DateTime.MinValue;
            var maxDate = DateTime.MaxValue;
            DateTime? defaultDate = null;

            var errors = new List<CymeVikError>();

            // is the given default datavalue actually a valid date
            if (!string.IsNullOrEmpty(defaultValue))
            {
                try
                {
                    // DateTime.Parse follows the current culture; on failure defaultDate stays
                    // null, which later skips the range checks for the default.
                    defaultDate = DateTime.Parse(defaultValue);
                }
                catch
                {
                    errors.Add(ErrorDefinition.Variable.DefaultValueInvalidDataType.ToError(rangeFieldName, variableCode, defaultValue));
                }
            }

            // is the given min value actually a valid date
            if (!string.IsNullOrEmpty(minimumValue))
            {
                try
                {
                    minDate = DateTime.Parse(minimumValue);
                }
                catch
                {
                    errors.Add(ErrorDefinition.Variable.MinValueInvalidDataType.ToError(rangeFieldName, variableCode, minimumValue));
                }
                // is the given min value more restrictive than the variables minValueOriginal
                try
                {
                    // Only variables that already hold data are bound by their original range; any
                    // exception in this block, including a failed parse of the stored original, is
                    // swallowed, so the check is silently skipped.
                    if (variable.HasData) 
                    {
                        // The stored original is parsed with DateUtils.ParseNeutralDate rather
                        // than DateTime.Parse; an empty original counts as DateTime.MinValue, so
                        // for a variable with data and no original minimum, any new minimum later
                        // than DateTime.MinValue is reported as more restrictive.
                        var origMinDate = string.IsNullOrEmpty(variable.MinValueOriginal) ? DateTime.MinValue : DateUtils.ParseNeutralDate(variable.MinValueOriginal);
                        if (origMinDate < minDate)
                        {
                            // The stored original is written out with the invariant culture, while
                            // the user's minimum is passed on as typed.
                            errors.Add(ErrorDefinition.Variable.MinValueCannotBeMoreRestrictive.ToError(variableCode, origMinDate.ToString(CultureInfo.InvariantCulture), minimumValue));
                        }
                    }
                }
                catch
                {
                    // Nothing
                }
            }

            // is the given max value actually a valid date
            if (!string.IsNullOrEmpty(maximumValue))
            {
                try
                {
                    maxDate = DateTime.Parse(maximumValue);
                }
                catch
                {
                    errors.Add(ErrorDefinition.Variable.MaxValueInvalidDataType.ToError(rangeFieldName, variableCode, maximumValue));
                }
                // is the given max value more restrictive than the variables maxValueOriginal
                try
                {
                    if (variable.HasData) 
                    {
                        // Mirrors the minimum rule: an empty original maximum counts as
                        // DateTime.MaxValue, so for a variable with data, any new maximum earlier
                        // than that is reported as too restrictive.
                        var origMaxDate = string.IsNullOrEmpty(variable.MaxValueOriginal) ? DateTime.MaxValue : DateUtils.ParseNeutralDate(variable.MaxValueOriginal);

                        if (origMaxDate > maxDate)
                        {
                            errors.Add(ErrorDefinition.Variable.MaxValueCannotBeMoreRestrictive.ToError(variableCode, origMaxDate.ToString(CultureInfo.InvariantCulture), maximumValue));
                        }
                    }
                }
                catch
                {
                    // Nothing
                }
            }

            // is the given min value greater than the given max value
            if (minDate > maxDate)
            {
                // This can only fire when both bounds parsed, since either default extreme makes
                // minDate > maxDate false; the error quotes the raw strings.
                errors.Add(ErrorDefinition.Variable.MinValueGreaterThanMaxValue.ToError(variableCode, minimumValue, maximumValue));
            }

            // is the given default value between the given min value and the given max value
            if (defaultDate.HasValue)
            {
                // is the given default value less than the given min value
                if (defaultDate < minDate)
                {
                    // The checks for a default below the minimum and above the maximum are
                    // independent, so when the minimum exceeds the maximum, a default between them
                    // (minimum 10, maximum 5, default 7) triggers both errors.
                    errors.Add(ErrorDefinition.Variable.DefaultValueLessThanMinValue.ToError(variableCode, minimumValue, defaultValue));
                }

                // is the given default value greater than the given max value
                if (defaultDate > maxDate)
                {
                    errors.Add(ErrorDefinition.Variable.DefaultValueGreaterThanMaxValue.ToError(variableCode, maximumValue, defaultValue));
                }
            }

            return errors;
        }

        /// <summary>
        /// Follows the date checker's pattern with doubles, but parses the minimum, then the
        /// maximum, then the default, so the default's type error comes last in the list.
        /// </summary>
        private static IEnumerable<CymeVikError> ValidateWhenTypeIsNumeric(Variable variable,                                                                    
                                                                             string variableCode,
                                                                             string defaultValue,
                                                                             string minimumValue,
                                                                             string maximumValue)
        {
            if (string.IsNullOrEmpty(minimumValue) && string.IsNullOrEmpty(maximumValue) && string.IsNullOrEmpty(defaultValue))
            {
                return new List<CymeVikError>();
            }

            var rangeFieldName = ResourceContext.ResourceProvider.GetText(ResourceType.Label, "Numeric");
            // double.MinValue and double.MaxValue stand in for unset or unparseable bounds, so
            // those bounds never produce range errors.
            var minNumber = double.MinValue;
            var maxNumber = double.MaxValue;
            double? defaultNumber = null;
            var errors = new List<CymeVikError>();

            // is the given min value actually a valid Number
            if (!string.IsNullOrEmpty(minimumValue))
            {
                try
                {
                    minNumber = double.Parse(minimumValue);
                }
                catch
                {
                    errors.Add(ErrorDefinition.Variable.MinValueInvalidDataType.ToError(rangeFieldName, variableCode, minimumValue));
                }
                // is the given min value more restrictive than the variables minValueOriginal
                try
                {
                    if (variable.HasData) 
                    {
                        // The stored original is parsed with double.Parse in the current culture,
                        // and if that throws, the catch below skips the check; with data and an
                        // original minimum of 5, a new minimum of 8 is reported because 5 < 8,
                        // while 3 is accepted.
                        var origMinNumber = string.IsNullOrEmpty(variable.MinValueOriginal) ? double.MinValue : double.Parse(variable.MinValueOriginal);
                        if (origMinNumber < minNumber)
                        {
                            errors.Add(ErrorDefinition.Variable.MinValueCannotBeMoreRestrictive.ToError(variableCode, origMinNumber.ToString(CultureInfo.InvariantCulture), minimumValue));
                        }
                    }
                }
                catch
                {
                    // Nothing
                }
            }

            // is the given max value actually a valid Number
            if (!string.IsNullOrEmpty(maximumValue))
            {
                try
                {
                    maxNumber = double.Parse(maximumValue);
                }
                catch
                {
                    errors.Add(ErrorDefinition.Variable.MaxValueInvalidDataType.ToError(rangeFieldName, variableCode, maximumValue));
                }
                // is the given max value more restrictive than the variables maxValueOriginal
                try
                {
                    if (variable.HasData) 
                    {
                        // With data and an original maximum of 100, a new maximum of 10 is
                        // reported since 100 > 10; an empty original counts as double.MaxValue, so
                        // any smaller new maximum is reported.
                        var origMaxNumber = string.IsNullOrEmpty(variable.MaxValueOriginal) ? double.MaxValue : double.Parse(variable.MaxValueOriginal);
                        if (origMaxNumber > maxNumber)
                        {
                            errors.Add(ErrorDefinition.Variable.MaxValueCannotBeMoreRestrictive.ToError(variableCode, origMaxNumber.ToString(CultureInfo.InvariantCulture), maximumValue));
                        }
                    }
                }
                catch
                {
                    // Nothing
                }

            }

            // is the given default value actually a valid Number
            if (!string.IsNullOrEmpty(defaultValue))
            {
                try
                {
                    // A default that fails to parse leaves defaultNumber null, so it is reported
                    // only as a type error and never as a range error.
                    defaultNumber = double.Parse(defaultValue);
                }
                catch
                {
                    errors.Add(ErrorDefinition.Variable.DefaultValueInvalidDataType.ToError(rangeFieldName, variableCode, defaultValue));
                }
            }

            // is the given min value greater than the given max value
            if (minNumber > maxNumber)
            {
                // Minimum "10" with maximum "5" gives this error; if either bound fails to parse,
                // its extreme stays in place and this check cannot fire.
                errors.Add(ErrorDefinition.Variable.MinValueGreaterThanMaxValue.ToError(variableCode, minimumValue, maximumValue));
            }

            // is the given default value between the given min value and the given max value
            if (defaultNumber.HasValue)
            {
                // is the given default value less than the given min value
                if (defaultNumber < minNumber)
                {
                    // Minimum "0", maximum "10" and default "15" add only
                    // DefaultValueGreaterThanMaxValue, because 15 is not below 0.
                    errors.Add(ErrorDefinition.Variable.DefaultValueLessThanMinValue.ToError(variableCode, minimumValue, defaultValue));
                }

                // is the given default value greater than the given max value
                if (defaultNumber > maxNumber)
                {
                    errors.Add(ErrorDefinition.Variable.DefaultValueGreaterThanMaxValue.ToError(variableCode, maximumValue, defaultValue));
                }
            }

            return errors;
        }

        /// <summary>
        /// The field size is required here: a missing length and a non-integer length both give the
        /// same Required error for FieldSize and return before any other check, including the
        /// default-value check.
        /// </summary>
        private static IEnumerable<CymeVikError> ValidateWhenTypeIsText(string variableGroupName, string variableName, Variable variable, 
                                                                          string variableCode,
                                                                          string length,                                                                       
                                                                          string defaultValue)
        {
            var errors = new List<CymeVikError>();

            //-- Field Size --//
            if (string.IsNullOrEmpty(length))
            {
                errors.Add(ErrorDefinition.Entity.Required.ToError(
                    new ErrorDetailEntity(EntityType.Variable, variableName),
                    "FieldSize",
                    new ErrorDetailEntity(EntityType.VariableGroup, variableGroupName)
                ));
                return errors;
            }

            // draftVariable.FieldSize will be null if this is the initial creation
            int length2;
            if (!int.TryParse(length, out length2))
            {
                errors.Add(ErrorDefinition.Entity.Required.ToError(
                    new ErrorDetailEntity(EntityType.Variable, variableName),
                    "FieldSize",
                    new ErrorDetailEntity(EntityType.VariableGroup, variableGroupName)
                ));
                return errors;
            }
            // For a variable that already holds data, the size may grow but not shrink: a stored
            // size of 50 with a new length of 40 is reported.
            if (variable.HasData && length2 < variable.FieldSize) 
            {
                errors.Add(ErrorDefinition.Variable.TextLengthCannotBeDecreased.ToError(variableCode));
            }

            // is the chosen length greater than the max
            if (length2 > 255) 
            {
                // The limits of 1 and 255 are checked independently of the shrink rule, so one
                // length can produce several errors; length 0 on a variable with data and stored
                // size 10 reports both the decrease and the minimum error.
                errors.Add(ErrorDefinition.Variable.TextLengthIsGreaterThanMaxLength.ToError(variableCode, 255));
            }

            // is the chosen length less than the min
            if (length2 < 1)
            {
                errors.Add(ErrorDefinition.Variable.TextLengthIsLessThanMinLength.ToError(variableCode));
            }

            // is the given default value longer than the chosenLength
            if (!string.IsNullOrEmpty(defaultValue))
            {
                // This check runs even when the length is out of range: length "5" with default
                // "abcdef" (6 characters) reports it, and length "0" with default "a" adds it next
                // to the minimum-length error.
                if (defaultValue.Length > length2)
                {
                    errors.Add(ErrorDefinition.Variable.TextDefaultValueIsLongerThanMaxLength.ToError(defaultValue, variableCode, length2));
                }
            }

            return errors;
        }
        #endregion

        #endregion
    }

}
