using NLog;

namespace CymeVik.Common.Core
{
    /// <summary>
    /// Named loggers created once by the static constructor; NLog configuration must define rules
    /// for these names.
    /// </summary>
    public static class Loggers
    {
        public static NLog.Logger Application { get; private set; }

        public static NLog.Logger Error { get; private set; }

		public static NLog.Logger WebApi { get; private set; }

		/// <summary>
		/// For failures that need attention soon (database faults, failed reward orders).
		/// </summary>
		public static NLog.Logger HighPriority { get; private set; }

		static Loggers()
        {
            Application = LogManager.GetLogger("Application");
            Error = LogManager.GetLogger("Error");
			WebApi = LogManager.GetLogger("WebApiLog");
			HighPriority = LogManager.GetLogger("HighPriority");
        }
    }
}
