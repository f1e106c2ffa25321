/*
 * Maps an error definition plus its values to a ValidationMessage in two ways.
 * GetValidationMessage tests the definition against a fixed chain and builds a message with a key
 * and values picked from parameterValues by position; it returns null when nothing matches so the
 * caller can use its own fallback. GetSubjectImportValidationMessage always produces a
 * "SubjectImport.ExternallyGeneratedError" message, whose last parameter is chosen by
 * GetSubjectImportSpecificMessage. Every indexed access assumes the error was made with at least
 * that many values, and too few throws IndexOutOfRangeException instead of falling back.
 */
using System.Collections.Generic;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Validation;

namespace CymeVik.Common.Core.Errors
{
    public class CymeVikErrorConverter
    {
        public static ValidationMessage GetSubjectImportValidationMessage(ErrorDefinition errorDefinition, object[] parameterValues, params object[] extraParameters)
        {
            // The array has one slot per extra value plus one for the specific text, and a null
            // extras array gives a single slot. For extras ("row 3", "AGE") the result is ["row
            // 3", "AGE", text].
            var outputValidationMessageArray = new object[(extraParameters?.Length ?? 0) + 1];

            var i = 0;
            foreach (var extraParameter in extraParameters ?? new string[] { })
            {
                outputValidationMessageArray[i++] = extraParameter;
            }

            // The specific text always takes the last slot. It is null when the definition has no
            // subject-import text, and the message still goes out with that null last parameter.
            outputValidationMessageArray[outputValidationMessageArray.Length - 1] = GetSubjectImportSpecificMessage(errorDefinition, parameterValues);

            return new ValidationMessage("SubjectImport.ExternallyGeneratedError", outputValidationMessageArray);
        }

