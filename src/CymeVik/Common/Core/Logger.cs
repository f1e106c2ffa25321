/*
 * Writes log entries to one file on background threads. Each Log call creates an ExceptionLogger
 * and starts a new thread to run it, so the call returns at once and entries from close calls may
 * land in the file in a different order. LogAndEmail also passes the current HTTP request and a
 * sender address, so the report is emailed as well.
 */
using System;
using System.IO;
using CymeVik.Common.Core.Exceptions;
using System.Threading;
using System.Web;

namespace CymeVik.Common.Core
{
	public class Logger
	{
		private readonly string _logFileName;

		public bool IsLogAccessible
		{
			get
			{
				try
				{
					// File.OpenWrite creates the file when it is missing, so this check can leave
					// an empty log file behind.
					FileStream fstream = File.OpenWrite(_logFileName);
					fstream.Close();
					return true;
				}
				catch
				{
					return false;
				}
			}
		}

		public string LogFileName
		{
			get { return _logFileName; }
		}

		public Logger(string logFileName)
		{
			_logFileName = logFileName;
		}

		protected Logger()
		{
		}

		public void Clear()
		{
			if (File.Exists(_logFileName))
			{
				File.Delete(_logFileName);
			}
		}

		public void Log(string message)
		{
			LogMessageInNewThread(message, null);
		}

		public void Log(Exception exception)
		{
			LogMessageInNewThread(null, exception);
		}

		public void Log(string message, Exception exception)
		{
			LogMessageInNewThread(message, exception);
		}

		public void LogAndEmail(Exception exception, string fromEmailAddress)
		{
			try
			{
				// HttpContext.Current is null outside a web request; the resulting exception is
				// swallowed below, so nothing is logged in that case.
				var ex = new ExceptionLogger(HttpContext.Current.Request,
											 fromEmailAddress,
											 null,
											 exception,
											 _logFileName);
				StartThread(ex);
			}
			catch
			{
			}
		}

		protected virtual void LogMessageInNewThread(string message, Exception e)
		{
			var logger = new ExceptionLogger(message, e, _logFileName);
			StartThread(logger);
		}

		private static void StartThread(ExceptionLogger logger)
		{
			// Failures to create or start the thread are ignored and the thread is never joined,
			// so the caller cannot tell whether the entry was written.
			try
			{
				var starter = new ThreadStart(logger.Run);
				var thread = new Thread(starter);
				thread.Start();
			}
			catch
			{
			}
		}
	}
}
