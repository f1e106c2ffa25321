using System;
using CymeVik.Common.Core.Exceptions;

namespace CymeVik.Common.Core.Utils
{
    /// <summary>
    /// This exception is for reporting serious unexpected conditions that
    /// may need to be communicated to the developer.
    /// </summary>
    public sealed class CodeException : CymeVikException
    {
        /// <summary>
        /// Reports an unexpected internal condition, tagged with the CodeError type.
        /// </summary>
        public CodeException(string message)
            : base(ExceptionErrorType.CodeError, message)
        {
        }

        public CodeException(string message, Exception innerException)
            : base(ExceptionErrorType.CodeError, message, innerException)
        {
        }
    }
}
