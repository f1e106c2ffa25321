/*
 * Collects log output in memory: each message and its exception are formatted by
 * LogFileExceptionFormatter and appended, in call order, to one StringBuilder that callers read
 * through Log.
 */
using System;
using System.Text;
using CymeVik.Common.Core.Exceptions;

namespace CymeVik.Common.Core
{
    public class MemoryLogger : Logger
    {
        public StringBuilder Log
        {
            get
            {
                return _log;
            }
        }

        private StringBuilder _log = new StringBuilder();

        protected override void LogMessageInNewThread(string message, Exception e)
        {
            LogFileExceptionFormatter formatter = new LogFileExceptionFormatter(message, e);
            // No separator is added between entries here; whatever the formatter returns is
            // appended as is.
            Log.Append(formatter.Format());
        }
    }
}
