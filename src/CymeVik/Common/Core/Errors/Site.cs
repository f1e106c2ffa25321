/*
 * Declares one 70xxx site error, 70001, of type Validation; it carries two strings, the site's
 * Code first and its Name second.
 */
using System.Linq;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Common.Core.Errors
{
    // 70xxx Errors are from Site
    public partial class ErrorDefinition
    {
        public static class Site
        {
            public static readonly ErrorDefinition<string, string> DoesNotExist = new ErrorDefinition<string, string>
            (
                errorCode: 70001,
                name: "DoesNotExist",
                type: ErrorType.Validation,
                ErrorParameterKey.Code,
                ErrorParameterKey.Name
            );
        }
    }
}
