/*
 * Supplies the ICymeVikDbSettings values that ApplicationContext holds until the application
 * registers its own settings. Members return fixed values, derive paths from the system temp
 * folder, or throw NotImplementedException, while the explicit interface auto-properties keep
 * whatever an interface caller assigns. Load and Save both throw, so nothing is read from or
 * written to a store.
 */
using System;
using System.IO;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Common.Core.Applications
{
    /// <summary>
    /// Fallback settings used before the application registers its own. Several members explicitly
    /// implement the interface as auto-properties, so code holding an ICymeVikDbSettings uses
    /// those instead of the public members of the same name.
    /// </summary>
    public class DefaultCymeVikDbSettings : NotifyPropertyChangeBase<DefaultCymeVikDbSettings>, ICymeVikDbSettings
    {
        /// <summary>
        /// Interface callers read and write this stored value, which starts null; the public
        /// ApplicationHelpUrl on the class throws instead.
        /// </summary>
        string ICymeVikDbSettings.ApplicationHelpUrl { get; set; }
        public bool AllowCulturePreference { get { return true; } }
        public string ApplicationHelpUrl { get { throw new NotImplementedException(); } }
        public string DatabaseName { get { throw new NotImplementedException(); } }
        /// <summary>
        /// Writes made through ICymeVikDbSettings land in the explicit auto-property below; only
        /// calls typed as DefaultCymeVikDbSettings reach these throwing accessors.
        /// </summary>
        public string ExternalServerAddress { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
        string ICymeVikDbSettings.ExternalServerAddress { get; set; }
        public DateTime LastBatchNotRunningCheckTime { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
        public bool IsPasswordRequestAllowed { get { return false; } }
        /// <summary>
        /// The empty setter accepts and drops values even though the getter throws; interface
        /// callers use the auto-property on the next line.
        /// </summary>
        public string LogDirectory { get { throw new NotImplementedException(); } set { } }
        string ICymeVikDbSettings.LogDirectory { get; set; }
        /// <summary>
        /// 900 seconds is 15 minutes.
        /// </summary>
        public int LongQueryTimeoutSeconds { get { return 900; } set { throw new NotImplementedException(); } }
        /// <summary>
        /// Maps TempDirectory, which is the system temp path, through FileUtils.MapPath.
        /// </summary>
        public string PhysicalTempDirectory { get { return FileUtils.MapPath(TempDirectory); } }
        /// <summary>
        /// Returns a fixed one minute; any assignment throws.
        /// </summary>
        public int RenewSessionIntervalMinutes { get { return 1; } set { throw new NotImplementedException(); } }
        public string ResetPasswordFromEmailAddress { get { return "support@mailhost.example"; } set { throw new NotImplementedException(); } }
        public int ResetPasswordValidHours { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
        /// <summary>
        /// Reachable only through the interface, and false until a caller assigns it.
        /// </summary>
        bool ICymeVikDbSettings.SendErrorsToGalriNex { get; set; }
        /// <summary>
        /// Builds a new SmtpConfig on every read, using port 25.
        /// </summary>
        public SmtpConfig SmtpConfig
        {
            get { return new SmtpConfig("smtp.mailhost.example", "exampledomain", "mailuser", "<smtp-password>", 25, true); }
        }
        /// <summary>
        /// PhysicalTempDirectory maps this value, so changing this getter changes both results.
        /// </summary>
        public string TempDirectory { get { return Path.GetTempPath(); } set { throw new NotImplementedException(); } }
        public bool UseDebugErrorPage { get { return true; } }
        public string UserNotificationFromEmailAddress { get { return "support@mailhost.example"; }  }
        public TimeSpan UserNotificationInterval { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
        public string UserNotificationIntervalString { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
        public DateTime UserNotificationStartTime { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
        public string UserNotificationStartTimeString { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }

        public bool UserNotificationsEnabled { get { return false; } set { throw new NotImplementedException(); } }
        /// <summary>
        /// Through the interface this starts at 0 until a caller assigns it.
        /// </summary>
        int ICymeVikDbSettings.TimeoutMinutes { get; set; }

        /// <summary>
        /// Throws, as Save does, so this object never loads stored settings.
        /// </summary>
        public void Load()
        {
            throw new NotImplementedException();
        }

        public void Save()
        {
            throw new NotImplementedException();
        }
    }
}
