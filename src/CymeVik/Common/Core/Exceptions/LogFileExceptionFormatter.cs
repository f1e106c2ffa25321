/*
 * Turns a message and an optional exception into a plain-text log entry. The entry carries a
 * timestamp, the message and stack trace of each exception down the inner-exception chain, and any
 * extended message from the first CymeVikException in that chain. EmailExceptionFormatter derives
 * from this class and reuses its public members.
 */
using System;
using System.Text;

namespace CymeVik.Common.Core.Exceptions
{
	public class LogFileExceptionFormatter
	{
		private readonly Exception _exception;
		private readonly string _message;

		public LogFileExceptionFormatter(string message, Exception exception)
		{
			_exception = exception;
			_message = message;
		}

		public Exception Exception
		{
			get { return _exception; }
		}

		public string ExtendedMessage
		{
			get
			{
				if (_exception == null)
					return "";
				// CymeVikException yields null when no exception in the chain has that type, and
				// the result then falls through to an empty string.
				var s = CymeVikException;
				if (s != null && s.GetExtendedMessage() != null)
					return s.GetExtendedMessage();
				return "";
			}
		}

		public string StackTrace
		{
			get
			{
				Exception currentException = _exception;
				var sb = new StringBuilder();
				// Walks from the outer exception inward, writing each message in brackets, its
				// stack trace and a blank line; a null exception gives an empty string.
				while (currentException != null)
				{
					sb.AppendFormat("[{0}]", currentException.Message);
					sb.Append("\r\n");
					sb.Append(currentException.StackTrace);
					sb.Append("\r\n");
					sb.Append("\r\n");
					currentException = currentException.InnerException;
				}
				return sb.ToString();
			}
		}

		public CymeVikException CymeVikException
		{
			get
			{
				// Throws NullReferenceException when no exception was given, which is why
				// ExtendedMessage checks for null first. The loop stops at the first
				// CymeVikException or at the innermost exception, and the as cast then tests that
				// one.
				Exception currentException = _exception;
				while (currentException.InnerException != null)
				{
					if (currentException is CymeVikException)
						break;
					currentException = currentException.InnerException;
				}
				return currentException as CymeVikException;
			}
		}

		public virtual string Format()
		{
			// A message alone gives one timestamped line. Any exception gives a multi-line block
			// ending in a dashed separator, and so does a null message with a null exception,
			// whose Exception section is then empty.
			if (_message != null && _exception == null)
			{
				return string.Format("[{0}] {1}", DateTime.Now.ToString("f"), _message);
			}
			else
			{
				var sbMessage = new StringBuilder();
				sbMessage.AppendFormat("Log Entry: [{0}]", DateTime.Now.ToString("f"));
				sbMessage.Append("\r\n");
				sbMessage.Append("\r\n");
				if (_message != null)
				{
					sbMessage.AppendFormat("Message: [{0}] {1}", DateTime.Now.ToString("f"), _message);
					sbMessage.Append("\r\n");
					sbMessage.Append("\r\n");
				}
				sbMessage.Append("Exception:");
				sbMessage.Append("\r\n");
				sbMessage.Append(StackTrace);
				sbMessage.Append(ExtendedMessage);
				sbMessage.Append("--------------------------------------------------------------------------------------------------------------------------------------------");
				return sbMessage.ToString();
			}
		}
	}
}
