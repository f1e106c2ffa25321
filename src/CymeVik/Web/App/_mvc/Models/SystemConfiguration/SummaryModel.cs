/*
 * Captures system configuration health for display. The constructor copies the database status,
 * error messages, directory writability, SMTP validity and host-name flags from an
 * IConfigurationStatus. It stores the connection string as passed and sets the application version
 * from a literal. HasErrors and Is32BitProcess are the inverses of their source values. Directory
 * paths come from the database settings only when the database status allows it.
 */
using CymeVik.Business.Config;
using CymeVik.Common.Core.Applications;
using System;
using System.Web;

namespace CymeVik.Web.App._mvc.Models.SystemConfiguration
{
    public class SummaryModel
    {
        public string ApplicationVersion { get; set; }
        public string ConnectionString { get; set; }
        public string DatabaseConnectionError { get; set; }
        public string DatabaseServerConnectionError { get; set; }
        public string DatabaseVersion { get; set; }
        public DatabaseStatus DatabaseStatus { get; set; }
        public bool HasErrors { get; set; }
        public bool Is32BitProcess { get; set; }
        public string LogDirectory { get; set; }
        public bool LogDirectoryWritable { get; set; }
        public string MsScriptControlError { get; set; }
        public string TempDirectory { get; set; }
        public bool TempDirectoryWritable { get; set; }
        public bool ValidSmtpServer { get; set; }
        public bool ExternalServerUrlNnotSet { get; set; }
        public bool PortalBaseUrlNotSet { get; set; }

        /// <summary>
        /// configurationStatus is read unconditionally, so it must be non-null; dbSettings is read
        /// only when DatabaseStatus is not CannotConnect.
        /// </summary>
        public SummaryModel(CymeVikDbSettings dbSettings, IConfigurationStatus configurationStatus, string dbConnectionString)
        {
            ApplicationVersion = "3.172.0054";
            ConnectionString = dbConnectionString;
            DatabaseConnectionError = configurationStatus.DatabaseConfigurationStatus.DatabaseConnectionError;
            DatabaseServerConnectionError = configurationStatus.DatabaseConfigurationStatus.DatabaseServerConnectionError;
            DatabaseVersion = configurationStatus.DatabaseConfigurationStatus.Version;
            DatabaseStatus = configurationStatus.DatabaseConfigurationStatus.Status;
            // HasErrors is the negation of IsValid, so IsValid false gives HasErrors true.
            HasErrors = !configurationStatus.IsValid;
            // A 32-bit process has Is64BitProcess false, which gives Is32BitProcess true.
            Is32BitProcess = !Environment.Is64BitProcess;
            MsScriptControlError = configurationStatus.MsScriptControlError;
            LogDirectoryWritable = configurationStatus.LogDirectoryWritable;
            TempDirectoryWritable = configurationStatus.TempDirectoryWritable;
            // HostNameNotSet feeds ExternalServerUrlNnotSet and PortalHostNameNotSet feeds
            // PortalBaseUrlNotSet, so the source and target names differ.
            ExternalServerUrlNnotSet = configurationStatus.HostNameNotSet;
            PortalBaseUrlNotSet = configurationStatus.PortalHostNameNotSet;
            ValidSmtpServer = configurationStatus.ValidSmtpServer;

            // When the database cannot be reached, LogDirectory and TempDirectory stay null, yet
            // the writable flags above are still copied from configurationStatus.
            if (DatabaseStatus != DatabaseStatus.CannotConnect)
            {
                LogDirectory = dbSettings.PhysicalLogDirectory;
                TempDirectory = dbSettings.PhysicalTempDirectory;
            }
        }
    }
}
