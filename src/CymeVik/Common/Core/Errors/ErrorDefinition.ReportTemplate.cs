/*
 * Defines the 60xxx report-template errors, 60001 to 60010, all of type Validation, on a nested
 * ReportTemplate class built once by its static initializers. The code error and the encounter
 * collection alias error each come in three forms: with component and line, with component only,
 * and with the code alone, so a caller picks the form that matches how much position it knows. The
 * three script-block errors carry only a snippet of the script.
 */
using System.Linq;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Common.Core.Errors
{
    // 60xxx are from report templates.
    public partial class ErrorDefinition
    {
        public static class ReportTemplate
        {
            /// <summary>
            /// Takes no parameters, so the params array receives no keys and ParameterKeys is an
            /// empty array.
            /// </summary>
            public static readonly ErrorDefinition EncounterVariablesWithoutCommonIntervals = new ErrorDefinition
            (
                errorCode: 60001,
                name: "EncounterVariablesWithoutCommonIntervals",
                type: ErrorType.Validation
            );

            public static readonly ErrorDefinition<string, int, int> InvalidCode = new ErrorDefinition<string, int, int>
            (
                errorCode: 60002,
                name: "InvalidCode",
                type: ErrorType.Validation,
                ErrorParameterKey.Code,
                ErrorParameterKey.Component,
                ErrorParameterKey.Line
            );


            public static readonly ErrorDefinition<string, int> InvalidCodeNoLine = new ErrorDefinition<string, int>
            (
                errorCode: 60003,
                name: "JavaScriptValidationErrorNoLine",
                type: ErrorType.Validation,
                ErrorParameterKey.Code,
                ErrorParameterKey.Component
            );


            /// <summary>
            /// The fallback with the code alone, for when neither component nor line is known.
            /// </summary>
            public static readonly ErrorDefinition<string> InvalidCodeGeneric = new ErrorDefinition<string>
            (
                errorCode: 60004,
                name: "InvalidCode",
                type: ErrorType.Validation,
                ErrorParameterKey.Code
            );


            public static readonly ErrorDefinition<string, int, int> InvalidEncounterCollectionAlias = new ErrorDefinition<string, int, int>
            (
                errorCode: 60005,
                name: "InvalidEncounterCollectionAlias",
                type : ErrorType.Validation,
                ErrorParameterKey.Code,
                ErrorParameterKey.Component,
                ErrorParameterKey.Line
            );


            public static readonly ErrorDefinition<string, int> InvalidEncounterCollectionAliasNoLine = new ErrorDefinition<string, int>
            (
                errorCode: 60006,
                name: "InvalidEncounterCollectionAliasNoLine",
                type: ErrorType.Validation,
                ErrorParameterKey.Code,
                ErrorParameterKey.Component
            );


            public static readonly ErrorDefinition<string> InvalidEncounterCollectionAliasGeneric = new ErrorDefinition<string>
            (
                errorCode: 60007,
                name: "InvalidEncounterCollectionAliasGeneric",
                type: ErrorType.Validation,
                ErrorParameterKey.Code
            );


            /// <summary>
            /// 60008 to 60010 cover script markers that pair wrongly: a begin inside an open block,
            /// a begin never closed, and an end with no begin; each carries the snippet involved.
            /// </summary>
            public static readonly ErrorDefinition<string> ScriptBeginInsideScriptBlock = new ErrorDefinition<string>
            (
                errorCode: 60008,
                name: "ScriptBeginInsideScriptBlock",
                type: ErrorType.Validation,
                ErrorParameterKey.ScriptSnippet
            );


            public static readonly ErrorDefinition<string> ScriptBeginWithNoEndScript = new ErrorDefinition<string>
            (
                errorCode: 60009,
                name: "ScriptBeginWithNoEndScript",
                type: ErrorType.Validation,
                ErrorParameterKey.ScriptSnippet
            );


            public static readonly ErrorDefinition<string> ScriptEndWithNoBegin = new ErrorDefinition<string>
            (
                errorCode: 60010,
                name: "ScriptEndWithNoBegin",
                type: ErrorType.Validation,
                ErrorParameterKey.ScriptSnippet
            );
        }
    }
}
