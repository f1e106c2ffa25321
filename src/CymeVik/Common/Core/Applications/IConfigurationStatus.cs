/*
 * Reports whether the application is set up correctly: overall validity and error text, database
 * status, whether the log and temp directories are writable, host names, SMTP and login warnings,
 * plus Refresh and methods that record the last access times for the portal subdomain and host
 * name URLs.
 */
using System.Collections.Generic;
using CymeVik.Common.Core.Validation;

namespace CymeVik.Common.Core.Applications
{
    public interface IConfigurationStatus
    {
        string GetConfigUrl();

        string GetUrlToRedirectTo();

        void Refresh();

        void UpdateLastPortalSubdomainAccessTime();

        void UpdateLastHostNameUrlAccessTime();

        IDatabaseConfigurationStatus DatabaseConfigurationStatus { get; }

        string Errors { get; }

        bool IsValid { get; }

        string MsScriptControlError { get; }

        bool LogDirectoryWritable { get; }

        bool TempDirectoryWritable { get; }

        bool HostNameNotSet { get; }

        bool PortalHostNameNotSet { get; }

        bool ValidSmtpServer { get; }

        IList<ValidationMessage> GetLoginWarnings();
    }
}