        public static ValidationMessage GetValidationMessage(ErrorDefinition errorDefinition, IDictionary<ErrorParameterKey, object> errorParameters, object[] parameterValues)
        {
            // FieldName is read from the keyed parameters, not by position, and turned into text
            // with ToString. Without that key fieldName stays empty, so neither the Code cases nor
            // the FieldSize case can match.
            var fieldName = "";
            // special-cased contextual ErrorMessages
            if (errorParameters != null && errorParameters.TryGetValue(ErrorParameterKey.FieldName, out var fieldNameValue))
            {
                fieldName = fieldNameValue.ToString();
            }

            // The Code cases are checked first, so for field "Code" they win over any general
            // mapping below. A definition not listed here falls through to the general checks.
            if (fieldName == "Code")
            {
                if (errorDefinition == ErrorDefinition.Entity.InvalidCharacters)
                {
                    return new ValidationMessage("Code.InvalidCharacters"); 
                }

                if (errorDefinition == ErrorDefinition.Entity.MaxLengthExceeded)
                {
                    return new ValidationMessage("Code.TooLong"); 
                }

                if (errorDefinition == ErrorDefinition.Entity.StartsWithUnderscore)
                {
                    return new ValidationMessage("Code.StartWithUnderscore"); 
                }

                if (errorDefinition == ErrorDefinition.Entity.StartsWithNumber)
                {
                    return new ValidationMessage("Code.StartWithNumber");
                }

                if (errorDefinition == ErrorDefinition.Entity.IsVar)
                {   
                    return new ValidationMessage("Code.IsVar");
                }

                // For the Code field, Required yields "Entity.Required" with no parameters, while
                // the FieldSize check further down adds a label. Required on any other field
                // reaches the end and returns null.
                if (errorDefinition == ErrorDefinition.Entity.Required)
                {
                    return new ValidationMessage("Entity.Required");
                }

            }
            if (errorDefinition == ErrorDefinition.DescriptiveStatistics.InvalidFormat)
            {
                return new ValidationMessage("InvalidAggregationMethodFormat", parameterValues[0]);
            }

            if (errorDefinition == ErrorDefinition.DescriptiveStatistics.InvalidMethodForVariableType)
            {
                // The values are swapped on the way out: parameterValues[1] becomes the message's
                // first parameter and parameterValues[0] its second.
                return new ValidationMessage("InvalidMethodForVariableType", parameterValues[1], parameterValues[0]);
            }

            if (errorDefinition == ErrorDefinition.DescriptiveStatistics.MethodRequiresGrouping)
            {
                return new ValidationMessage("MethodRequiresGrouping", parameterValues[0]);
            }

            if (errorDefinition == ErrorDefinition.DescriptiveStatistics.MethodCannotHaveGrouping)
            {
                return new ValidationMessage("MethodCannotHaveGrouping", parameterValues[0]);
            }

            if (errorDefinition == ErrorDefinition.Expression.UserDefinedFunctionButNoExpression)
            {
                return new ValidationMessage("UserDefinedFunctionButNoExpression");
            }

            if (errorDefinition == ErrorDefinition.Expression.ExpressionWithSemiColon)
            {
                return new ValidationMessage("ExpressionWithSemiColon");
            }

            if (errorDefinition == ErrorDefinition.Expression.InvalidCodeOrInactiveVariable)
            {
                return new ValidationMessage("InvalidAliasOrInactiveVariable", parameterValues[0]);
            }

            if (errorDefinition == ErrorDefinition.Expression.ExpressionWithValueBeingSet)
            {
                return new ValidationMessage("ExpressionWithValueBeingSet", parameterValues[0]);
            }

            if (errorDefinition == ErrorDefinition.Expression.ExpressionSetsValueOfNumericCalculation)
            {
                return new ValidationMessage("ExpressionSetsValueOfNumericCalculation", parameterValues[0]);
            }

            if (errorDefinition == ErrorDefinition.Expression.ExpressionWithDoubleQuote)
            {
                return new ValidationMessage("ExpressionWithDoubleQuote");
            }

            if (errorDefinition == ErrorDefinition.Expression.JavaScriptValidationError)
            {
                return new ValidationMessage("JavaScriptValidationError", parameterValues[0]);
            }

            if (errorDefinition == ErrorDefinition.Expression.JavaScriptValidationErrorGeneric)
            {
                // Both JavaScript validation definitions map to the same key with the first value,
                // so the resulting messages cannot be told apart.
                return new ValidationMessage("JavaScriptValidationError", parameterValues[0]);
            }

            if (errorDefinition == ErrorDefinition.General.UnexpectedError)
            {
                return new ValidationMessage("GenericError", parameterValues[0]);
            }

            if (errorDefinition == ErrorDefinition.Variable.CheckboxDefaultValueInvalid)
            {
                return new ValidationMessage("CheckboxDefaultValueInvalid");
            }

            if (errorDefinition == ErrorDefinition.Variable.DefaultValueInvalidDataType)
            {
                // The three data-type cases share one key and differ only in the literal field
                // label placed before the first value.
                return new ValidationMessage("DataTypeInvalid", "Default Value", parameterValues[0]);
            }

            if (errorDefinition == ErrorDefinition.Variable.MinValueInvalidDataType)
            {
                return new ValidationMessage("DataTypeInvalid", "Min Value", parameterValues[0]);
            }

            if (errorDefinition == ErrorDefinition.Variable.MaxValueInvalidDataType)
            {
                return new ValidationMessage("DataTypeInvalid", "Max Value", parameterValues[0]);
            }

            if (errorDefinition == ErrorDefinition.Variable.MinValueCannotBeMoreRestrictive)
            {
                return new ValidationMessage("MinValueCannotBeMoreRestrictive");
            }

            if (errorDefinition == ErrorDefinition.Variable.MaxValueCannotBeMoreRestrictive)
            {
                return new ValidationMessage("MaxValueCannotBeMoreRestrictive");
            }

            if (errorDefinition == ErrorDefinition.Variable.DefaultValueLessThanMinValue)
            {
                // Uses the third and then the second value, skipping the first. For values (v0,
                // v1, v2) the message parameters are (v2, v1), and the greater-than-max case below
                // follows the same order under LessThanEqual.
                return new ValidationMessage("GreaterThanEqual", parameterValues[2], parameterValues[1]);
            }

            if (errorDefinition == ErrorDefinition.Variable.DefaultValueGreaterThanMaxValue)
            {
                return new ValidationMessage("LessThanEqual", parameterValues[2], parameterValues[1]);
            }

            if (errorDefinition == ErrorDefinition.Variable.MinValueGreaterThanMaxValue)
            {
                // Ignores the error's values and passes fixed labels.
                return new ValidationMessage("LessThanEqual", "Minimum", "Maximum");
            }

            if (errorDefinition == ErrorDefinition.Entity.Required && fieldName == "FieldSize")
            {
                // The parameter is label text fetched through the resource provider at conversion
                // time, not a key.
                return new ValidationMessage("Entity.Required", ResourceContext.ResourceProvider.GetText(ResourceType.Label, "Length"));
            }

            if (errorDefinition == ErrorDefinition.Variable.TextLengthCannotBeDecreased)
            {
                // The limit is the literal "255" passed as text, not taken from the error's
                // values; the next case uses the same literal.
                return new ValidationMessage("LengthCannotBeDecreased", 
                    ResourceContext.ResourceProvider.GetText(ResourceType.Label, "LengthCannotBeDecreased"), "255");
            }

            if (errorDefinition == ErrorDefinition.Variable.TextLengthIsGreaterThanMaxLength)
            {
                return new ValidationMessage("LessThanEqual", 
                    ResourceContext.ResourceProvider.GetText(ResourceType.Label, "Length"), "255");
            }

            if (errorDefinition == ErrorDefinition.Variable.TextLengthIsLessThanMinLength)
            {
                return new ValidationMessage("GreaterThanEqual", 
                    ResourceContext.ResourceProvider.GetText(ResourceType.Label, "Length"), "1");
            }

            if (errorDefinition == ErrorDefinition.Variable.TextDefaultValueIsLongerThanMaxLength)
            {
                // Uses the first and third values, skipping the second.
                return new ValidationMessage("DefaultValueLongerThanLength", parameterValues[0], parameterValues[2]);
            }

            if (errorDefinition == ErrorDefinition.Variable.PickListDefaultValueNotAPickListValue)
            {
                return new ValidationMessage("DefaultValueNotAPickListValue", parameterValues[0]);
            }

            if (errorDefinition == ErrorDefinition.Variable.PickListNoPickListElements)
            {
                return new ValidationMessage("NoPickListElements");
            }

            // Null tells CymeVikError.ToValidationMessage to use its "UnexpectedError" fallback.
            return null;
        }

