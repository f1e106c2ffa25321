/*
 * Carries the failing script text and, when the engine reports them, the line and column of the
 * script error. The message-based constructor leaves LineNumber and ColumnNumber at 0, and the
 * other constructor takes its message from the inner exception.
 */
using System;

namespace CymeVik.Common.Scripting
{
    public class ScriptingEngineExecutionException : Exception
    {
        public int ColumnNumber { get; set; }
        public int LineNumber { get; set; }
        public string Script { get; set; }

        public ScriptingEngineExecutionException(string message, string script, Exception exception)
            : base(message, exception)
        {
            Script = script;
        }

        public ScriptingEngineExecutionException(Exception exception, int lineNumber, int columnNumber, string script)
            : base(exception.Message, exception)
        {
            LineNumber = lineNumber;
            ColumnNumber = columnNumber;
            Script = script;
        }
    }
}
