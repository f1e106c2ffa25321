/*
 * Parse failure exception that hands its message, CymeVikError and ValidationMessage unchanged to
 * the CymeVikException constructor.
 */
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Common.Core.Validation;

namespace CymeVik.Core
{
    public sealed class ParseException : CymeVikException
    {
        public ParseException(string message, CymeVikError cymeVikError, ValidationMessage error) : base(message, cymeVikError, error)
        { }
    }
}
