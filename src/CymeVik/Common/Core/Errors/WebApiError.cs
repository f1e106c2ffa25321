using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace CymeVik.Common.Core.Errors
{
    public class WebApiError
    {
        /// <summary>
        /// Numeric form of Error, taken from the enum value, so renumbering an enum member changes
        /// this code and the help link.
        /// </summary>
        public int Code
        {
            get { return (int) Error; }
        }

        /// <summary>
        /// Serialized by name rather than number, so renaming an enum member changes the JSON
        /// output.
        /// </summary>
        [JsonConverter(typeof (StringEnumConverter))]
        public WebApiErrorCode Error { get; protected set; }

        public string HelpUrl
        {
            // Built from Code on each read, e.g. code 2030 ends the link with "/errors/2030".
            get { return "http://wiki.errorhelp.example/errors/" + Code; }
        }

        /// <summary>
        /// Gets a list of additional details about the error.
        /// </summary>
        public IDictionary<WebApiErrorDetailKey, Object> Details { get; protected set; }

        /// <summary>
        /// Creates an API error instance with a single error code with no
        /// additional details.
        /// </summary>
        public WebApiError(WebApiErrorCode error)
        {
            Error = error;
            Details = new Dictionary<WebApiErrorDetailKey, Object>();
        }

        /// <summary>
        /// Creates an API error instance with a single error code with
        /// one key-value pair of details.
        /// </summary>
        public WebApiError(WebApiErrorCode error, WebApiErrorDetailKey key, Object value)
        {
            Error = error;
            Details = new Dictionary<WebApiErrorDetailKey, Object>();
            // Add throws if the key is already present; with a new dictionary that cannot happen
            // here.
            Details.Add(key, value);
        }

        /// <summary>
        /// Default constructor for JSON deserialization.
        /// </summary>
        protected WebApiError()
        {
        } 
    }
}
