/*
 * An exception that carries a list of CymeVikError values and builds its message from that list
 * before the constructor body runs. A single error is wrapped in a one-element array. The copying
 * constructor keeps the same list and message and chains the given exception as the inner
 * exception.
 */
using System;
using System.Collections.Generic;

namespace CymeVik.Common.Core.Errors
{
    public class WebApiException : Exception
    {
        public IList<CymeVikError> Errors { get; private set; }

        public WebApiException(CymeVikError error) : this(new[] { error })
        {
        }

        public WebApiException(IList<CymeVikError> errors) : base(CreateErrorMessage(errors))
        {
            Errors = errors;
        }

        public WebApiException(WebApiException exception) : base(exception.Message, exception)
        {
            Errors = exception.Errors;
        }

        /// <summary>
        /// Writes a count header followed by one line per error, using the error's ToString. For
        /// two errors this gives "2 errors encountered." and then two lines starting with " - ".
        /// Null or empty input returns a fixed text instead.
        /// </summary>
        private static string CreateErrorMessage(ICollection<CymeVikError> errors)
        {
            if (errors == null || errors.Count == 0)
            {
                return "No error supplied";
            }
            var returnString = errors.Count + " errors encountered." + Environment.NewLine;

            foreach (var cymeVikError in errors)
            {
                returnString += " - " + cymeVikError + Environment.NewLine;
            }

            return returnString;
        }
    }
}
