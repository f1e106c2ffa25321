/*
 * Creates Logger instances by log type. Database and unit-test logs go to files in the system temp
 * folder, while web application and error logs go to the log directory taken from
 * ApplicationContext settings. A type with no matching case returns null.
 */
using CymeVik.Common.Core.Applications;
using System.IO;

namespace CymeVik.Common.Core
{
	public class LogFactory
	{
		private const string WebApplicationLogFile = "CymeVik.log";
		private const string WebErrorLogFile = "CymeVikError.log";

		private LogFactory()
		{
		}

		public static Logger GetApplicationLogger(LogType logType)
		{
			switch (logType)
			{
				case (LogType.DataBase):
					return new Logger(Path.Combine(Path.GetTempPath(), "CymeVikDatabase.log"));
				case (LogType.Web):
					string path = ApplicationContext.CymeVikDbSettings.LogDirectory;
					return new Logger(path + "\\" + WebApplicationLogFile);
			}
			// Any type other than DataBase or Web, such as UnitTest, gets null from this method.
			return null;
		}

		/// <summary>
		/// The web application's log.
		/// </summary>
		public static Logger GetApplicationLogger()
		{
			return GetApplicationLogger(LogType.Web);
		}

		public static Logger GetErrorLogger(LogType logType)
		{
			switch (logType)
			{
				case (LogType.Web):
					string path = ApplicationContext.CymeVikDbSettings.LogDirectory;
					return new Logger(path + "\\" + WebErrorLogFile);
				case (LogType.UnitTest):
					return new Logger(Path.Combine(Path.GetTempPath(), "CymeVikUnitTestError.log"));
			}
			// DataBase has no error log here and gets null.
			return null;
		}

		/// <summary>
		/// The web application's error log.
		/// </summary>
		public static Logger GetErrorLogger()
		{
			return GetErrorLogger(LogType.Web);
		}
	}
}
