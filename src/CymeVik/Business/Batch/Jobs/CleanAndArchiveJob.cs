/*
 * Runs the periodic cleanup batch job. One database context is opened and a fixed series of
 * data-access cleanup calls runs in order inside it. After the context is disposed, the two
 * throttler singletons are cleaned and then old entries in the configured temp directory are
 * deleted. Abort is checked after every step so a stop request takes effect between steps, never
 * midway through one. The job reports no processing error in any outcome, including an abort.
 */
using System;
using System.IO;
using NLog;
using CymeVik.Business.Data.Dao.Conversations;
using CymeVik.Business.Data.Dao.Documents;
using CymeVik.Business.Data.Dao.Security;
using CymeVik.Business.Data.Dao.Users;
using CymeVik.Common.Http.Throttle;
using CymeVik.Business.Config;
using CymeVik.Data.Core;

namespace CymeVik.Business.Batch.Jobs
{
    public class CleanAndArchiveJob : BatchJob
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Four hours. It is the age limit for temp files and directories and, converted to
        /// minutes, for the uploaded-document cleanup.
        /// </summary>
        private static readonly TimeSpan OrphanedFileTimeout = new TimeSpan(4, 0, 0);

        #region Constructors

        public CleanAndArchiveJob(TimeSpan interval) : base(JobType.Clean, interval)
        {
        }

        #endregion Constructors

        #region Methods

        protected override ProcessingError Process()
        {         
            using (var context = new SqlContext())
            {
                ConversationMessageDAO.Clean(12, context);
                if (Abort) { return null; }

                LoginLogDAO.CleanLoginLog(183, context);
                if (Abort) { return null; }

                PendingAuthenticationCodeDAO.Clean(context);
                if (Abort) { return null; }

                RemoteDocumentDAO.Clean(context);
                if (Abort) { return null; }

                SecurityTokenDAO.Clean(context);
                if (Abort) { return null; }

                SessionDAO.Clean(context);
                if (Abort) { return null; }

                UserDeviceDAO.Clean(context);
                if (Abort) { return null; }

                // TotalMinutes of four hours is 240, so the call receives 240.
                UploadedDocumentDAO.Clean((int)OrphanedFileTimeout.TotalMinutes, context);
                if (Abort) { return null; }

                UserActivityDAO.Clean(7, context);
                if (Abort) { return null; }

                UsersDAO.CleanDeletedUsers(context);
                if (Abort) { return null; }

            }

            //Throttler clean
            RateThrottler.Instance.Clean(30);
            if (Abort)    { return null; }

            ConcurrencyThrottler.Instance.Clean(300);
            if (Abort)    { return null; }

            DeleteOldTempFilesAndDirectories();
            if (Abort) { return null; }

            return null;
        }

        private static void DeleteOldTempFilesAndDirectories()
        {
            // Reading the setting is guarded separately so a settings failure is logged and
            // skipped instead of escaping Process.
            string tempFileDirectory;
            try
            {
                tempFileDirectory =  ApplicationContext.CymeVikDbSettings?.PhysicalTempDirectory;
                // A null directory setting, including a null settings object through the ?.
                // operator, means there is nothing to clean.
                if (tempFileDirectory == null)
                {
                    return;
                }
            }
            catch (Exception e)
            {
                Logger.Fatal(e, "Exception getting temp file directory");
                return;
            }

            DeleteOldFilesAndDirectories(tempFileDirectory,OrphanedFileTimeout);
        }

        /// <summary>
        /// Files go first and directories second. Each has its own try block, so an exception while
        /// deleting files still lets the directory pass run. Only direct children of directoryPath
        /// are examined.
        /// </summary>
        internal static void DeleteOldFilesAndDirectories(string directoryPath, TimeSpan timeToKeep)
        {
            DeleteOldFiles(directoryPath, timeToKeep);
            DeleteOldDirectories(directoryPath, timeToKeep);
        }
        private static void DeleteOldDirectories(string directoryPath, TimeSpan timeToKeep)
        {
            try
            {
                var subDirectories = Directory.GetDirectories(directoryPath);

                foreach (var subDirectoryPath in subDirectories)
                {
                    var di = new DirectoryInfo(subDirectoryPath);
                    // A subdirectory is judged by its own LastAccessTime, not by its contents. An
                    // old one is deleted recursively. With the four-hour limit, a directory last
                    // accessed five hours ago is removed. An exception on one entry ends the loop,
                    // and the remaining entries wait for the next run.
                    if (di.LastAccessTime < DateTime.Now - timeToKeep)
                    {
                        di.Delete(true);
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Fatal(e, "Exception deleting old temp directories");
            }
        }

        private static void DeleteOldFiles(string directoryPath, TimeSpan timeToKeep)
        {
            try
            {
                var files = Directory.GetFiles(directoryPath);


                foreach (string file in files)
                {
                    FileInfo fi = new FileInfo(file);
                    // PlaceHolder.txt is never deleted whatever its age. Any other file last
                    // accessed more than timeToKeep before now is deleted.
                    if (fi.Name != "PlaceHolder.txt" && fi.LastAccessTime < DateTime.Now - timeToKeep)
                        fi.Delete();
                }
            }
            catch (Exception e)
            {
                Logger.Fatal(e, "Exception deleting old temp files");
            }
        }

        #endregion Methods
    }
}
