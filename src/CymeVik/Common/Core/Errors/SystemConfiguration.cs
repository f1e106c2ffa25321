/*
 * Holds the 79xxx system-configuration errors, 79001 to 79006, on a nested SystemConfiguration
 * class built once by static initializers. The first three concern Windows sign-in and are typed
 * NotAuthorized; the last three concern host names and SMTP settings and are typed Validation.
 */
using System.Linq;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Common.Core.Errors
{
    // 79xxx Errors are from system configuration.
    public partial class ErrorDefinition
    {
        public static class SystemConfiguration
        {
            public static readonly ErrorDefinition InvalidWindowsCredentials = new ErrorDefinition
            (
                errorCode: 79001,
                name: "InvalidWindowsCredentials",
                type: ErrorType.NotAuthorized 
            );

            public static readonly ErrorDefinition UserNotWindowsAdmin = new ErrorDefinition
            (
                errorCode: 79002,
                name: "UserNotWindowsAdmin",
                type: ErrorType.NotAuthorized
            );

            /// <summary>
            /// The int goes under the ErrorCode key and is separate from this definition's own
            /// code, 79003; for a failed login that returned 42, pass 42.
            /// </summary>
            public static readonly ErrorDefinition<int> WindowsLoginFailed = new ErrorDefinition<int>
            (
                errorCode: 79003,
                name: "WindowsLoginFailed",
                type: ErrorType.NotAuthorized,
                ErrorParameterKey.ErrorCode
            );

            /// <summary>
            /// 79004 and 79005 each carry the rejected name as one string and differ only by code
            /// and name.
            /// </summary>
            public static readonly ErrorDefinition<string> InvalidHostName = new ErrorDefinition<string>
            (
                errorCode: 79004,
                name: "InvalidHostName",
                type: ErrorType.Validation,
                ErrorParameterKey.Name
            );

            public static readonly ErrorDefinition<string> InvalidPortalHostName = new ErrorDefinition<string>
            (
                errorCode: 79005,
                name: "InvalidPortalHostName",
                type: ErrorType.Validation,
                ErrorParameterKey.Name
            );

            /// <summary>
            /// Carries a message string under ErrorMessage, not the settings themselves.
            /// </summary>
            public static readonly ErrorDefinition<string> InvalidSmtpConfiguration = new ErrorDefinition<string>
            (
               errorCode: 79006,
               name: "InvalidSmtpConfiguration",
               type: ErrorType.Validation,
               ErrorParameterKey.ErrorMessage
            );
        }
    }
}
