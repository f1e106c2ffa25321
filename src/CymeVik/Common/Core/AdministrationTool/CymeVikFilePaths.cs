/*
 * Resolves where the administration tool finds its SQL scripts and Windows service files. Each
 * property checks a relative directory against the process's current directory and falls back to a
 * DevelopmentEnvironment folder when that directory is absent. Every read re-checks the disk, so
 * results follow the current directory at the moment of the call.
 */
using System.IO;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Common.Core.AdministrationTool
{
    public class CymeVikFilePaths
    {
        private const string DDL_FILE = "Ddl.sql";
        private const string INSTALLED_SQL_DIRECTORY = "Sql";
        private const string PATCH_FILE = "Patch.sql";
        private const string STORED_PROCEDURES_FILE = "StoredProcedures.sql";
        private const string INSTALLED_WINDOWS_SERVICE_DIRECTORY = "Service";

        public static string DdlFile
        {
            get { return SqlDirectory + "\\" + DDL_FILE; }
        }

        public static string PatchFile
        {
            get { return SqlDirectory + "\\" + PATCH_FILE; }
        }

        public static string StoredProceduresFile
        {
            get { return SqlDirectory + "\\" + STORED_PROCEDURES_FILE; }
        }

        public static string WindowsServicePath
        {
            get { return Directory.Exists(INSTALLED_WINDOWS_SERVICE_DIRECTORY) ?
                Directory.GetCurrentDirectory() + "\\" + INSTALLED_WINDOWS_SERVICE_DIRECTORY :
                DevelopmentEnvironment.WindowsServiceFolder; }
        }

        public static string WindowsServiceLogFilePath
        {
            get { return Directory.Exists(INSTALLED_WINDOWS_SERVICE_DIRECTORY) ?
                Directory.GetCurrentDirectory() + "\\" + INSTALLED_WINDOWS_SERVICE_DIRECTORY :
                DevelopmentEnvironment.BinFolder; }
        }

        /// <summary>
        /// Returns the relative path "Sql" when it exists, otherwise the development SQL folder.
        /// The three script properties append a backslash and their file name, e.g. Sql\Ddl.sql,
        /// unlike the service paths, which are made absolute.
        /// </summary>
        private static string SqlDirectory
        {
            get { return Directory.Exists(INSTALLED_SQL_DIRECTORY) ?
                INSTALLED_SQL_DIRECTORY : DevelopmentEnvironment.SqlFolder; }
        }
    }
}
