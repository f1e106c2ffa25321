/*
 * Maps an error definition and its parameters onto a ValidationMessage that carries a resource key
 * and format arguments. The field name is read from the parameter dictionary first, so that errors
 * on the Code field get their own keys. After that, each definition is compared in turn and the
 * first match wins. Values from parameterValues are picked by position and sometimes reordered for
 * each key, and a few labels come from the resource provider. Any definition with no match yields
 * null.
 */
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Validation;
using System.Collections.Generic;

namespace CymeVik.Common.Core.Errors
{
    public class CymeVikErrorConverter
    {
        /// <summary>
        /// Precondition: for the branch that matches, parameterValues must be long enough to hold
        /// every index it reads, up to index 2. A shorter array throws IndexOutOfRangeException.
        /// Branches that pass no arguments never touch the array.
        /// </summary>
        public static ValidationMessage GetValidationMessage(ErrorDefinition errorDefinition, IDictionary<ErrorParameterKey, object> errorParameters, object[] parameterValues)
        {
            // Stays empty when errorParameters is null or has no FieldName entry, so neither the
            // Code block nor the FieldSize check below can match.
            var fieldName = "";
            object obj;
            if (errorParameters != null && errorParameters.TryGetValue(ErrorParameterKey.FieldName, out obj))
                fieldName = obj.ToString();

            // Code-field errors are tested before the general list. For example, Entity.Required
            // on Code returns Entity.Required with no arguments. Any other definition on Code
            // falls through to the checks below.
            if (fieldName == "Code")
            {
                if (errorDefinition == ErrorDefinition.Entity.InvalidCharacters)
                    return new ValidationMessage("Code.InvalidCharacters");

                if (errorDefinition == ErrorDefinition.Entity.MaxLengthExceeded)
                    return new ValidationMessage("Code.TooLong");

                if (errorDefinition == ErrorDefinition.Entity.StartsWithUnderscore)
                    return new ValidationMessage("Code.StartWithUnderscore");

                if (errorDefinition == ErrorDefinition.Entity.StartsWithNumber)
                    return new ValidationMessage("Code.StartWithNumber");

                if (errorDefinition == ErrorDefinition.Entity.IsVar)
                    return new ValidationMessage("Code.IsVar");

                if (errorDefinition == ErrorDefinition.Entity.Required)
                    return new ValidationMessage("Entity.Required");
            }

            if (errorDefinition == ErrorDefinition.DescriptiveStatistics.InvalidFormat)
                return new ValidationMessage("InvalidAggregationMethodFormat", new[] { parameterValues[0] });

            if (errorDefinition == ErrorDefinition.DescriptiveStatistics.InvalidMethodForVariableType)
                return new ValidationMessage("InvalidMethodForVariableType", new[] { parameterValues[1], parameterValues[0] });

            if (errorDefinition == ErrorDefinition.DescriptiveStatistics.MethodRequiresGrouping)
                return new ValidationMessage("MethodRequiresGrouping", new[] { parameterValues[0] });

            if (errorDefinition == ErrorDefinition.DescriptiveStatistics.MethodCannotHaveGrouping)
                return new ValidationMessage("MethodCannotHaveGrouping", new[] { parameterValues[0] });

            if (errorDefinition == ErrorDefinition.Expression.UserDefinedFunctionButNoExpression)
                return new ValidationMessage("UserDefinedFunctionButNoExpression");

            if (errorDefinition == ErrorDefinition.Expression.ExpressionWithSemiColon)
                return new ValidationMessage("ExpressionWithSemiColon");

            if (errorDefinition == ErrorDefinition.Expression.InvalidCodeOrInactiveVariable)
                return new ValidationMessage("InvalidAliasOrInactiveVariable", new[] { parameterValues[0] });

            if (errorDefinition == ErrorDefinition.Expression.ExpressionWithValueBeingSet)
                return new ValidationMessage("ExpressionWithValueBeingSet", new[] { parameterValues[0] });

            if (errorDefinition == ErrorDefinition.Expression.ExpressionSetsValueOfNumericCalculation)
                return new ValidationMessage("ExpressionSetsValueOfNumericCalculation", new[] { parameterValues[0] });

            if (errorDefinition == ErrorDefinition.Expression.ExpressionWithDoubleQuote)
                return new ValidationMessage("ExpressionWithDoubleQuote");

            if (errorDefinition == ErrorDefinition.Expression.JavaScriptValidationError)
                return new ValidationMessage("JavaScriptValidationError", new[] { parameterValues[0] });

            // This variant reuses the resource key and argument of the specific JavaScript error
            // above, so both produce the same message.
            if (errorDefinition == ErrorDefinition.Expression.JavaScriptValidationErrorGeneric)
                return new ValidationMessage("JavaScriptValidationError", new[] { parameterValues[0] });

            if (errorDefinition == ErrorDefinition.General.UnexpectedError)
                return new ValidationMessage("GenericError", new[] { parameterValues[0] });

            if (errorDefinition == ErrorDefinition.Variable.CheckboxDefaultValueInvalid)
                return new ValidationMessage("CheckboxDefaultValueInvalid");

            // The three DataTypeInvalid cases share one key and differ only in the fixed label
            // passed first; the offending value comes second.
            if (errorDefinition == ErrorDefinition.Variable.DefaultValueInvalidDataType)
                return new ValidationMessage("DataTypeInvalid", new object[] { "Default Value", parameterValues[0] });

            if (errorDefinition == ErrorDefinition.Variable.MinValueInvalidDataType)
                return new ValidationMessage("DataTypeInvalid", new object[] { "Min Value", parameterValues[0] });

            if (errorDefinition == ErrorDefinition.Variable.MaxValueInvalidDataType)
                return new ValidationMessage("DataTypeInvalid", new object[] { "Max Value", parameterValues[0] });

            if (errorDefinition == ErrorDefinition.Variable.MinValueCannotBeMoreRestrictive)
                return new ValidationMessage("MinValueCannotBeMoreRestrictive");

            if (errorDefinition == ErrorDefinition.Variable.MaxValueCannotBeMoreRestrictive)
                return new ValidationMessage("MaxValueCannotBeMoreRestrictive");

            if (errorDefinition == ErrorDefinition.Variable.DefaultValueLessThanMinValue)
                return new ValidationMessage("GreaterThanEqual", new object[] { parameterValues[2], parameterValues[1] });

            if (errorDefinition == ErrorDefinition.Variable.DefaultValueGreaterThanMaxValue)
                return new ValidationMessage("LessThanEqual", new object[] { parameterValues[2], parameterValues[1] });

            // Needs no parameter values, because both arguments are fixed labels.
            if (errorDefinition == ErrorDefinition.Variable.MinValueGreaterThanMaxValue)
                return new ValidationMessage("LessThanEqual", new object[] { "Minimum", "Maximum" });

            // Reached only when the field is not Code, since Entity.Required on Code has already
            // returned. Entity.Required on any other field falls through to null.
            if (errorDefinition == ErrorDefinition.Entity.Required && fieldName == "FieldSize")
                return new ValidationMessage("Entity.Required", new object[] { ResourceContext.ResourceProvider.GetText(ResourceType.Label, "Length") });

            if (errorDefinition == ErrorDefinition.Variable.TextLengthCannotBeDecreased)
                return new ValidationMessage("LengthCannotBeDecreased", new object[] { ResourceContext.ResourceProvider.GetText(ResourceType.Label, "LengthCannotBeDecreased"), "255" });

            if (errorDefinition == ErrorDefinition.Variable.TextLengthIsGreaterThanMaxLength)
                return new ValidationMessage("LessThanEqual", new object[] { ResourceContext.ResourceProvider.GetText(ResourceType.Label, "Length"), "255" });

            if (errorDefinition == ErrorDefinition.Variable.TextLengthIsLessThanMinLength)
                return new ValidationMessage("GreaterThanEqual", new object[] { ResourceContext.ResourceProvider.GetText(ResourceType.Label, "Length"), "1" });

            if (errorDefinition == ErrorDefinition.Variable.TextDefaultValueIsLongerThanMaxLength)
                return new ValidationMessage("DefaultValueLongerThanLength", new[] { parameterValues[0], parameterValues[2] });

            if (errorDefinition == ErrorDefinition.Variable.PickListDefaultValueNotAPickListValue)
                return new ValidationMessage("DefaultValueNotAPickListValue", new[] { parameterValues[0] });

            if (errorDefinition == ErrorDefinition.Variable.PickListNoPickListElements)
                return new ValidationMessage("NoPickListElements");

            // Every definition not listed above gets null, including Entity errors on fields other
            // than Code and FieldSize.
            return null;
        }
    }
}
