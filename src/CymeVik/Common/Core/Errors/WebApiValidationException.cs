/*
 * Makes the protected list-of-errors constructor public for validation failures.
 */
using System.Collections.Generic;

namespace CymeVik.Common.Core.Errors
{
    public class WebApiValidationException : WebApiErrorException
    {
        public WebApiValidationException(IList<WebApiError> errors) : base(errors)
        {
        }
    }
}
