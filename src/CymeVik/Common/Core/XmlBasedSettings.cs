/*
 * Keeps settings in an XML document shaped like an appSettings section, with one add element
 * holding key and value attributes per setting. The document is loaded lazily from the settings
 * file, or built empty when the file is absent. Subclasses read values in LoadSettings and write
 * them back in SaveSettings through SetSetting; Save calls SaveSettings and then writes the file.
 * A watcher on the file's directory schedules a reload one second after each write, which clears
 * the cached document and calls LoadSettings again.
 */
using System;
using System.IO;
using System.Threading;
using System.Xml;

using CymeVik.Common.Core.Constants;

namespace CymeVik.Common.Core
{
    public abstract class XmlBasedSettings<TClass> : NotifyPropertyChangeBase<TClass>
    {
        /// <summary>
        /// Prepended to every CymeVikSetting name, so a setting Foo is stored under the key
        /// Dev.Foo; overloads taking a string name use it exactly as given.
        /// </summary>
        private const string DevelopmentSettingPrefix = "Dev.";

        private const string SettingSelector = "add[@key='{0}']";

        private readonly string _settingsFile;

        private XmlElement _appSettingsNode;

        private FileSystemWatcher _fileWatcher;

        private Timer _reloadTimer;

        private XmlDocument _xmlDocument;

        protected XmlBasedSettings()
        {
        }

        protected XmlBasedSettings(string settingsFile)
        {
            _settingsFile = settingsFile;
            // Initialize calls LoadSettings here, inside the base constructor, so it runs before
            // any derived constructor body has assigned its fields.
            Initialize();
        }

        public string SettingsFilePath
        {
            get
            {
                return _settingsFile;
            }
        }

        protected FileSystemWatcher FileWatcher
        {
            get
            {
                return _fileWatcher;
            }
        }

        private XmlElement AppSettingsNode
        {
            get
            {
                if (_appSettingsNode == null)
                {
                    _appSettingsNode = (XmlElement)Document.SelectSingleNode("/configuration/appSettings");
                }
                return _appSettingsNode;
            }
        }

        private XmlDocument Document
        {
            get
            {
                if (_xmlDocument == null)
                {
                    var document = new XmlDocument();
                    // A missing file is not an error: reads return their defaults until Save
                    // writes the file.
                    if (File.Exists(_settingsFile))
                    {
                        document.Load(_settingsFile);
                    }
                    else
                    {
                        document.LoadXml(
                           "<?xml version=\"1.0\" encoding=\"utf-8\"?><configuration><appSettings/></configuration>");
                    }
                    _xmlDocument = document;
                }
                return _xmlDocument;
            }
        }

        public void Save()
        {
            // SaveSettings runs first so the subclass can copy its values into the document before
            // it is written; _xmlDocument is used directly, so an earlier read or write must
            // already have loaded it.
            SaveSettings();

            _xmlDocument.Save(_settingsFile);
        }

        public abstract void SaveSettings();

        protected XmlElement CreateSettingElement(string name, string value)
        {
            var element = Document.CreateElement("add");
            var key = Document.CreateAttribute("key");
            var val = Document.CreateAttribute("value");

            key.Value = name;
            val.Value = value;

            element.Attributes.Append(key);
            element.Attributes.Append(val);

            return element;
        }

        protected bool DoesSettingExist(CymeVikSetting setting)
        {
            var name = DevelopmentSettingPrefix + setting;
            var selector = string.Format(SettingSelector, name);

            var element = (XmlElement)AppSettingsNode.SelectSingleNode(selector);

            return element != null;
        }

        protected bool GetBooleanSetting(CymeVikSetting setting, bool defaultValue)
        {
            return GetBooleanSetting(DevelopmentSettingPrefix + setting, defaultValue);
        }

