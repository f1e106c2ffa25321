using CymeVik.Common.Core.Configuration;

namespace CymeVik.Common.Core.Configuration
{
    /// <summary>
    /// Concrete subclass that adds no behaviour; all file handling comes from the
    /// ConfigurationSettingsExt base constructor.
    /// </summary>
    public class ConfigurationSettingsExtImpl: ConfigurationSettingsExt
    {
        #region constructors

        /// <summary>
        /// Opens a connection to a configuration file.
        /// </summary>
        /// <param name="configFile">The path to the configuration file to open.</param>
        public ConfigurationSettingsExtImpl(string configFile) : base(configFile)
        {
        }

        #endregion
    }
}
