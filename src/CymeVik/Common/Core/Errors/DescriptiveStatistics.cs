/*
 * Declares the descriptive-statistics errors 8001 to 8004 as static readonly definitions on a
 * nested class of the partial ErrorDefinition. Each is created once with a code, a name, the
 * Validation type and ordered parameter keys. Callers pick a field and supply values in the order
 * the type arguments give, which here match the key list one for one.
 */
using CymeVik.Common.Core.Enums;

namespace CymeVik.Common.Core.Errors
{
    // 8xxx Errors appear to be associated with
    // descriptive statistics currently.
    public partial class ErrorDefinition
    {
        public static class DescriptiveStatistics
        {
            public static readonly ErrorDefinition<string> InvalidFormat = new ErrorDefinition<string>
            (
                errorCode: 8001,
                name: "InvalidFormat",
                type: ErrorType.Validation,
                ErrorParameterKey.InvalidSymbols
            );

            public static readonly ErrorDefinition<string, string> InvalidMethodForVariableType = new ErrorDefinition<string, string>
            (
                errorCode: 8002,
                name: "InvalidMethodForVariableType",
                type: ErrorType.Validation,
                ErrorParameterKey.InvalidSymbols,
                ErrorParameterKey.VariableType
            );

            /// <summary>
            /// 8003 and 8004 are opposite checks on grouping and take the same single
            /// InvalidSymbols string, so only the code and the name tell them apart.
            /// </summary>
            public static readonly ErrorDefinition<string> MethodRequiresGrouping = new ErrorDefinition<string>
            (
                errorCode: 8003,
                name: "MethodRequiresGrouping",
                type: ErrorType.Validation,
                ErrorParameterKey.InvalidSymbols
            );

            public static readonly ErrorDefinition<string> MethodCannotHaveGrouping = new ErrorDefinition<string>
            (
                errorCode: 8004,
                name: "MethodCannotHaveGrouping",
                type: ErrorType.Validation,
                ErrorParameterKey.InvalidSymbols
            );
        }
    }
}
