/*
 * Bundles the stored settings with the configuration status for a summary page. It works out a few
 * display flags from them each time they are read.
 */
using System.IO;
using CymeVik.Common.Core.Applications;

namespace CymeVik.Web.App._mvc.Models.SystemConfiguration
{
    public class SummaryModel
    {
        public IConfigurationStatus ConfigurationStatus { get; private set; }

        public IDatabaseConfigurationStatus DatabaseConfigurationStatus
        {
            get { return ConfigurationStatus.DatabaseConfigurationStatus; }
        }

        public ICymeVikDbSettings DbSettings { get; private set; }

        /// <summary>
        /// Gets a value indicating whether this instance has write permission errors.
        /// </summary>
        /// <value><c>true</c> if this instance has write permission errors; otherwise, <c>false</c>.</value>
        public bool HasWritePermissionErrors
        {
            // True when either the log or the temp directory is not writable; for example, a
            // writable log directory with an unwritable temp directory gives true.
            get { return !(ConfigurationStatus.LogDirectoryWritable && ConfigurationStatus.TempDirectoryWritable);}
        }

        public bool DoesLogDirectoryExist
        {
            get
            {
                var logDir = DbSettings.LogDirectory;
                // Checks the file system on every read. Directory.Exists returns false, without
                // throwing, for a null or empty path or for one the process cannot access.
                return Directory.Exists(logDir);
            }
        }

        public SummaryModel(ICymeVikDbSettings dbSettings, IConfigurationStatus configurationStatus)
        {
            DbSettings = dbSettings;
            ConfigurationStatus = configurationStatus;
        }
    }
}