        /// <summary>
        /// Returns object, not string. The concurrency and missing-parameter cases pass the first
        /// value through as is, the others build English text from values by position, and unmapped
        /// definitions give null.
        /// </summary>
        private static object GetSubjectImportSpecificMessage(ErrorDefinition errorDefinition, object[] parameterValues)
        {
            if (errorDefinition == ErrorDefinition.General.ConcurrencyError)
            {
                return parameterValues[0];
            }

            if (errorDefinition == ErrorDefinition.Encounter.EncounterDateChangeCausesRevisionConflict)
            {
                return $"Your change to Encounter Date will cause a conflict in Custom Entity Revisions because it overlaps encounter {parameterValues[0]} {parameterValues[1]}.";
            }

            if (errorDefinition == ErrorDefinition.Legacy.EnrollmentFull)
            {
                // The values are used in reverse: the second fills the limit and the first fills
                // what the limit is based on.
                return $"The max enrollment of {parameterValues[1]} (based on {parameterValues[0]}) has been reached.";
            }

            if (errorDefinition == ErrorDefinition.General.InvalidParameterValue)
            {
                // Same text as the NoMatchingPicklistValue case below: the first value fills the
                // code slot and the second the value slot.
                return $"There is no pick list for the value {parameterValues[1]} for variable with code {parameterValues[0]}";
            }
            
            if (errorDefinition == ErrorDefinition.Entity.NoMatchingPicklistValue)
            {
                return $"There is no pick list for the value {parameterValues[1]} for variable with code {parameterValues[0]}";
            }

            if (errorDefinition == ErrorDefinition.General.NotAllowed)
            {
                return $"Not Allowed: reason: {parameterValues[0]}";
            }

            if (errorDefinition == ErrorDefinition.General.RequiredParameterMissing)
            {
                return parameterValues[0];
            }

            if (errorDefinition == ErrorDefinition.Subject.ScreeningStatusChangedOnNonDeterminingEncounter)
            {
                return $"The Screening Status was changed to {parameterValues[0]} on an interval that does not determine screening status.";
            }

            if (errorDefinition == ErrorDefinition.Subject.ScreeningStatusChangedWhenLaterEncounterExists)
            {
                return $"The Screening Status was changed to {parameterValues[0]} but this encounter is not the latest encounter.";
            }

            if (errorDefinition == ErrorDefinition.Entity.ValueLessThanMin)
            {
                // For values ("AGE", 5, 18) this reads "The value 5 is less than the min value of
                // 18 for variable with code AGE".
                return $"The value {parameterValues[1]} is less than the min value of {parameterValues[2]} for variable with code {parameterValues[0]}";
            }

            if (errorDefinition == ErrorDefinition.Entity.ValueGreaterThanMax)
            {
                return $"The value {parameterValues[1]} is greater than the max value of {parameterValues[2]} for variable with code {parameterValues[0]}";
            }

            if (errorDefinition == ErrorDefinition.Entity.MaxLengthExceeded)
            {
                // This case starts at the second value and needs four, leaving the first unused.
                // Values (x, "AGE", "abcdef", 5) give "The value abcdef is greater than the max
                // length (5) for variable with code AGE".
                return $"The value {parameterValues[2]} is greater than the max length ({parameterValues[3]}) for variable with code {parameterValues[1]}";
            }

            return null;
        }
    }
}
