/*
 * Defines the 41xxx portal-page errors on a nested PortalPage class; all seven are Validation and
 * are built once by static initializers. Most lead with the page name and the function name, so a
 * caller reports which page and which function a problem sits in before any detail.
 */
using System;
using System.Linq;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Common.Core.Errors
{
    // 41xxx are from portal pages.
    public partial class ErrorDefinition
    {
        public static class PortalPage
        {
            /// <summary>
            /// Allowed is the int limit on parameters; for a function given 4 arguments where 3 are
            /// allowed, pass the page name, the function name and 3.
            /// </summary>
            public static readonly ErrorDefinition<string, string, int> FunctionHasTooManyParameters = new ErrorDefinition<string, string, int>
            (
                errorCode: 41001,
                name: "FunctionHasTooManyParameters",
                type: ErrorType.Validation,
                ErrorParameterKey.PortalPageName,
                ErrorParameterKey.FunctionName,
                ErrorParameterKey.Allowed
            );


            public static readonly ErrorDefinition<string, string> InvalidFunction = new ErrorDefinition<string, string>
            (
                errorCode: 41003,
                name: "InvalidFunction",
                type: ErrorType.Validation,
                ErrorParameterKey.PortalPageName, 
                ErrorParameterKey.FunctionName
            );

            /// <summary>
            /// Four strings: page, function, the value given and the expected type under Type; all
            /// are strings, so only their order tells them apart.
            /// </summary>
            public static readonly ErrorDefinition<string, string, string, string> InvalidParameterType = new ErrorDefinition<string, string, string, string>
            (
                errorCode: 41004,
                name: "InvalidParameterType",
                type: ErrorType.Validation,
                ErrorParameterKey.PortalPageName, 
                ErrorParameterKey.FunctionName,
                ErrorParameterKey.Value,
                ErrorParameterKey.Type
            );

            public static readonly ErrorDefinition<string, string> MissingParameter = new ErrorDefinition<string, string>
            (
                errorCode: 41005,
                name: "MissingParameter",
                type: ErrorType.Validation,
                ErrorParameterKey.PortalPageName, 
                ErrorParameterKey.FunctionName
            );

            /// <summary>
            /// Carries only the page's Name, not the parent that closed the loop.
            /// </summary>
            public static readonly ErrorDefinition<string> ParentCreatesCircularReference = new ErrorDefinition<string>
            (
                errorCode: 41006,
                name: "ParentCreatesCircularReference",
                type: ErrorType.Validation,
                ErrorParameterKey.Name
            );

            /// <summary>
            /// The parent's code comes before the page's own code; for page P2 pointing at a
            /// missing parent P9, pass "P9" then "P2".
            /// </summary>
            public static readonly ErrorDefinition<string, string> ParentPageNotFound = new ErrorDefinition<string, string>
            (
                errorCode: 41007,
                name: "ParentPageNotFound",
                type: ErrorType.Validation,
                ErrorParameterKey.ParentCode, 
                ErrorParameterKey.Code
            );

            /// <summary>
            /// A page with data entry must require authentication, itself or through its parent.
            /// </summary>
            public static readonly ErrorDefinition<string> InvalidAuthenticationForDataEntry = new ErrorDefinition<string>
            (
                errorCode: 41008,
                name: "InvalidAuthenticationForDataEntry",
                type: ErrorType.Validation,
                ErrorParameterKey.PortalPageName
            );
        }
    }
}
