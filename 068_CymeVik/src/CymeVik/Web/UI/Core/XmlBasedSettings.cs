using System;
using System.IO;
using System.Threading;
using System.Xml;
using CymeVik.Common.Core;

namespace CymeVik.Web.UI.Core
{
  /// <summary>
  /// Settings are kept as appSettings-style "add" elements with key and value attributes, and are
  /// reloaded about one second after the file is written.
  /// </summary>
  public abstract class XmlBasedSettings<TClass>: NotifyPropertyChangeBase<TClass>
  {
    private const string SettingSelector = "add[@key='{0}']";
    private XmlElement _appSettingsNode;

    private FileSystemWatcher _fileWatcher;
    private Timer _reloadTimer;
    private readonly string _settingsFile;
    private XmlDocument _xmlDocument;

    /// <summary>
    /// Gets the path to the XML file containing the settings.
    /// </summary>
    public string SettingsFilePath
    {
      get { return _settingsFile; }
    }

    protected FileSystemWatcher FileWatcher { get { return _fileWatcher; } }

    /// <summary>
    /// Cached; cleared on reload so the node is looked up again in the new document.
    /// </summary>
    private XmlElement AppSettingsNode
    {
      get
      {
        if(_appSettingsNode == null)
        {
          _appSettingsNode = (XmlElement) Document.SelectSingleNode("/configuration/appSettings");
        }
        return _appSettingsNode;
      }
    }

    private XmlDocument Document
    {
      get
      {
        if(_xmlDocument == null)
        {
          var document = new XmlDocument();
          // No resolver, so external DTDs and entities in the file are not fetched.
          document.XmlResolver = null;
          if(File.Exists(_settingsFile))
          {
            document.Load(_settingsFile);
          }
          else
          {
            // A missing file yields an empty appSettings section; nothing is written until Save is
            // called.
            document.LoadXml("<?xml version=\"1.0\" encoding=\"utf-8\"?><configuration><appSettings/></configuration>");
          }
          _xmlDocument = document;
        }

        return _xmlDocument;
      }
    }

    #region XmlBasedSettings Members

    /// <summary>
    /// Saves the settings.
    /// </summary>
    public void Save()
    {
      SaveSettings();
      // Save assumes Document has been read at least once; _xmlDocument is null until then.
      _xmlDocument.Save(_settingsFile);
    }

    #endregion



    /// <summary>
    /// Initializes a new instance of the <see cref="XmlBasedSettings{TClass}"/> class.
    /// </summary>
    /// <param name="settingsFile">The XML file containing the settings.</param>
    protected XmlBasedSettings(string settingsFile)
    {
      _settingsFile = settingsFile;
      Initialize();
    }

    /// <summary>
    /// Saves the settings.
    /// </summary>
    public abstract void SaveSettings();

    /// <summary>
    /// Loads the settings.
    /// </summary>
    protected abstract void LoadSettings();

    /// <summary>
    /// Gets a bool setting value.
    /// </summary>
    /// <param name="name">The name of the setting.</param>
    /// <param name="defaultValue">The default value, if no value found.</param>
    /// <returns>The setting value.</returns>
    protected bool GetBooleanSetting(string name, bool defaultValue)
    {
      var value = GetSetting(name);

      // "T" and "F" in any case are accepted besides values TypeConvert understands; a missing key
      // gives "" and falls through to that conversion.
      if (value.ToUpper() == "F")
      {
        return false;
      }

      if (value.ToUpper() == "T")
      {
        return true;
      }

      return TypeConvert.ChangeType(value, defaultValue);
    }

    protected string GetSetting(string name, string defaultValue)
    {
      var setting = GetSetting(name);
      // An empty value counts the same as a missing key.
      if(string.IsNullOrEmpty(setting))
      {
        return defaultValue;
      }
      return setting;
    }

