/*
 * Defines the 90xxx variable-definition errors, 90007 to 90022, on a nested Variable class; every
 * one is Validation and is built once by the class's static initializers. Most carry the
 * variable's Code with the offending value or bound, but Code moves between definitions: first in
 * most, second after Type in the data-type checks, and second after Value in 90016 and 90018.
 * Because nearly all values are strings, a caller must follow each key list rather than a shared
 * order.
 */
using System;
using System.Linq;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Common.Core.Errors
{
    // 90xxx Errors are from variable errors.
    public partial class ErrorDefinition
    {
        public static class Variable
        {
            /// <summary>
            /// Code, then the rejected default as text.
            /// </summary>
            public static readonly ErrorDefinition<string, string> CheckboxDefaultValueInvalid = new ErrorDefinition<string, string>
            (
                errorCode: 90007,
                name: "CheckboxDefaultValueInvalid",
                type: ErrorType.Validation,
                ErrorParameterKey.Code,
                ErrorParameterKey.Value
            );

            /// <summary>
            /// Code, then the bound, then the default; for code AGE with maximum 120 and default
            /// 150, pass "AGE", "120", "150".
            /// </summary>
            public static readonly ErrorDefinition<string, string, string> DefaultValueGreaterThanMaxValue = new ErrorDefinition<string, string, string>
            (
                errorCode: 90008,
                name: "DefaultValueGreaterThanMaxValue",
                type: ErrorType.Validation,
                ErrorParameterKey.Code,
                ErrorParameterKey.MaxValue,
                ErrorParameterKey.Value
            );

            /// <summary>
            /// The same order as 90008, with the minimum in second place.
            /// </summary>
            public static readonly ErrorDefinition<string, string, string> DefaultValueLessThanMinValue = new ErrorDefinition<string, string, string>
            (
                errorCode: 90009,
                name: "DefaultValueLessThanMinValue",
                type: ErrorType.Validation,
                ErrorParameterKey.Code,
                ErrorParameterKey.MinValue,
                ErrorParameterKey.Value
            );

            /// <summary>
            /// Type comes first here, before Code and the default value, as in 90012 and 90013.
            /// </summary>
            public static readonly ErrorDefinition<string, string, string> DefaultValueInvalidDataType = new ErrorDefinition<string, string, string>
            (
                errorCode: 90010,
                name: "DefaultValueInvalidDataType",
                type: ErrorType.Validation,
                ErrorParameterKey.Type,
                ErrorParameterKey.Code,
                ErrorParameterKey.Value
            );

            /// <summary>
            /// PreviousValue is the bound before the change and MaxValue the new one; for a maximum
            /// lowered from 100 to 80, pass the code, "100", "80".
            /// </summary>
            public static readonly ErrorDefinition<string, string, string> MaxValueCannotBeMoreRestrictive = new ErrorDefinition<string, string, string>
            (
                errorCode: 90011,
                name: "MaxValueCannotBeMoreRestrictive",
                type: ErrorType.Validation,
                ErrorParameterKey.Code,
                ErrorParameterKey.PreviousValue,
                ErrorParameterKey.MaxValue
            );

            /// <summary>
            /// 90012 and 90013 share the Type, Code, bound order; only the key of the third value
            /// differs.
            /// </summary>
            public static readonly ErrorDefinition<string, string, string> MaxValueInvalidDataType = new ErrorDefinition<string, string, string>
            (
                errorCode: 90012,
                name: "MaxValueInvalidDataType",
                type: ErrorType.Validation,
                ErrorParameterKey.Type,
                ErrorParameterKey.Code,
                ErrorParameterKey.MaxValue
            );

            public static readonly ErrorDefinition<string, string, string> MinValueInvalidDataType = new ErrorDefinition<string, string, string>
            (
                errorCode: 90013,
                name: "MinValueInvalidDataType",
                type: ErrorType.Validation,
                ErrorParameterKey.Type,
                ErrorParameterKey.Code,
                ErrorParameterKey.MinValue
            );

            /// <summary>
            /// The minimum counterpart of 90011: raising a minimum from 0 to 10 passes the code,
            /// "0", "10".
            /// </summary>
            public static readonly ErrorDefinition<string, string, string> MinValueCannotBeMoreRestrictive = new ErrorDefinition<string, string, string>
            (
                errorCode: 90014,
                name: "MinValueCannotBeMoreRestrictive",
                type: ErrorType.Validation,
                ErrorParameterKey.Code,
                ErrorParameterKey.PreviousValue,
                ErrorParameterKey.MinValue
           );


            /// <summary>
            /// Minimum before maximum after the code; for min 10 and max 5 pass the code, "10",
            /// "5".
            /// </summary>
            public static readonly ErrorDefinition<string, string, string> MinValueGreaterThanMaxValue = new ErrorDefinition<string, string, string>
            (
                errorCode: 90015,
                name: "MinValueGreaterThanMaxValue",
                type: ErrorType.Validation,
                ErrorParameterKey.Code,
                ErrorParameterKey.MinValue,
                ErrorParameterKey.MaxValue
            );

            /// <summary>
            /// Value comes before Code here, the reverse of 90007.
            /// </summary>
            public static readonly ErrorDefinition<string, string> PickListDefaultValueNotAPickListValue = new ErrorDefinition<string, string>
            (
                errorCode: 90016,
                name: "PickListDefaultValueNotAPickListValue",
                type: ErrorType.Validation,
                ErrorParameterKey.Value,
                ErrorParameterKey.Code
            );

            /// <summary>
            /// Carries only the variable's code.
            /// </summary>
            public static readonly ErrorDefinition<string> PickListNoPickListElements = new ErrorDefinition<string>
            (
                errorCode: 90017,
                name: "PickListNoPickListElements",
                type: ErrorType.Validation,
                ErrorParameterKey.Code
            );

            /// <summary>
            /// Length is an int and the last value; for a 12-character default against a length of
            /// 10, pass the default text, the code and 10.
            /// </summary>
            public static readonly ErrorDefinition<string, string, int> TextDefaultValueIsLongerThanMaxLength = new ErrorDefinition<string, string, int>
            (
                errorCode: 90018,
                name: "TextDefaultValueIsLongerThanMaxLength",
                type: ErrorType.Validation,
                ErrorParameterKey.Value,
                ErrorParameterKey.Code,
                ErrorParameterKey.Length
            );

            // We do not have a 90019 at this time ...

            public static readonly ErrorDefinition<string> TextLengthCannotBeDecreased = new ErrorDefinition<string>
            (
                errorCode: 90020,
                name: "TextLengthCannotBeDecreased",
                type: ErrorType.Validation,
                ErrorParameterKey.Code
            );

            /// <summary>
            /// MaxLength is the int ceiling; for a requested length of 500 over a ceiling of 255
            /// pass the code and 255.
            /// </summary>
            public static readonly ErrorDefinition<string, int> TextLengthIsGreaterThanMaxLength = new ErrorDefinition<string, int>
            (
                errorCode: 90021,
                name: "TextLengthIsGreaterThanMaxLength",
                type: ErrorType.Validation,
                ErrorParameterKey.Code,
                ErrorParameterKey.MaxLength
            );

            /// <summary>
            /// Carries only the code, with no minimum, unlike 90021 which carries its ceiling.
            /// </summary>
            public static readonly ErrorDefinition<string> TextLengthIsLessThanMinLength = new ErrorDefinition<string>
            (
                errorCode: 90022,
                name: "TextLengthIsLessThanMinLength",
                type: ErrorType.Validation,
                ErrorParameterKey.Code
            );
        }
    }
}
