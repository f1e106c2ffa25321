/*
 * Declares one 52xxx query error, 52001, of type Validation; it takes no parameters, so its key
 * array is empty.
 */
using System.Linq;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Common.Core.Errors
{
    // 52xxx Errors are from queries.
    public partial class ErrorDefinition
    {
        public static class Query
        {
            public static readonly ErrorDefinition CommentRequired = new ErrorDefinition
            (
                errorCode: 52001,
                name: "CommentRequired",
                type: ErrorType.Validation
            );
        }
    }
}
