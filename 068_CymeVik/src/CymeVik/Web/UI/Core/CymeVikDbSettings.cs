/*
 * Holds application settings that live in the database, read into and written from this one object
 * through CymeVikSystemDAO. The constructors, Load and the private Initialize all pass the
 * instance to the DAO, which fills it in place, and Save passes it back for storage. Most setters
 * go through the base class's ChangeProperty, naming the property with a lambda. Three values are
 * derived rather than stored: the mapped temp directory, and the notification interval and start
 * time parsed from their strings. Each is kept in step with its source by its setter.
 */
using System;
using System.Net.Mail;
using CymeVik.Business.Batch;
using CymeVik.Business.Data.Dao.Security;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Web.UI.Core
{
    public class CymeVikDbSettings : NotifyPropertyChangeBase<CymeVikDbSettings>, ICymeVikDbSettings
    {
        /// <summary>
        /// Loads the stored settings as soon as the object is created.
        /// </summary>
        public CymeVikDbSettings()
        {
            Initialize();
        }

        /// <summary>
        /// Loads only when the status reports no errors. Otherwise every field keeps its default:
        /// SmtpConfig stays a fresh empty instance and ApplicationHelpUrl returns its fallback.
        /// </summary>
        public CymeVikDbSettings(DatabaseConfigurationStatus dbStatus)
        {
            if (!dbStatus.HasErrors)
            {
                Initialize();
            }
        }

        private DatabaseConfigurationStatus DbStatus { get; set; }

        /// <summary>
        /// Created up front so SmtpConfig is not null before loading, unless a caller later assigns
        /// null.
        /// </summary>
        private SmtpConfig _smtpConfig = new SmtpConfig();

        private string _applicationHelpUrl;
        private string _externalServerAddress;
        private DateTime _lastBatchNotRunningCheckTime;
        private string _logDirectory;
        private int _longQueryTimeoutSeconds;
        private string _physicalTempDirectory;
        private int _renewSessionIntervalMinutes;
        private string _resetPasswordFromEmailAddress;
        private int _resetPasswordValidHours;
        private bool _sendErrorsToGalriNex;
        private string _tempDirectory;
        private int _timeoutMinutes;
        /// <summary>
        /// Cached parse result. Null means UserNotificationIntervalString must be parsed again on
        /// the next read.
        /// </summary>
        private TimeSpan? _userNotificationInterval;
        private string _userNotificationIntervalString;
        /// <summary>
        /// Cached parse result for the start time, with the same null-means-reparse rule as the
        /// interval.
        /// </summary>
        private DateTime? _userNotificationStartTime;
        private string _userNotificationStartTimeString;
        private bool _userNotificationsEnabled;

        public string ApplicationHelpUrl
        {
            get
            {
                // A null or empty stored value makes the getter return a fixed default help
                // address instead.
                if (!String.IsNullOrEmpty(_applicationHelpUrl))
                {
                    return _applicationHelpUrl;
                }
                return "http://wiki.cymevik.example";
            }
            set { ChangeProperty(PropertyName(c => c.ApplicationHelpUrl), ref _applicationHelpUrl, value); }
        }

        public string ExternalServerAddress
        {
            get { return _externalServerAddress; }
            set { ChangeProperty(PropertyName(c => c.ExternalServerAddress), ref _externalServerAddress, value); }
        }

        public DateTime LastBatchNotRunningCheckTime
        {
            get { return _lastBatchNotRunningCheckTime; }
            set { ChangeProperty(PropertyName(c => c.LastBatchNotRunningCheckTime), ref _lastBatchNotRunningCheckTime, value); }
        }

        public string LogDirectory
        {
            get { return _logDirectory; }
            set { ChangeProperty(PropertyName(c => c.LogDirectory), ref _logDirectory, value); }
        }

        public int LongQueryTimeoutSeconds
        {
            get { return _longQueryTimeoutSeconds; }
            set { ChangeProperty(PropertyName(c => c.LongQueryTimeoutSeconds), ref _longQueryTimeoutSeconds, value); }
        }

        /// <summary>
        /// There is no setter. This value changes only when TempDirectory is set, which maps the
        /// new path into it.
        /// </summary>
        public string PhysicalTempDirectory
        {
            get { return _physicalTempDirectory; }
        }

        public int RenewSessionIntervalMinutes
        {
            get { return _renewSessionIntervalMinutes; }
            set { ChangeProperty(PropertyName(c => c.RenewSessionIntervalMinutes), ref _renewSessionIntervalMinutes, value); }
        }

        public string ResetPasswordFromEmailAddress
        {
            get { return _resetPasswordFromEmailAddress; }
            set { ChangeProperty(PropertyName(c => c.ResetPasswordFromEmailAddress), ref _resetPasswordFromEmailAddress, value); }
        }

        public int ResetPasswordValidHours
        {
            get { return _resetPasswordValidHours; }
            set { ChangeProperty(PropertyName(c => c.ResetPasswordValidHours), ref _resetPasswordValidHours, value); }
        }

        public bool SendErrorsToGalriNex
        {
            get { return _sendErrorsToGalriNex; }
            set { ChangeProperty(PropertyName(c => c.SendErrorsToGalriNex), ref _sendErrorsToGalriNex, value); }
        }

        public SmtpConfig SmtpConfig
        {
            get { return _smtpConfig; }
            // This is a plain assignment, unlike the other setters, so replacing the whole
            // SmtpConfig does not go through ChangeProperty.
            set { _smtpConfig = value; }
        }

        public string TempDirectory
        {
            get { return _tempDirectory; }
            set
            {
                ChangeProperty(PropertyName(c => c.TempDirectory), ref _tempDirectory, value);
                // Mapping after the change call keeps PhysicalTempDirectory matched to the latest
                // TempDirectory assigned through this setter.
                _physicalTempDirectory = FileUtils.MapPath(_tempDirectory);
            }
        }

        public int TimeoutMinutes
        {
            get { return _timeoutMinutes; }
            set { ChangeProperty(PropertyName(c => c.TimeoutMinutes), ref _timeoutMinutes, value); }
        }

        public TimeSpan UserNotificationInterval
        {
            get
            {
                // The string is parsed only on the first read after it was set or cleared, and
                // later reads return the cached value. If the string was never assigned, null is
                // handed to UserNotificationUtils.
                if (!_userNotificationInterval.HasValue)
                {
                    _userNotificationInterval = UserNotificationUtils.GetUserNotificationInterval(UserNotificationIntervalString);
                }
                return _userNotificationInterval.Value;
            }
        }

        public string UserNotificationIntervalString
        {
            get { return _userNotificationIntervalString; }
            set
            {
                ChangeProperty(PropertyName(c => c.UserNotificationIntervalString), ref _userNotificationIntervalString, value);
                // Dropping the cache forces the next UserNotificationInterval read to reparse. For
                // example, setting the string twice before any read parses only the second value.
                _userNotificationInterval = null;
            }
        }

        public DateTime UserNotificationStartTime
        {
            get
            {
                // This is parsed lazily and cached, the same way as UserNotificationInterval.
                if (!_userNotificationStartTime.HasValue)
                {
                    _userNotificationStartTime = UserNotificationUtils.GetUserNotificationStartTime(UserNotificationStartTimeString);
                }
                return _userNotificationStartTime.Value;
            }
        }

        public string UserNotificationStartTimeString
        {
            get { return _userNotificationStartTimeString; }
            set
            {
                ChangeProperty(PropertyName(c => c.UserNotificationStartTimeString), ref _userNotificationStartTimeString, value);
                // Dropping the cache makes the next UserNotificationStartTime read parse the new
                // string.
                _userNotificationStartTime = null;
            }
        }

        public bool UserNotificationsEnabled
        {
            get { return _userNotificationsEnabled; }
            set { ChangeProperty(PropertyName(c => c.UserNotificationsEnabled), ref _userNotificationsEnabled, value); }
        }

        public void Load()
        {
            // Re-reads from the database, so any unsaved in-memory changes are replaced by the
            // stored values.
            Initialize();
        }

        public void Save()
        {
            // Changes made through the setters stay in memory until this is called.
            CymeVikSystemDAO.SaveCymeVikDbSettings(this);
        }

        private void Initialize()
        {
            // Used by both constructors and by Load, so loading always goes through the DAO
            // filling this same instance.
            CymeVikSystemDAO.PopulateCymeVikDbSettings(this);
        }
    }
}
