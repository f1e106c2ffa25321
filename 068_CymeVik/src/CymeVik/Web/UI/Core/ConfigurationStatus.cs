/*
 * Checks the web application's setup: permissions on the log and temp directories and both config
 * files, a temporary file test, database status, IIS MIME types, SMTP settings and the external
 * server address. Initialize runs every check and is called from both the constructor and Refresh.
 * It clears and refills the warning list and logs each problem it finds. HandleErrors reads the
 * stored results and, when the setup is not valid, sends the request to the configuration wizard
 * or to the general configuration error page.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.AccessControl;
using System.Web;
using System.Web.Configuration;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Navigation.Pages;
using CymeVik.Web.UI.Utils;

namespace CymeVik.Web.UI.Core
{
    public class ConfigurationStatus : IConfigurationStatus
    {
        /// <summary>
        /// Nothing in this class adds to the error list, which Initialize only clears, yet any
        /// entry in it makes IsValid false.
        /// </summary>
        private readonly IList<CymeVikErrorCodes> _errorCodes = new List<CymeVikErrorCodes>();
        private readonly IList<CymeVikErrorCodes> _warningCodes = new List<CymeVikErrorCodes>();
        public string _cymeVikConfigurationFile;
        private string _webConfigPath;

        /// <summary>
        /// All checks run at construction, so later changes to the setup are seen only after
        /// Refresh.
        /// </summary>
        public ConfigurationStatus()
        {
            Initialize();
        }

        public bool SilverlightMimeTypesRegistered { get; private set; }

        public IDatabaseConfigurationStatus DatabaseConfigurationStatus { get; private set; }

        public IList<CymeVikErrorCodes> ErrorCodes
        {
            get { return _errorCodes; }
        }

        public bool LogDirectoryWritable { get; set; }

        public bool WebConfigWritable { get; set; }

        public bool CymeVikConfigWritable { get; set; }

        public bool XamlMimeTypeRegistered { get; set; }

        public bool XapMimeTypeRegistered { get; set; }

        public bool XbapMimeTypeRegistered { get; set; }

        /// <summary>
        /// The path is mapped from the application root on first read and cached in the field for
        /// later reads.
        /// </summary>
        public string CymeVikConfigurationFile
        {
            get
            {
                if (_cymeVikConfigurationFile == null)
                    _cymeVikConfigurationFile = HttpContext.Current.Server.MapPath("~/App_Data/CymeVik.config");
                return _cymeVikConfigurationFile;
            }
        }

        public bool TempDirectoryWritable { get; set; }

        public string ExternalTestUrl { get; set; }

        public bool ValidExternalServerAddress { get; set; }

        public bool ValidSmtpServer { get; set; }

        /// <summary>
        /// Initialize already ran in the constructor, so a path set here is tested only on the next
        /// Refresh.
        /// </summary>
        public string WebConfigPath
        {
            get
            {
                if (_webConfigPath == null)
                    _webConfigPath = HttpContext.Current.Server.MapPath("~/web.config");
                return _webConfigPath;
            }
            set { _webConfigPath = value; }
        }

        public IList<CymeVikErrorCodes> WarningCodes
        {
            get { return _warningCodes; }
        }

        /// <summary>
        /// Warnings for an unwritable log or temp directory or a bad SMTP setup also make this
        /// false, but the external address and MIME type results do not affect it.
        /// </summary>
        private bool IsValid
        {
            get
            {
                return _errorCodes.Count == 0
                       && LogDirectoryWritable
                       && CymeVikConfigWritable
                       && TempDirectoryWritable
                       && WebConfigWritable
                       && ValidSmtpServer
                       && !DatabaseConfigurationStatus.HasErrors;
            }
        }


        /// <summary>
        /// If a configuration error occured, directs to a special page where the user can either fix certain settings 
        /// or the system can be completely configured. Also allows them to go do whatever page they were originally trying to get to as well
        /// However, if the site is not local, then the user is unable to reconfigure it, so simply redirects them to an error page
        /// </summary>
        public void HandleErrors()
        {
            if (IsValid)
                return;

            // Reconfiguration is offered only to local requests or when the session flag is true;
            // a missing or non-bool session value counts as false through the as-cast.
            if ((HttpContext.Current.Session["AlllowRemoteConfiguration"] as bool? == true) ||
                HttpUtils.IsLocalhost())
            {
                PageLinks.SystemConfiguration.Wizard.UrlCreator().Redirect();
            }
            // Remote requests without the session flag end up on the general configuration error
            // page instead of the wizard.
            PageLinks.Errors.GeneralConfigurationError.UrlCreator().Transfer();
        }

        public void Refresh()
        {
            Initialize();
        }

        private bool IsValidExternalServerAddress()
        {
            return !string.IsNullOrEmpty(ExternalTestUrl) && HttpUtils.IsValidUrl(ExternalTestUrl);
        }

        /// <summary>
        /// The lists are cleared first so that a Refresh does not keep old codes, and the database
        /// status is built before its fields are logged.
        /// </summary>
        private void Initialize()
        {
            ErrorCodes.Clear();
            WarningCodes.Clear();

            string url = ApplicationContext.CymeVikSettings.ExternalServerAddress;
            if (!string.IsNullOrEmpty(url))
            {
                // The test URL joins the configured external address, the application's virtual
                // root and the _content/ping.htm page, in that order.
                ExternalTestUrl = UrlUtils.Combine(url, HttpRuntime.AppDomainAppVirtualPath);
                ExternalTestUrl = UrlUtils.Combine(ExternalTestUrl, "_content/ping.htm");
            }

            ICymeVikSettings settings = ApplicationContext.CymeVikSettings;
            // Writability is judged by a FullControl rights check through FileUtils, which is
            // stricter than plain write access.
            LogDirectoryWritable = FileUtils.HasFileSecurity(settings.LogDirectory, FileSystemRights.FullControl);
            CymeVikConfigWritable = FileUtils.HasFileSecurity(CymeVikConfigurationFile,
                                                                FileSystemRights.FullControl);
            TempDirectoryWritable = FileUtils.HasFileSecurity(settings.TempDirectory, FileSystemRights.FullControl);
            WebConfigWritable = FileUtils.HasFileSecurity(WebConfigPath, FileSystemRights.FullControl);

            try
            {
                // Opening and closing a temporary file stream is a second temp check: any
                // exception from it forces TempDirectoryWritable to false, even when the rights
                // check passed.
                FileStream fileStream = FileUtils.GetTemporaryFileStream();
                fileStream.Close();
            }
            catch
            {
                TempDirectoryWritable = false;
            }

            DatabaseConfigurationStatus = new DatabaseConfigurationStatus();

            XamlMimeTypeRegistered = IisUtils.HasMimeType(".xaml");
            XapMimeTypeRegistered = IisUtils.HasMimeType(".xap");
            XbapMimeTypeRegistered = IisUtils.HasMimeType(".xbap");
            // Silverlight support counts as registered only when all three extensions have MIME
            // types.
            SilverlightMimeTypesRegistered = XamlMimeTypeRegistered && XapMimeTypeRegistered && XbapMimeTypeRegistered;

            Logger errorLogger = LogFactory.GetErrorLogger();

            if (!DatabaseConfigurationStatus.ValidDatabaseVersion)
            {
                errorLogger.Log(
                    string.Format(
                        "Invalid database version. The current database version is {0}, but version {1} is expected",
                        "3.0.0103", DatabaseConfigurationStatus.Version));
            }

            if (!string.IsNullOrEmpty(DatabaseConfigurationStatus.DatabaseConnectionError))
                errorLogger.Log(DatabaseConfigurationStatus.DatabaseConnectionError);

            if (!string.IsNullOrEmpty(DatabaseConfigurationStatus.DatabaseServerConnectionError))
                errorLogger.Log(DatabaseConfigurationStatus.DatabaseServerConnectionError);

            if (DatabaseConfigurationStatus.IsDatabaseCorrupted)
                errorLogger.Log("It appears as if the database has been corrupted or was never fully initialized.");

            // A null IsDatabaseInitialized is logged the same way as false.
            if (DatabaseConfigurationStatus.IsDatabaseInitialized == null ||
                !DatabaseConfigurationStatus.IsDatabaseInitialized.Value)
                errorLogger.Log("The database either does not exist or has not been initialized.");

            ValidSmtpServer = ApplicationContext.CymeVikSettings.SmtpConfig.AreSettingsValid;
            ValidExternalServerAddress = IsValidExternalServerAddress();

            // A log directory problem is recorded only as a warning and is not written to the
            // error log, unlike the three checks below.
            if (!LogDirectoryWritable)
                _warningCodes.Add(CymeVikErrorCodes.LogDirectoryNotWritable);

            if (!TempDirectoryWritable)
            {
                _warningCodes.Add(CymeVikErrorCodes.TempDirectoryNotWritable);
                errorLogger.Log("Temp directory is not writable.");
            }

            if (!ValidSmtpServer)
            {
                _warningCodes.Add(CymeVikErrorCodes.SmtpServerNotWorking);
                errorLogger.Log("SMTP server is not configured correctly.");
            }

            // This requires a non-empty ExternalTestUrl that HttpUtils accepts as a valid URL;
            // only the form of the URL is checked, not whether the ping page answers.
            if (!ValidExternalServerAddress)
            {
                _warningCodes.Add(CymeVikErrorCodes.ExternalServerNotConfigured);
                errorLogger.Log("The External Server Address is not accessible.");
            }
        }
    }
}
