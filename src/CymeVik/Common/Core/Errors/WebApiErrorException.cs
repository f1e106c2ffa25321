using System;
using System.Collections.Generic;

namespace CymeVik.Common.Core.Errors
{
    public class WebApiErrorException : Exception
    { 
        /// <summary>
        /// Gets a list of errors that occurred.
        /// </summary>
        public IList<WebApiError> Errors { get; private set; }

        /// <summary>
        /// Protected, so only subclasses can be thrown; the list is kept as passed, without a null
        /// check or copy.
        /// </summary>
        protected WebApiErrorException(IList<WebApiError> errors)
        {
            Errors = errors;
        }
    }
}
