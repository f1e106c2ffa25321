/*
 * Carries either an action or an exception to event handlers; the empty constructor serves
 * Succeeded and Cancelled, which carry neither.
 */
using System;

namespace CymeVik.Common.Core.Db
{
    public class SqlScriptProcessorEventArgs : EventArgs
    {
        public SqlScriptProcessorAction Action { get; private set; }
        public Exception Error { get; private set; }

        public SqlScriptProcessorEventArgs()
        {
        }

        public SqlScriptProcessorEventArgs(Exception error)
        {
            Error = error;
        }

        public SqlScriptProcessorEventArgs(SqlScriptProcessorAction action)
        {
            Action = action;
        }
    }
}
