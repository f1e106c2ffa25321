/*
 * Holds the 16xxx email-request errors, three Validation definitions created once when the nested
 * EmailRequest class is first used. Each carries one string under one key, and the key alone shows
 * which value to pass.
 */
using System.Linq;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Common.Core.Errors
{
    // 16xxx Errors are from email requests (usually Reports not Portal emails which are also
    // email requests though ... )
    public partial class ErrorDefinition
    {
        public static class EmailRequest
        {
            /// <summary>
            /// Carries the ReferenceId, while 16002 and 16003 carry the Name key instead, so the
            /// caller passes a different kind of string for each of the three.
            /// </summary>
            public static readonly ErrorDefinition<string> SubjectWithNoUserAccount = new ErrorDefinition<string>
            (
                errorCode: 16001,
                name: "SubjectWithNoUserAccount",
                type: ErrorType.Validation,
                ErrorParameterKey.ReferenceId
            );

            public static readonly ErrorDefinition<string> UserAccountIsInactive = new ErrorDefinition<string>
            (
                errorCode: 16002,
                name: "UserAccountIsInactive",
                type: ErrorType.Validation,
                ErrorParameterKey.Name
            );

            public static readonly ErrorDefinition<string> UserAccountWithNoEmailAddress = new ErrorDefinition<string>
            (
                errorCode: 16003,
                name: "UserAccountWithNoEmailAddress",
                type: ErrorType.Validation,
                ErrorParameterKey.Name
            );
        }
    }
}
