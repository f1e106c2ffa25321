/*
 * Runs a fixed sequence of housekeeping steps as a batch job. It clears old login log entries,
 * sessions, security tokens and page visits through their DAOs, then deletes stale entries in the
 * configured temp directory. Abort is checked after each step, so a stop request skips the steps
 * that remain. Every path returns null, so Process never reports a ProcessingError, and
 * temp-directory failures are only logged.
 */
using System;
using System.IO;
using CymeVik.Business.Config;
using CymeVik.Business.Data.Dao.Security;
using CymeVik.Business.Data.Dao.Users;
using CymeVik.Data.Dao;

namespace CymeVik.Business.Batch
{
    public class CleanAndArchiveJob : BatchJob
    {
        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();

        public CleanAndArchiveJob(TimeSpan interval) : base(JobType.CleanAndArchive, interval)
        {
        }

        protected override ProcessingError Process()
        {
            SecurityDAO.CleanLoginLog(90);
            if (Abort)
            {
                return null;
            }
            SessionDAO.Clean();
            if (Abort)
            {
                return null;
            }
            SecurityTokenDAO.Clean();
            if (Abort)
            {
                return null;
            }
            PageVisitDAO.Clean(180);
            if (Abort)
            {
                return null;
            }
            DeleteOldTempFilesAndDirectories();
            if (Abort)
            {
                return null;
            }
            return null;
        }

        private static void DeleteOldTempFilesAndDirectories()
        {
            string directoryPath;
            try
            {
                var settings = ApplicationContext.CymeVikDbSettings;
                // A missing settings object means there is no temp directory to clean, so the step
                // is skipped without logging.
                if (settings == null)
                {
                    return;
                }
                directoryPath = settings.PhysicalTempDirectory;
            }
            catch (Exception e)
            {
                Logger.FatalException("Exception getting temp file directory", e);
                return;
            }
            // Files and directories not accessed within the last four hours are removed; for
            // example, at 12:00 the cutoff is 08:00, so an entry last accessed at 07:59 is deleted
            // and one accessed at 08:00 stays.
            TimeSpan timeToKeep = new TimeSpan(4, 0, 0);
            DeleteOldFilesAndDirectories(directoryPath, timeToKeep);
        }

        /// <summary>
        /// Only the top level of directoryPath is scanned: each subdirectory is judged by its own
        /// LastAccessTime and deleted with all its contents. Any exception ends the whole pass and
        /// is logged, leaving later entries untouched.
        /// </summary>
        internal static void DeleteOldFilesAndDirectories(string directoryPath, TimeSpan timeToKeep)
        {
            try
            {
                var fileNames = Directory.GetFiles(directoryPath);
                foreach (var fileName in fileNames)
                {
                    var fileInfo = new FileInfo(fileName);
                    if (fileInfo.Name == "PlaceHolder.txt")
                    {
                        // must remain so exchange will be enabled
                        continue;
                    }
                    if (fileInfo.LastAccessTime < DateTime.Now - timeToKeep)
                    {
                        fileInfo.Delete();
                    }
                }
                var directories = Directory.GetDirectories(directoryPath);
                foreach (var directory in directories)
                {
                    var directoryInfo = new DirectoryInfo(directory);
                    if (directoryInfo.LastAccessTime < DateTime.Now - timeToKeep)
                    {
                        directoryInfo.Delete(true);
                    }
                }
            }
            catch (Exception e)
            {
                Logger.FatalException("Exception deleting files and directories", e);
            }
        }
    }
}