        protected bool GetBooleanSetting(string name, bool defaultValue)
        {
            // Handle these properly in a case insensitive way, so don't use TryParse.
            var textValue = GetSetting(name);
            // T and F match in any case, so t gives true; any other text, including True and the
            // empty string from a missing key, goes to TypeConvert with the default.
            if (textValue.ToUpper() == "F") return false;
            if (textValue.ToUpper() == "T") return true;
            return TypeConvert.ChangeType(textValue, defaultValue);
        }

        protected T GetSetting<T>(CymeVikSetting setting, T defaultValue)
        {
            return TypeConvert.ChangeType(GetSetting(DevelopmentSettingPrefix + setting), defaultValue);
        }

        protected string GetSetting(CymeVikSetting setting, string defaultValue)
        {
            return GetSetting(DevelopmentSettingPrefix + setting, defaultValue);
        }

        protected string GetSetting(string name, string defaultValue)
        {
            var value = GetSetting(name);

            // An empty value and a missing key both yield the default, since GetSetting(name)
            // returns an empty string for either.
            if (string.IsNullOrEmpty(value))
            {
                return defaultValue;
            }

            return value;
        }

        protected string GetSetting(CymeVikSetting setting)
        {
            return GetSetting(DevelopmentSettingPrefix + setting);
        }

        protected string GetSetting(string name)
        {
            var selector = string.Format(SettingSelector, name);

            var element = (XmlElement)AppSettingsNode.SelectSingleNode(selector);

            if (element == null)
            {
                return "";
            }

            return element.GetAttribute("value");
        }

        protected void SetSetting(string name, int value)
        {
            SetSetting(name, value.ToString());
        }

        protected void SetSetting(string name, bool value)
        {
            // bool.ToString writes True or False, which GetBooleanSetting does not treat as T or F
            // but passes on to TypeConvert.
            SetSetting(name, value.ToString());
        }

        protected void SetSetting(string name, string value)
        {
            // No Dev. prefix is added here, so callers must pass the full key, such as Dev.Foo, to
            // write what the CymeVikSetting getters read.
            var selector = string.Format(SettingSelector, name);

            var element = (XmlElement)AppSettingsNode.SelectSingleNode(selector);

            if (element == null)
            {
                element = AddSetting(name, value);
            }

            element.SetAttribute("value", value);
        }

        private XmlElement AddSetting(string name, string value)
        {
            var newNode = CreateSettingElement(name, value);

            AppSettingsNode.AppendChild(newNode);

            return newNode;
        }

        protected abstract void LoadSettings();

        private void Initialize()
        {
            var fileInfo = new FileInfo(_settingsFile);
            _fileWatcher = new FileSystemWatcher(fileInfo.DirectoryName);
            _fileWatcher.Changed += FileWatcherChanged;
            _fileWatcher.EnableRaisingEvents = true;
            _fileWatcher.NotifyFilter = NotifyFilters.LastWrite;

            LoadSettings();
        }

        private void ReloadTimerCallback(object state)
        {
            _reloadTimer = null;

            var previousDocument = _xmlDocument;
            var previousAppSettingsNode = _appSettingsNode;

            // Clearing both caches makes Document reread the file from disk the next time
            // LoadSettings reads a setting.
            _xmlDocument = null;
            _appSettingsNode = null;

            try
            {
                LoadSettings();
            }
            catch
            {
                // Since there is a problem with the settings, do not override what was loaded currently if something else
                // caused the file to change.
                _xmlDocument = previousDocument;
                // Restores the previous document and node when LoadSettings throws, so a
                // half-written or invalid file leaves the last good settings in place.
                _appSettingsNode = previousAppSettingsNode;
            }
        }

        private void FileWatcherChanged(object sender, FileSystemEventArgs e)
        {
            if (e.FullPath == Path.GetFullPath(_settingsFile))
            {
                // A one-second due time with a zero period gives a single callback once the write
                // has had time to finish; the field keeps the timer referenced until it fires.
                _reloadTimer = new Timer(ReloadTimerCallback, null, new TimeSpan(0, 0, 0, 1), new TimeSpan(0, 0, 0, 0));
            }
        }
    }
}
