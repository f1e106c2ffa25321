/*
 * Defines the single 17xxx email-template error, 17001, a Validation definition whose two string
 * values go in order: the Tag first, then the Type, matching its two type arguments.
 */
using System;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Common.Core.Errors
{
    // 17xxx Errors are related to email templates.
    public partial class ErrorDefinition
    {
        public static class EmailTemplate
        {
            public static readonly ErrorDefinition<string, string> HasInvalidTag = new ErrorDefinition<string, string>
            (
                errorCode: 17001,
                name: "HasInvalidTag",
                type: ErrorType.Validation,
                ErrorParameterKey.Tag,
                ErrorParameterKey.Type
            );
        }
    }
}
