namespace CymeVik.Common.Core.Utils
{
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// When in the development environment, different than when the application is installed, we
    /// need to reference certain files and folders from the cymevik root folder
    /// </summary>
    public static class DevelopmentEnvironment
    {
        private const string BIN_FOLDER = @"\bin";

        private const string ERROR_LOG_FILE = @"\Projects\CymeVik.Web\error.log";

        private const string REPORT_FOLDER = @"\Projects\Reports";

        private const string SQL_FOLDER = @"\Database\sql";

        private const string WINDOWS_SERVICE_FOLDER = @"\Projects\CymeVikService\bin\debug";

        private static readonly string _errorLogFile;
        private static readonly string _reportFolder;
        
        private static readonly string _cymeVikRoot;

        public static string BinFolder
        {
            get { return _cymeVikRoot + BIN_FOLDER; }
        }

        public static string ErrorLogFile
        {
            get { return _errorLogFile; }
        }

        public static string ReportFolder
        {
            get { return _reportFolder; }
        }

        public static string SqlFolder
        {
            get { return _cymeVikRoot + SQL_FOLDER; }
        }

        public static string CymeVikRoot
        {
            get { return _cymeVikRoot; }
        }

        public static string WindowsServiceFolder
        {
            get { return _cymeVikRoot + WINDOWS_SERVICE_FOLDER; }
        }

        /// <summary>
        /// The root is fixed once per process; all paths below are built from it.
        /// </summary>
        static DevelopmentEnvironment()
        {
            _cymeVikRoot = GetCymeVikRootPath();
            _errorLogFile = _cymeVikRoot + ERROR_LOG_FILE;
            _reportFolder = _cymeVikRoot + REPORT_FOLDER;
        }

        private static string GetCymeVikRootPath()
        {
            string exePath = Application.ExecutablePath;
            // Needs "CymeVik", case-sensitive, in the executable path; the root is the path up
            // to the end of the first folder whose name starts with it, e.g.
            // "C:\src\CymeVik\bin\app.exe" gives "C:\src\CymeVik".
            int startIndex = exePath.IndexOf("CymeVik");
            int endIndex = exePath.IndexOf("\\", startIndex + 1);
            string path = exePath.Substring(0, endIndex);

            // An empty result means the executable path starts with the marker itself.
            if (path.Length == 0)
            {
                throw new Exception(
                    "Using the DevelopmentEnvironment class is not allowed inside the webapp.");
            }
            return path;
        }
    }
}
