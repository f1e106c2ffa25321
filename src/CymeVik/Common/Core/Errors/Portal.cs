/*
 * Holds the 40xxx portal errors, 40001 to 40006, all of type Validation, on a nested Portal class
 * built once by its static initializers. Each carries one or two values whose order follows the
 * key list, mostly a name or field first and the detail second.
 */
using System;
using System.Linq;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Common.Core.Errors
{
    // 40xxx Errors are from portals.
    public partial class ErrorDefinition
    {
        public static class Portal
        {
            public static readonly ErrorDefinition<string> FileNotAPortal = new ErrorDefinition<string>
            (
                errorCode: 40001,
                name: "FileNotAPortal",
                type: ErrorType.Validation,
                ErrorParameterKey.FileName
            );

            public static readonly ErrorDefinition<string> InvalidImportAction = new ErrorDefinition<string>
            (
                errorCode: 40002,
                name: "InvalidImportAction",
                type: ErrorType.Validation,
                ErrorParameterKey.Action
            );

            /// <summary>
            /// Name then Type, both strings, so the types do not guard their order.
            /// </summary>
            public static readonly ErrorDefinition<string, string> MissingEmailTemplateType = new ErrorDefinition<string, string>
            (
                errorCode: 40003,
                name: "MissingEmailTemplateType",
                type: ErrorType.Validation,
                ErrorParameterKey.Name,
                ErrorParameterKey.Type
            );

            /// <summary>
            /// Name as a string then Id as an int; for a default already held by record 12 named
            /// "Main", pass "Main" and 12.
            /// </summary>
            public static readonly ErrorDefinition<string, int> DefaultExists = new ErrorDefinition<string, int>
            (
                errorCode: 40004,
                name: "DefaultExists",
                type: ErrorType.Validation,
                ErrorParameterKey.Name,
                ErrorParameterKey.Id
            );

            /// <summary>
            /// 40005 and 40006 both put the field name first; the subdomain check carries the
            /// rejected text under Code, the FQDN check under Value.
            /// </summary>
            public static readonly ErrorDefinition<string, string> InvalidSubDomain = new ErrorDefinition<string, string>
            (
                errorCode: 40005,
                name: "InvalidSubDomain",
                type: ErrorType.Validation,
                ErrorParameterKey.FieldName,
                ErrorParameterKey.Code
            );

            public static readonly ErrorDefinition<string, string> InvalidFqdn = new ErrorDefinition<string, string>
            (
                errorCode: 40006,
                name: "InvalidFqdn",
                type: ErrorType.Validation,
                ErrorParameterKey.FieldName,
                ErrorParameterKey.Value
            );
        }
    }
}
