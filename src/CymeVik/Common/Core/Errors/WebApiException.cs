/*
 * An exception carrying a list of CymeVikErrors. The base Message is built once from that list at
 * construction, one line per error using its ToString.
 */
using System;
using System.Collections.Generic;
using System.Net.Http.Headers;

namespace CymeVik.Common.Core.Errors
{
    public class WebApiException : Exception
    {
        public IList<CymeVikError> Errors { get; }
        
        public IList<CookieHeaderValue> CookiesToIncludeInResponse { get; set; }

        public WebApiException(CymeVikError error)
            : this(new[] {error})
        {}

        /// <summary>
        /// The list is stored as given, so later changes to it show in Errors but not in Message. A
        /// null or empty list gives "No error supplied".
        /// </summary>
        public WebApiException(IList<CymeVikError> errors)
            : base(CreateErrorMessage(errors))
        {
            Errors = errors;
        }

        /// <summary>
        /// Wraps another WebApiException as InnerException and reuses its message and its Errors
        /// list; CookiesToIncludeInResponse is not carried over.
        /// </summary>
        public WebApiException(WebApiException exception)
            : base(exception.Message, exception)
        {
            Errors = exception.Errors;
        }

        private static string CreateErrorMessage(ICollection<CymeVikError> errors)
        {
            if (errors == null || errors.Count == 0)
            {
                return "No error supplied";
            }

            // The count has no singular form, so one error gives "1 errors encountered." followed
            // by " - Error {Code = ...}" on its own line.
            var message = errors.Count + " errors encountered." + Environment.NewLine;
            foreach (var error in errors)
            {
                message += " - " + error + Environment.NewLine;
            }

            return message;
        }
    }
}
