/*
 * Supplies the ICymeVikSettings values that ApplicationContext uses before the application
 * registers its own settings. Most getters throw NotImplementedException, EncryptParameters
 * reports false, and Save throws, so callers holding the default can rely only on
 * DbConnectionString and EncryptParameters.
 */
using System;
using CymeVik.Common.Core.Configuration;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Common.Core.Applications
{
    /// <summary>
    /// Fallback settings used until the application registers its own; only DbConnectionString
    /// stores a value.
    /// </summary>
    public class DefaultCymeVikSettings : NotifyPropertyChangeBase<DefaultCymeVikSettings>, ICymeVikSettings
    {
        /// <summary>
        /// Save throws, so a DbConnectionString assigned here lives only in memory on this
        /// instance.
        /// </summary>
        public void Save()
        {
            throw new NotImplementedException();
        }
        public bool AllowCulturePreference
        {
            get { throw new NotImplementedException(); }
        }
        public bool AllowCustomerToTurnOnRawExports
        {
            get { throw new NotImplementedException(); }
        }
        public bool AllowLocalhostAutoLogin
        {
            get { throw new NotImplementedException(); }
        }
        public string AutoLoginPassword
        {
            get { throw new NotImplementedException(); }
        }
        public string AutoLoginUsername
        {
            get { throw new NotImplementedException(); }
        }
        public string DatabaseName
        {
            get { throw new NotImplementedException(); }
        }
        /// <summary>
        /// Plain auto-property, so it can be set and read before any settings are registered.
        /// </summary>
        public string DbConnectionString { get; set; }
        public string DevelopmentPassword
        {
            get { throw new NotImplementedException(); }
        }
        public string DevelopmentUser
        {
            get { throw new NotImplementedException(); }
        }
        /// <summary>
        /// Reads false and the setter throws, so turning encryption on needs other settings
        /// registered through ApplicationContext.RegisterCymeVikSettings.
        /// </summary>
        public bool EncryptParameters { get { return false; } set { throw new NotImplementedException(); } }
        /// <summary>
        /// Both accessors throw, so code reading IsSecurityOn before registration fails rather than
        /// getting a default.
        /// </summary>
        public bool IsSecurityOn { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
        public int RenewSessionIntervalMinutes
        {
            get { throw new NotImplementedException(); }
        }
        public string SettingsFilePath
        {
            get { throw new NotImplementedException(); }
        }
    }
}
