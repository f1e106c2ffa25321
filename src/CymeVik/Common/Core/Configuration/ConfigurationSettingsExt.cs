using System.Configuration;

namespace CymeVik.Common.Core.Configuration
{
    /// <summary>
    /// Reads the appSettings of a configuration file other than the running program's own.
    /// </summary>
    public abstract class ConfigurationSettingsExt
    {
        private readonly System.Configuration.Configuration _configuration;

        /// <summary>
        /// Opens a connection to a configuration file.
        /// </summary>
        /// <param name="configFile">The path to the configuration file to open.</param>
        protected ConfigurationSettingsExt(string configFile)
        {
            var map = new ExeConfigurationFileMap { ExeConfigFilename = configFile };
            _configuration = ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None);
        }

        /// <summary>
        /// The value of the appSettings key, or null when the file has no such key.
        /// </summary>
        public string GetApplicationSettingString(string key)
        {
            KeyValueConfigurationElement setting = _configuration.AppSettings.Settings[key];
            return setting == null ? null : setting.Value;
        }
    }
}
