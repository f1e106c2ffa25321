// Stand-in for ClearScript (namespace Microsoft.ClearScript): the errors a script run reports.
// Written for this project from the calls its code makes; it is not the vendor's code.
using System;

namespace Microsoft.ClearScript
{
    /// <summary>A script failed to compile or threw.</summary>
    public class ScriptEngineException : Exception
    {
        public ScriptEngineException(string message, string errorDetails, Exception innerException)
            : base(message, innerException)
        {
            ErrorDetails = errorDetails;
        }

        /// <summary>The error message followed by "at Script [n]:line:column -> source line".</summary>
        public string ErrorDetails { get; private set; }
    }

    /// <summary>A script run was stopped by ScriptEngine.Interrupt.</summary>
    public class ScriptInterruptedException : Exception
    {
        public ScriptInterruptedException()
            : base("Script execution interrupted by host")
        {
        }
    }
}
