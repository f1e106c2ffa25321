/*
 * Carries the system-wide database settings between HTTP requests and the business settings
 * object. The main constructor flattens a CymeVikDbSettings, including its nested SmtpConfig, into
 * one level of properties, and UpdateBusinessObject writes them back the other way.
 * IsAnySmtpSettingDifferent compares only the SMTP group against a settings object. GetValueByName
 * and SetValueByName reach any property through reflection by its name, after checking that the
 * property exists. For SetValueByName, the text is first parsed to int or bool according to the
 * property it names.
 */
using System;

using CymeVik.Business.Config;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Web.Services.Models
{
    /// <summary>
    /// Http Response/Request Model for the Database Settings.
    /// </summary>
    public class DatabaseSettingsModel
    {

		public string HostName { get; set; }

		/// <summary>
		/// Read only by UpdateBusinessObject, where it sets both
		/// SmtpConfig.IgnoreInvalidSmtpSettings and the opposite SmtpConfig.AreSettingsValid.
		/// </summary>
		public bool IgnoreInvalidSmtpSettings { get; set; }

		public int NewMessageNotificationMinutes { get; set; }

		public string PortalHostName { get; set; }

		public string RemoteDocumentPath { get; set; }

		public int RewardPointsPerDollar { get; set; }

		public bool SendErrorsToGalriNex { get; set; }

		public string SmtpDomain { get; set; }

		public bool SmtpEnableSsl { get; set; }

		public string SmtpPassword { get; set; }

		public int SmtpPort { get; set; }

		public string SmtpServer { get; set; }

		public string SmtpUsername { get; set; }

		public string SystemAdministratorEmailAddress { get; set; }

		public string TangoApiKey { get; set; }

		public string TangoApiUrl { get; set; }

		public string TangoPlatform { get; set; }

		public string TangoTestApiKey { get; set; }

		public string TangoTestApiUrl { get; set; }

		public string TangoTestGroupId { get; set; }

		public string TangoTestPlatform { get; set; }

		public bool UserNotificationsEnabled { get; set; }

		public DatabaseSettingsModel()
		{
		}

		/// <summary>
		/// SMTP values come from settings.SmtpConfig and are stored under Smtp-prefixed names, so
		/// SmtpConfig must be non-null.
		/// </summary>
		public DatabaseSettingsModel(CymeVikDbSettings settings)
		{
			HostName = settings.HostName;
			NewMessageNotificationMinutes = settings.NewMessageNotificationMinutes;
			PortalHostName = settings.PortalHostName;
			RemoteDocumentPath = settings.RemoteDocumentPath;
			RewardPointsPerDollar = settings.RewardPointsPerDollar;
			SendErrorsToGalriNex = settings.SendErrorsToGalriNex;
			SmtpDomain = settings.SmtpConfig.Domain;
			SmtpEnableSsl = settings.SmtpConfig.EnableSsl;
			SmtpPassword = settings.SmtpConfig.Password;
			SmtpPort = settings.SmtpConfig.Port;
			SmtpServer = settings.SmtpConfig.Server;
			SmtpUsername = settings.SmtpConfig.Username;
			SystemAdministratorEmailAddress = settings.SystemAdministratorEmailAddress;
			TangoApiKey = settings.TangoApiKey;
			TangoApiUrl = settings.TangoApiUrl;
			TangoPlatform = settings.TangoPlatform;
			TangoTestApiKey = settings.TangoTestApiKey;
			TangoTestApiUrl = settings.TangoTestApiUrl;
			TangoTestGroupId = settings.TangoTestGroupId;
			TangoTestPlatform = settings.TangoTestPlatform;
			UserNotificationsEnabled = settings.UserNotificationsEnabled;
		}

        /// <summary>
        /// Chains six != checks and returns true at the first mismatch. Strings compare by exact
        /// ordinal value, so "Mail.Example" against "mail.example" counts as different. Null equals
        /// null.
        /// </summary>
        public bool IsAnySmtpSettingDifferent(CymeVikDbSettings settings)
        {
            return settings.SmtpConfig.Domain != SmtpDomain ||
                    settings.SmtpConfig.Password != SmtpPassword ||
                    settings.SmtpConfig.Port != SmtpPort ||
                    settings.SmtpConfig.Server != SmtpServer ||
                    settings.SmtpConfig.Username != SmtpUsername ||
                    settings.SmtpConfig.EnableSsl != SmtpEnableSsl;
        }

        /// <summary>
        /// Overwrites the fields of the passed settings object in place, so the caller holds the
        /// changes through its own reference.
        /// </summary>
        public void UpdateBusinessObject(CymeVikDbSettings settings)
        {
            settings.HostName = HostName;
            settings.NewMessageNotificationMinutes = NewMessageNotificationMinutes;
            settings.PortalHostName = PortalHostName;
            settings.RemoteDocumentPath = RemoteDocumentPath;
            settings.RewardPointsPerDollar = RewardPointsPerDollar;
            settings.SendErrorsToGalriNex = SendErrorsToGalriNex;

            // The two SMTP flags are always opposites: IgnoreInvalidSmtpSettings true gives
            // AreSettingsValid false, and false gives true.
            settings.SmtpConfig.AreSettingsValid = !IgnoreInvalidSmtpSettings;
            settings.SmtpConfig.IgnoreInvalidSmtpSettings = IgnoreInvalidSmtpSettings;
            settings.SmtpConfig.Domain = SmtpDomain;
            settings.SmtpConfig.Password = SmtpPassword;
            settings.SmtpConfig.Port = SmtpPort;
            settings.SmtpConfig.Server = SmtpServer;
            settings.SmtpConfig.Username = SmtpUsername;
            settings.SmtpConfig.EnableSsl = SmtpEnableSsl;

            settings.SystemAdministratorEmailAddress = SystemAdministratorEmailAddress;
            settings.TangoApiKey = TangoApiKey;
            settings.TangoApiUrl = TangoApiUrl;
            settings.TangoPlatform = TangoPlatform;
            settings.TangoTestApiKey = TangoTestApiKey;
            settings.TangoTestApiUrl = TangoTestApiUrl;
            settings.TangoTestGroupId = TangoTestGroupId;
            settings.TangoTestPlatform = TangoTestPlatform;
            settings.UserNotificationsEnabled = UserNotificationsEnabled;
        }

        /// <summary>
		/// Retrieves a setting value by name.
        /// </summary>
        /// <remarks>
        /// <para>
        /// This function is used by to retrieve a setting value by name.
        /// </para>
        /// </remarks>
        /// <param name="name">The name of the setting to retrieve, i.e. "HostName".</param>
        /// <returns>The value assigned to the setting name</returns>
        public string GetValueByName(string name)
        {
            // Throws a KeyNotFound WebApiException for an unknown name before any reflection read
            // is tried.
            VerifyPropertyExists(name);

            // A bool comes back as "True" or "False" and an int as its ToString text. For example,
            // SmtpPort 587 returns "587".
            object value = ReflectionUtils.GetPropertyValue(this, name);

            // A string property that is null yields null here.
            return value?.ToString();
        }

        /// <summary>
		/// Sets a setting value by name.
        /// </summary>
        /// <remarks>
        /// <para>
        /// This function is used by to set a setting value by name.
        /// </para>
        /// </remarks>
        /// <param name="name">The name of the setting to set, i.e. "Timeout".</param>
        /// <param name="value">The value to set, must be parseable based on the type of the target setting.</param>
        public void SetValueByName(string name, string value)
        {
            // The names in the two lists below match case-insensitively. Any other existing
            // property takes the raw string.
            VerifyPropertyExists(name);

            // The int properties need their text parsed before assignment; text that does not
            // parse raises an InvalidValue error.
            if (string.Equals(name, nameof(SmtpPort), StringComparison.InvariantCultureIgnoreCase) ||
                string.Equals(name, nameof(NewMessageNotificationMinutes), StringComparison.InvariantCultureIgnoreCase) ||
                string.Equals(name, nameof(RewardPointsPerDollar), StringComparison.InvariantCultureIgnoreCase))
            {
                // "587" parses to 587. Text such as "abc", or a number beyond the int range such
                // as "3000000000", throws before any assignment.
                ReflectionUtils.SetPropertyValue(this, name, ParseInt(name, value));
            }
            else if (string.Equals(name, nameof(IgnoreInvalidSmtpSettings), StringComparison.InvariantCultureIgnoreCase) ||
                        string.Equals(name, nameof(SendErrorsToGalriNex), StringComparison.InvariantCultureIgnoreCase) ||
                        string.Equals(name, nameof(SmtpEnableSsl), StringComparison.InvariantCultureIgnoreCase) ||
                        string.Equals(name, nameof(UserNotificationsEnabled), StringComparison.InvariantCultureIgnoreCase))
            {
                // bool.TryParse accepts "true" or "FALSE" in any letter case, but not "1" or
                // "yes", which throw.
                ReflectionUtils.SetPropertyValue(this, name, ParseBool(name, value));
            }
            else
            {
                // The string goes in unchanged, null included, with no validation.
                ReflectionUtils.SetPropertyValue(this, name, value);
            }
        }

        /// <summary>
        /// Used only for the four bool settings. On failure, no property has been touched yet.
        /// </summary>
        private static bool ParseBool(string name, string value)
        {
            if (bool.TryParse(value, out bool result))
            {
                return result;
            }

            // The error names the SystemWideSettings entity together with the rejected setting
            // name and value.
            throw new WebApiException(ErrorDefinition.Entity
                .InvalidValue.ToError(new ErrorDetailEntity(EntityType.SystemWideSettings, EntityType.SystemWideSettings.ToString()), name, value));
        }

        /// <summary>
        /// int.TryParse follows the current culture's number rules, and empty or null text fails.
        /// </summary>
        private static int ParseInt(string name, string value)
        {
            if (int.TryParse(value, out int result))
            {
                return result;
            }

            throw new WebApiException(ErrorDefinition.Entity
                .InvalidValue.ToError(new ErrorDetailEntity(EntityType.SystemWideSettings, EntityType.SystemWideSettings.ToString()), name, value));
        }

        /// <summary>
        /// Used as a guard by both by-name accessors, so each of them fails the same way on a bad
        /// name.
        /// </summary>
        private void VerifyPropertyExists(string name)
        {
            if (!ReflectionUtils.HasProperty(this, name))
            {
                throw new WebApiException(ErrorDefinition.General.KeyNotFound.ToError(string.Format("Attribute Name: {0}", name)));
            }
        }
    }
}
