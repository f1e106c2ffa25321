/*
 * Appends an exception report to a log file and, when a sender address is set, also emails an HTML
 * report built from the same message and exception. Run is the entry point that Logger starts on a
 * new thread. It writes the file entry before trying email, logs a failed send to the same file,
 * and swallows every other failure, so no exception escapes Run.
 */
using System;
using System.Web;
using CymeVik.Common.Core.Email;
using CymeVik.Common.Core.Utils;


namespace CymeVik.Common.Core.Exceptions
{
	public class ExceptionLogger
	{
		private readonly string _fromEmailAddress;
		private readonly Exception _exception;
		private readonly HttpRequest _request;
		private readonly string _logFileName;
		private readonly string _message;

		/// <summary>
		/// This overload leaves the request and sender address unset, for callers that only log to
		/// the file.
		/// </summary>
		public ExceptionLogger(string message, Exception exception, string logFileName)
		{
			_exception = exception;
			_logFileName = logFileName;
			_message = message;
		}

		public ExceptionLogger(HttpRequest request, string fromEmailAddress, string message, Exception exception, string logFileName)
		{
			_request = request;
			_fromEmailAddress = fromEmailAddress;
			_exception = exception;
			_logFileName = logFileName;
			_message = message;
		}

		public void Run()
		{
			try
			{
				var formatter = new LogFileExceptionFormatter(_message, _exception);
				FileUtils.AppendToFile(_logFileName, formatter.Format());

				try
				{
					if (!StringUtils.IsEmpty(_fromEmailAddress))
					{
						var f = new EmailExceptionFormatter(_request, _message, _exception);
						string fromAddress = "support@machine.example";
						if (!StringUtils.IsEmpty(_fromEmailAddress))
						{
							fromAddress = _fromEmailAddress;
						}
						var email = new EmailMessage
									{
										To = "errors@vendor.example",
										From = fromAddress,
										Subject = "Unhandled Exception",
										HtmlBody = f.Format()
									};
						email.Send();
					}
				}
				catch (Exception e)
				{
					// A failed send is recorded as a separate entry in the same file; the original
					// entry was already written above.
					var logFormatter = new LogFileExceptionFormatter("Could not send email.", e);
					FileUtils.AppendToFile(_logFileName, logFormatter.Format());
				}
			}
			catch
			{
			}
		}
	}
}
