/*
 * Plain record of one error: its message, an optional stack trace and when it happened.
 */
using System;

namespace CymeVik.Business.Batch
{
    public class ProcessingError
    {
        public string Error { get; set; }

        public string StackTrace { get; set; }

        public DateTime DateOccurred { get; set; }

        /// <summary>
        /// Copies the message and stack trace. DateOccurred stays DateTime.MinValue here and in the
        /// two-argument constructor; only the third constructor sets it.
        /// </summary>
        public ProcessingError(Exception exception)
        {
            Error = exception.Message;
            StackTrace = exception.StackTrace;
        }

        public ProcessingError(string error, string stackTrace = null)
        {
            Error = error;
            StackTrace = stackTrace;
        }

        public ProcessingError(string error, string stackTrace, DateTime dateOccurred)
        {
            Error = error;
            StackTrace = stackTrace;
            DateOccurred = dateOccurred;
        }
    }
}
