using System.Linq;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Common.Core.Errors
{
    // 80xxx Errors are from user errors.
    public partial class ErrorDefinition
    {
        /// <summary>
        /// 80xxx codes are for user details.
        /// </summary>
        public static class User
        {
            /// <summary>
            /// The email address comes first, then the field it came from.
            /// </summary>
            public static readonly ErrorDefinition<string, string> InvalidEmailFormat = new ErrorDefinition<string, string>
            (
                errorCode: 80001,
                name: "InvalidEmailFormat",
                type: ErrorType.Validation,
                ErrorParameterKey.EmailAddress,
                ErrorParameterKey.FieldName
            );

            /// <summary>
            /// The IP address text comes first, then the field it came from.
            /// </summary>
            public static readonly ErrorDefinition<string, string> InvalidIpAddressFormat = new ErrorDefinition<string, string>
            (
                errorCode: 80002,
                name: "InvalidIpAddressFormat",
                type: ErrorType.Validation,
                ErrorParameterKey.IpAddress,
                ErrorParameterKey.FieldName
            );

            /// <summary>
            /// A customer of the user requires multi-factor authentication, so it cannot be turned
            /// off.
            /// </summary>
            public static readonly ErrorDefinition CannotModifyMultiFactorAuthentication = new ErrorDefinition
            (
                errorCode: 80003,
                name: "CannotModifyMultiFactorAuthentication",
                type: ErrorType.Validation
            );
        }
    }
}
