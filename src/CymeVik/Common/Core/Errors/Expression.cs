/*
 * Holds the 20xxx expression errors, 20001 to 20010, on a nested Expression class whose
 * definitions are built once. All are Validation except JavaScriptExecutionError, which is an
 * UnexpectedError that also carries the exception. The JavaScript validation errors come in three
 * forms that drop the line and then the component as less position is known.
 */
using System;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Common.Core.Errors
{
    // 20xxx Revolves around expressions.
    public partial class ErrorDefinition
    {
        public static class Expression
        {
            /// <summary>
            /// 20001, 20002 and 20006 take no parameters, so their key arrays are empty and the
            /// message can name no value.
            /// </summary>
            public static readonly ErrorDefinition UserDefinedFunctionButNoExpression = new ErrorDefinition
            (
                errorCode: 20001,
                name: "UserDefinedFunctionButNoExpression",
                type: ErrorType.Validation
            );

            public static readonly ErrorDefinition ExpressionWithSemiColon = new ErrorDefinition
            (
                errorCode: 20002,
                name: "ExpressionWithSemiColon",
                type: ErrorType.Validation
            );

            public static readonly ErrorDefinition<string> InvalidCodeOrInactiveVariable = new ErrorDefinition<string>
            (
                errorCode: 20003,
                name: "InvalidCodeOrInactiveVariable",
                type: ErrorType.Validation,
                ErrorParameterKey.Code
            );

            /// <summary>
            /// Carries a CodeList string, not a single Code, so several codes go in one text value.
            /// </summary>
            public static readonly ErrorDefinition<string> ExpressionWithValueBeingSet = new ErrorDefinition<string>
            (
                errorCode: 20004,
                name: "ExpressionWithValueBeingSet",
                type: ErrorType.Validation,
                ErrorParameterKey.CodeList
            );

            public static readonly ErrorDefinition<string> ExpressionSetsValueOfNumericCalculation = new ErrorDefinition<string>
            (
                errorCode: 20005,
                name: "ExpressionSetsValueOfNumericCalculation",
                type: ErrorType.Validation,
                ErrorParameterKey.Code
            );

            public static readonly ErrorDefinition ExpressionWithDoubleQuote = new ErrorDefinition
            (
                errorCode: 20006,
                name: "ExpressionWithDoubleQuote",
                type: ErrorType.Validation
            );

            public static readonly ErrorDefinition<string, int, int> JavaScriptValidationError = new ErrorDefinition<string, int, int>
            (
                errorCode: 20007,
                name: "JavaScriptValidationError",
                type: ErrorType.Validation,
                ErrorParameterKey.ErrorMessage,
                ErrorParameterKey.Component,
                ErrorParameterKey.Line
            );

            public static readonly ErrorDefinition<string, int> JavaScriptValidationErrorNoLine = new ErrorDefinition<string, int>
            (
                errorCode: 20008,
                name: "JavaScriptValidationErrorNoLine",
                type: ErrorType.Validation,
                ErrorParameterKey.ErrorMessage,
                ErrorParameterKey.Component
            );

            public static readonly ErrorDefinition<string> JavaScriptValidationErrorGeneric = new ErrorDefinition<string>
            (
                errorCode: 20009,
                name: "JavaScriptValidationErrorGeneric",
                type: ErrorType.Validation,
                ErrorParameterKey.ErrorMessage
            );

            /// <summary>
            /// Four values in order: the exception, the report name, the message and the script
            /// snippet; its UnexpectedError type sets it apart from the Validation errors above it.
            /// </summary>
            public static readonly ErrorDefinition<Exception, string, string, string> JavaScriptExecutionError = new ErrorDefinition<Exception, string, string, string>
            (
                errorCode: 20010,
                name: "JavaScriptExecutionError",
                type: ErrorType.UnexpectedError,
                ErrorParameterKey.Exception,
                ErrorParameterKey.ReportName,
                ErrorParameterKey.ErrorMessage,
                ErrorParameterKey.ScriptSnippet
            );
        }
    }
}
