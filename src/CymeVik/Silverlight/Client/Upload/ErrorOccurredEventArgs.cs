/*
 * Event data wrapping the exception that ended an operation; only the constructor sets it.
 */
using System;

namespace CymeVik.Silverlight.Client.Upload
{
    public class ErrorOccurredEventArgs : EventArgs
    {
        public Exception Exception { get; private set; }

        public ErrorOccurredEventArgs(Exception exception)
        {
            Exception = exception;
        }
    }
}
