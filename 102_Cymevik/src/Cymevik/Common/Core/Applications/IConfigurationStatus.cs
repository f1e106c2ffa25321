using System;
using System.Collections.Generic;
using CymeVik.Common.Core.Validation;

namespace CymeVik.Common.Core.Applications
{
    /// <summary>
    /// Indicates whether all application configuration is valid.
    /// </summary>
    public interface IConfigurationStatus
    {
        /// <summary>
        /// Gets an url pointing to the configuration page in the administrative site.
        /// </summary>
        string GetConfigUrl();

        /// <summary>
        /// Gets a url that will address shortcomings discovered on the application's servers.
        /// </summary>
        string GetUrlToRedirectTo();

        /// <summary>
        /// Runs the configuration checks again so the properties show the current state.
        /// </summary>
        void Refresh();

        /// <summary>
        /// Gets the database configuration status.
        /// </summary>
        IDatabaseConfigurationStatus DatabaseConfigurationStatus { get; }

        /// <summary>
        /// Gets the errors.
        /// </summary>
        string Errors { get; }

        /// <summary>
        /// Gets whether the configration is valid.
        /// </summary>
        bool IsValid { get; }

        /// <summary>
        /// Gets the error message if the automation framework can be used to host dedicated data processing engines.
        /// </summary>
        string MsScriptControlError { get; }

        /// <summary>
        /// Gets whether the log directory is writeable.
        /// </summary>
        bool LogDirectoryWritable { get; }

        /// <summary>
        /// Gets whether the site's temp directory is writeable.
        /// </summary>
        bool TempDirectoryWritable { get; }

        /// <summary>
        /// Will be true if hostname URL has not been set up in the database
        /// </summary>
        bool HostNameNotSet { get; }

        /// <summary>
        /// Will be true if smaller scale software (eCOA/Reporter) hostname URL has not been set up in the database
        /// </summary>
        bool PortalHostNameNotSet { get; }

        /// <summary>
        /// Will be true if the smtp server exists and a connection can be made.
        /// </summary>
        bool ValidSmtpServer { get; }

        /// <summary>
        /// Update the DateTime value of the last user login to the Sandbox/Portal site.
        /// </summary>
        void UpdateLastPortalSubdomainAccessTime();

        /// <summary>
        /// Update the DateTime value of the last user login to the host name site.
        /// </summary>
        void UpdateLastHostNameUrlAccessTime();

        /// <summary>
        /// Used to get any warnings that the user should be notified of on the login page.
        /// </summary>
        IList<ValidationMessage> GetLoginWarnings();
    }

}
