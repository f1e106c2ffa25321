using System.Linq;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Common.Core.Errors
{
    // 11xxx Errors are from conversations (messaging).
    public partial class ErrorDefinition
    {
        /// <summary>
        /// 11xxx codes are for conversations and their messages.
        /// </summary>
        public static class Conversation
        {
            /// <summary>
            /// A message needs text or at least one document.
            /// </summary>
            public static readonly ErrorDefinition MessageWithNoContent = new ErrorDefinition
            (
                errorCode: 11001,
                name: "MessageWithNoContent",
                type: ErrorType.Validation
            );
        }
    }
}
