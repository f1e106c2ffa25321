/*
 * Reads application settings from the "add" elements under /configuration/appSettings of an XML
 * file into typed properties, using a default when a key is missing or empty. Save writes the
 * properties back into the same document and saves the file. The document and its appSettings node
 * are loaded on first use and cached. A FileSystemWatcher on the file's directory reacts to
 * last-write changes: when the changed path equals the settings file, a one-shot timer fires a
 * second later, drops both caches and reruns LoadSettings. Save and the reload hold the same lock,
 * so they never overlap.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using System.Xml;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Web.UI.Core
{
    public class CymeVikSettings : ICymeVikSettings
    {
        /// <summary>
        /// XPath template filled with a key name by string.Format, selecting the matching "add"
        /// element relative to the appSettings node.
        /// </summary>
        private const string SettingSelector = "add[@key='{0}']";
        private XmlElement _appSettingsNode;
        private FileSystemWatcher _configFileWatcher;
        /// <summary>
        /// Holds the temp directory as configured, possibly starting with "~". Save writes this
        /// form back, not the resolved absolute path.
        /// </summary>
        private string _originalTempDirectory;
        private readonly object _syncRoot = new object();
        /// <summary>
        /// Set by each matching file-change event and cleared when the timer's callback runs.
        /// </summary>
        private Timer _reloadTimer;
        private readonly string _settingsFile;
        private string _tempDirectory;
        /// <summary>
        /// Raw configured start time, kept apart from the computed UserNotificationStartTime so
        /// that Save writes the configured text and not a date-shifted value.
        /// </summary>
        private string _userNotificationStartTimeString;
        private XmlDocument _xmlDocument;

        public string DatabaseName
        {
            // Takes the text after "catalog=" up to the next semicolon, matched without regard to
            // case. Example: "Initial Catalog=Rallato;..." gives "Rallato"; with no match the result is
            // empty.
            get { return Regex.Match(DbConnectionString, "catalog=([^;]*)", RegexOptions.IgnoreCase).Groups[1].Value; }
        }

        public bool AllowCulturePreference { get; set; }
        public string DbConnectionString { get; set; }
        public string DevelopmentPassword { get; set; }
        public string DevelopmentUser { get; set; }
        public bool EncryptParameters { get; set; }
        public string ExternalServerAddress { get; set; }
        public bool IsSecurityOn { get; set; }
        public string LogDirectory { get; set; }
        public int LongQueryTimeoutSeconds { get; set; }
        public int RenewSessionIntervalMinutes { get; set; }
        public int ResetPasswordValidHours { get; set; }
        public bool SendErrorsToGalriNex { get; set; }
        public SmtpConfig SmtpConfig { get; set; }
        public string ResetPasswordFromEmailAddress { get; set; }

        public string TempDirectory
        {
            // Resolved once and cached. LoadSettings does not clear the cache, so a reload that
            // changes TempDirectory leaves an already resolved path in use.
            get
            {
                if (_tempDirectory == null)
                {
                    // MapPath needs HttpContext.Current, so the first read of a "~" path must
                    // happen during a web request.
                    if (_originalTempDirectory.StartsWith("~"))
                    {
                        //Turn that bad-boy into an absolute path (tempath)
                        _tempDirectory = HttpContext.Current.Server.MapPath(_originalTempDirectory);
                    }
                    else
                    {
                        _tempDirectory = _originalTempDirectory;
                    }

                    // Creating the directory here means callers can write into the returned path
                    // at once.
                    if (!Directory.Exists(_tempDirectory))
                    {
                        Directory.CreateDirectory(_tempDirectory);
                    }
                }

                return _tempDirectory;
            }
            // Setting both fields makes later reads return the value as given. It is not mapped,
            // and its directory is not created, because the cache is already filled.
            set
            {
                _tempDirectory = value;
                _originalTempDirectory = value;
            }
        }

        public int TimeoutMinutes { get; set; }
        public bool UserNotificationsEnabled { get; set; }
        public TimeSpan UserNotificationInterval { get; set; }

        /// <summary>
        /// Reads format the interval as hours:minutes:seconds. Writes parse that form and replace
        /// UserNotificationInterval.
        /// </summary>
        public string UserNotificationIntervalString
        {
            get { return GetUserNotificationIntervalString(); }
            set { SetUserNotificationInterval(value); }
        }

        public DateTime UserNotificationStartTime { get; set; }

        /// <summary>
        /// Setting this does not recompute UserNotificationStartTime; only LoadSettings does that.
        /// </summary>
        public string UserNotificationStartTimeString
        {
            get { return _userNotificationStartTimeString; }
            set { _userNotificationStartTimeString = value; }
        }

        /// <summary>
        /// This is null when the file has no /configuration/appSettings element, and every
        /// GetSetting and SetSetting then fails.
        /// </summary>
        private XmlElement AppSettingsNode
        {
            get
            {
                if (_appSettingsNode == null)
                {
                    _appSettingsNode = (XmlElement) Document.SelectSingleNode("/configuration/appSettings");
                }
                return _appSettingsNode;
            }
        }

        /// <summary>
        /// Loaded from disk on first access. ReloadTimerCallback sets the field to null so the next
        /// access reads the file again.
        /// </summary>
        private XmlDocument Document
        {
            get
            {
                if (_xmlDocument == null)
                {
                    _xmlDocument = new XmlDocument();
                    _xmlDocument.Load(_settingsFile);
                }

                return _xmlDocument;
            }
        }

        /// <summary>
        /// Settings are loaded at once, so a missing or malformed file makes the constructor throw.
        /// </summary>
        public CymeVikSettings(string configurationFile)
        {
            _settingsFile = configurationFile;
            Initialize();
        }

        /// <summary>
        /// Writes only the keys listed below. The Dev.* keys that LoadSettings reads are left as
        /// they are in the file. SmtpConfig must not be null.
        /// </summary>
        public void Save()
        {
            lock (_syncRoot)
            {
                SetSetting("DbConnectionString", DbConnectionString);
                SetSetting("ExternalServerAddress", ExternalServerAddress);
                SetSetting("LogDirectory", LogDirectory);
                SetSetting("LongQueryTimeoutSeconds", LongQueryTimeoutSeconds);
                SetSetting("ResetPasswordValidHours", ResetPasswordValidHours);
                SetSetting("Mail.SmtpServer", SmtpConfig.Server);
                SetSetting("Mail.Domain", SmtpConfig.Domain);
                SetSetting("Mail.Username", SmtpConfig.Username);
                SetSetting("Mail.Password", SmtpConfig.Password);
                SetSetting("Mail.Port", SmtpConfig.Port);
                SetSetting("Mail.Settings.Valid", SmtpConfig.AreSettingsValid);
                SetSetting("ResetPasswordFromEmailAddress", ResetPasswordFromEmailAddress);
                SetSetting("SendErrorsToGalriNex", SendErrorsToGalriNex);
                SetSetting("TempDirectory", _originalTempDirectory);
                SetSetting("TimeoutMinutes", TimeoutMinutes);
                SetSetting("UserNotification.Enabled", UserNotificationsEnabled);
                SetSetting("UserNotification.StartTime", _userNotificationStartTimeString);
                SetSetting("UserNotification.Interval", GetUserNotificationIntervalString());
                // This goes through Document, which loads the file if no document is cached.
                // Saving also triggers the file watcher, which reloads these same settings.
                Document.Save(_settingsFile);
            }
        }

        /// <summary>
        /// New settings go at the end of the appSettings node.
        /// </summary>
        private XmlElement AddSetting(string name, string value)
        {
            XmlElement node = CreateSettingElement(name, value);
            AppSettingsNode.AppendChild(node);
            return node;
        }

        /// <summary>
        /// The element and its attributes are created from Document because XmlDocument accepts
        /// only nodes it created itself.
        /// </summary>
        private XmlElement CreateSettingElement(string name, string value)
        {
            var newElement = Document.CreateElement("add");
            XmlAttribute attribName = Document.CreateAttribute("key");
            XmlAttribute attribValue = Document.CreateAttribute("value");
            attribName.Value = name;
            attribValue.Value = value;
            newElement.Attributes.Append(attribName);
            newElement.Attributes.Append(attribValue);
            return newElement;
        }

        /// <summary>
        /// "T" and "F" match in any case. Any other text, including the empty string for a missing
        /// key, goes to TypeConvert.ChangeType with the default.
        /// </summary>
        private bool GetBooleanSetting(string name, bool defaultValue)
        {
            string setting = GetSetting(name);

            if (setting.ToUpper() == "F")
            {
                return false;
            }

            if (setting.ToUpper() == "T")
            {
                return true;
            }

            return TypeConvert.ChangeType(setting, defaultValue);
        }


        /// <summary>
        /// A missing key and an empty value both give defaultValue. For example, an absent
        /// UserNotification.Interval gives "24:0:0".
        /// </summary>
        private string GetSetting(string name, string defaultValue)
        {
            string setting = GetSetting(name);
            if (string.IsNullOrEmpty(setting))
            {
                return defaultValue;
            }

            return setting;
        }

        /// <summary>
        /// Returns an empty string for a missing element. XmlElement.GetAttribute also returns an
        /// empty string when the element has no value attribute.
        /// </summary>
        private string GetSetting(string name)
        {
            string xpath = string.Format(SettingSelector, name);
            var node = (XmlElement) AppSettingsNode.SelectSingleNode(xpath);
            if (node == null)
            {
                return "";
            }

            return node.GetAttribute("value");
        }

        /// <summary>
        /// Days are folded into hours, with no zero padding. For example, 1 day 2 h 30 min 5 s
        /// becomes "26:30:5".
        /// </summary>
        private string GetUserNotificationIntervalString()
        {
            return string.Format("{0}:{1}:{2}",
                                 UserNotificationInterval.Days * 24 + UserNotificationInterval.Hours,
                                 UserNotificationInterval.Minutes, UserNotificationInterval.Seconds);
        }

        private void Initialize()
        {
            var fileInfo = new FileInfo(_settingsFile);
            // The watcher covers the whole directory, so ConfigFileWatcher_Changed has to filter
            // on the path.
            _configFileWatcher = new FileSystemWatcher(fileInfo.DirectoryName);
            _configFileWatcher.Changed += ConfigFileWatcher_Changed;
            _configFileWatcher.EnableRaisingEvents = true;
            _configFileWatcher.NotifyFilter = NotifyFilters.LastWrite;
            // This first call triggers the lazy load of the document through GetSetting.
            LoadSettings();
        }

        /// <summary>
        /// Each property falls back to its default when its key is missing. The SMTP values are
        /// gathered first and then combined into one SmtpConfig.
        /// </summary>
        private void LoadSettings()
        {
            AllowCulturePreference = GetBooleanSetting("Dev.AllowCulturePreference", false);
            DbConnectionString = TypeConvert.ChangeType(GetSetting("DbConnectionString"), "");
            DevelopmentPassword = TypeConvert.ChangeType(GetSetting("Dev.DevelopmentPassword"), "pw");
            DevelopmentUser = TypeConvert.ChangeType(GetSetting("Dev.DevelopmentUser"), "demoAdmin");
            EncryptParameters = GetBooleanSetting("Dev.EncryptParameters", true);
            ExternalServerAddress = TypeConvert.ChangeType(GetSetting("ExternalServerAddress"), "");
            IsSecurityOn = GetBooleanSetting("Dev.IsSecurityOn", true);
            LogDirectory = TypeConvert.ChangeType(GetSetting("LogDirectory"), "");
            LongQueryTimeoutSeconds = TypeConvert.ChangeType(GetSetting("LongQueryTimeoutSeconds"), 900);
            RenewSessionIntervalMinutes = TypeConvert.ChangeType(GetSetting("Dev.RenewSessionIntervalMinutes"), 1);
            ResetPasswordValidHours = TypeConvert.ChangeType(GetSetting("ResetPasswordValidHours"), 2);
            string mailServer = TypeConvert.ChangeType(GetSetting("Mail.SmtpServer"), "");
            string domain = TypeConvert.ChangeType(GetSetting("Mail.Domain"), "");
            string username = TypeConvert.ChangeType(GetSetting("Mail.Username"), "");
            string password = TypeConvert.ChangeType(GetSetting("Mail.Password"), "");
            int port = TypeConvert.ChangeType(GetSetting("Mail.Port"), 25);
            bool valid = TypeConvert.ChangeType(GetSetting("Mail.Settings.Valid"), false);
            SmtpConfig = new SmtpConfig(mailServer, domain, username, password, port, valid);
            ResetPasswordFromEmailAddress = GetSetting("ResetPasswordFromEmailAddress", "support@galrinex.example");
            SendErrorsToGalriNex = GetBooleanSetting("SendErrorsToGalriNex", true);
            _originalTempDirectory = TypeConvert.ChangeType(GetSetting("TempDirectory"), "~/App_Data/Temp");
            TimeoutMinutes = TypeConvert.ChangeType(GetSetting("TimeoutMinutes"), 30);
            UserNotificationsEnabled = TypeConvert.ChangeType(GetSetting("UserNotification.Enabled"), false);
            // "-1:-1:-1" is the default here and is handled as a special case by
            // SetUserNotificationStartTime.
            _userNotificationStartTimeString = GetSetting("UserNotification.StartTime", "-1:-1:-1");
            SetUserNotificationStartTime(_userNotificationStartTimeString);
            SetUserNotificationInterval(GetSetting("UserNotification.Interval", "24:0:0"));
        }

        /// <summary>
        /// Runs on a thread-pool thread and takes the same lock as Save.
        /// </summary>
        private void ReloadTimerCallback(object state)
        {
            lock (_syncRoot)
            {
                // Clearing both caches makes LoadSettings read the file as it now is on disk.
                _reloadTimer = null;
                _xmlDocument = null;
                _appSettingsNode = null;
                // Any exception is discarded. Properties assigned before the failure keep their
                // new values, and the rest keep their old ones.
                try
                {
                    LoadSettings();
                }
                catch {}
            }
        }

        private void SetSetting(string name, int value)
        {
            SetSetting(name, value.ToString());
        }

        /// <summary>
        /// bool.ToString gives "True" or "False", not the "T"/"F" shorthand that GetBooleanSetting
        /// also accepts.
        /// </summary>
        private void SetSetting(string name, bool value)
        {
            SetSetting(name, value.ToString());
        }

        /// <summary>
        /// Finds the element for the key or appends a new one. No key is ever added twice.
        /// </summary>
        private void SetSetting(string name, string value)
        {
            string xpath = string.Format(SettingSelector, name);
            var node = (XmlElement) AppSettingsNode.SelectSingleNode(xpath);
            if (node == null)
            {
                node = AddSetting(name, value);
            }

            // For a freshly added element this repeats the value it already has; for an existing
            // one it replaces the old value.
            node.SetAttribute("value", value);
        }

        /// <summary>
        /// Expects at least three ':'-separated integers. TimeSpan normalizes large hours, so
        /// "26:30:5" becomes 1 day 02:30:05, which round-trips with
        /// GetUserNotificationIntervalString.
        /// </summary>
        private void SetUserNotificationInterval(string setting)
        {
            int[] nums = ArrayUtils.Split<int>(setting, ':');
            UserNotificationInterval = new TimeSpan(0, nums[0], nums[1], nums[2]);
        }

        /// <summary>
        /// Gives the next moment the configured time of day occurs. The hour, minute and second
        /// must be valid for DateTime, or the constructor throws.
        /// </summary>
        private void SetUserNotificationStartTime(string setting)
        {
            if (setting == "-1:-1:-1")
            {
                // The "-1:-1:-1" value sets the start one second in the past, so the start is
                // treated as already reached.
                UserNotificationStartTime = DateTime.Now.AddSeconds(-1);
                return;
            }
            int[] nums = ArrayUtils.Split<int>(setting, ':');
            DateTime now = DateTime.Now;
            UserNotificationStartTime = new DateTime(now.Year, now.Month, now.Day, nums[0], nums[1], nums[2]);
            // For example, at 14:00 the setting "9:0:0" first gives 09:00 today, which has passed,
            // so the result becomes 09:00 tomorrow.
            if (UserNotificationStartTime < now)
            {
                UserNotificationStartTime = UserNotificationStartTime.AddDays(1);
            }
        }

        private void ConfigFileWatcher_Changed(object sender, FileSystemEventArgs e)
        {
            // This is an exact string comparison with the path the class was constructed with.
            if (e.FullPath == _settingsFile)
            {
                // A zero period makes System.Threading.Timer fire once, one second after the
                // change.
                _reloadTimer = new Timer(ReloadTimerCallback, null, new TimeSpan(0, 0, 0, 1), new TimeSpan(0));
            }
        }
    }
}