    /// <summary>
    /// Gets a setting.
    /// </summary>
    /// <param name="name">The name of the setting.</param>
    /// <returns>The setting value.</returns>
    protected string GetSetting(string name) 
    {
      // The name goes into the XPath unescaped, so a name holding a single quote breaks the query.
      String xpath = String.Format(SettingSelector, name);
      XmlElement element = (XmlElement) AppSettingsNode.SelectSingleNode(xpath);
      if(element == null) 
      {
        // A missing key returns an empty string, never null.
        return "";
      }
      
      return element.GetAttribute("value");
    }

    /// <summary>
    /// Sets a setting.
    /// </summary>
    /// <param name="name">The name of the setting.</param>
    /// <param name="value">The value to set.</param>
    protected void SetSetting(string name, int value)
    {
      SetSetting(name, value.ToString());
    }

    /// <summary>
    /// Sets a setting.
    /// </summary>
    /// <param name="name">The name of the setting.</param>
    /// <param name="value">The value to set.</param>
    protected void SetSetting(string name, bool value) 
    {
      // bool.ToString writes "True" or "False", which GetBooleanSetting reads back through
      // TypeConvert rather than the T/F shortcut.
      SetSetting(name, value.ToString());
    }

    /// <summary>
    /// Sets a setting.
    /// </summary>
    /// <param name="name">The name of the setting.</param>
    /// <param name="value">The value to set.</param>
    protected void SetSetting(string name, string value) 
    {
      String xpath = String.Format(SettingSelector, name);
      XmlElement element = (XmlElement) AppSettingsNode.SelectSingleNode(xpath);
      if(element == null) 
      {
        // The new element already carries the value; setting it again below is harmless.
        element = AddSetting(name, value);
      }
      
      element.SetAttribute("value", value);
    }

    private XmlElement AddSetting(string name, string value)
    {
      XmlElement element = CreateSettingElement(name, value);
      AppSettingsNode.AppendChild(element);
      return element;
    }

    /// <summary>
    /// Creates a configuration setting element.
    /// </summary>
    /// <param name="name">Element name.</param>
    /// <param name="value">Element value.</param>
    /// <returns>Newly created setting element.</returns>
    protected XmlElement CreateSettingElement(string name, string value) 
    {
      XmlElement element = Document.CreateElement("add");
      XmlAttribute keyAttribute = Document.CreateAttribute("key");
      XmlAttribute valueAttribute = Document.CreateAttribute("value");
      
      keyAttribute.Value = name;
      valueAttribute.Value = value;
      element.Attributes.Append(keyAttribute);
      element.Attributes.Append(valueAttribute);

      return element;
    }

    #region Private methods

    private void Initialize()
    {
      FileInfo info = new FileInfo(_settingsFile);
      // The whole directory is watched; changes to other files are filtered out in
      // FileWatcherChanged.
      _fileWatcher = new FileSystemWatcher(info.DirectoryName);
      _fileWatcher.Changed += FileWatcherChanged;
      _fileWatcher.EnableRaisingEvents = true;
      _fileWatcher.NotifyFilter = NotifyFilters.LastWrite;

      // Called from the base constructor, so derived fields are not yet initialized when
      // LoadSettings runs.
      LoadSettings();
    }

    private void ReloadTimerCallback(Object state)
    {
      _reloadTimer = null;
      var previousDocument = _xmlDocument;
      var previousAppSettingsNode = _appSettingsNode;
      // Clearing both caches makes the next read load the file afresh.
      _xmlDocument = null;
      _appSettingsNode = null;
      try
      {
        LoadSettings();
      }
      catch(Exception)
      {
        // Ignore any failures to reload
        _xmlDocument = previousDocument;
        _appSettingsNode = previousAppSettingsNode;
      }
    }

    private void FileWatcherChanged(Object sender, FileSystemEventArgs e)
    {
      if(e.FullPath == Path.GetFullPath(_settingsFile))
      {
        // A period of zero fires the callback once; each new change event replaces the timer, so a
        // burst of writes is followed by a reload about one second later.
        _reloadTimer = new Timer(ReloadTimerCallback, null, new TimeSpan(0, 0, 0, 1), new TimeSpan(0));
      }
    }

    #endregion
  }
}
