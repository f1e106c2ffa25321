/*
 * Reads and writes the key/value rows of the CymeVikSystem table through LINQ to SQL data
 * contexts. GetCymeVikDbSettings loads every row into a dictionary in one query and copies the
 * known keys onto a new CymeVikDbSettings object. SaveCymeVikDbSettings turns that object back
 * into key/string pairs and hands them to Update, which upserts them in one transaction on its own
 * connection. GetDatabaseVersion reads the single DbVersion row on a connection the caller
 * supplies. The generic delete, save and fetch methods of this partial class also use the
 * LinqQuery expressions and the DeleteCustom, SaveCustom and GetLoadOptions hooks.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using CymeVik.Business.Config;
using CymeVik.Business.Core;
using CymeVik.Business.Data.Core;
using CymeVik.Business.Data.DataContexts;
using CymeVik.Business.Security;
using CymeVik.Business.Systems;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Utils;
using CymeVik.Data.Core;

namespace CymeVik.Business.Data.Dao.Security
{
    public static partial class CymeVikSystemDAO
    {
        /// <summary>
        /// Key of the row holding the schema version string, read by both GetDatabaseVersion and
        /// GetCymeVikDbSettings.
        /// </summary>
        private const string DbVersionAttributeName = "DbVersion";

        /// <summary>
        /// These query expressions run through the data context's Execute call. Both single-row
        /// lookups filter on the Attribute column and use SingleOrDefault, so a missing key yields
        /// null and two rows with the same key throw.
        /// </summary>
        private static class LinqQuery
        {
            internal static readonly Expression<Func<SecurityDataContext, string, CymeVikSystem>> GetByKey =
                    (db, attribute) => db.CymeVikSystem.SingleOrDefault(alias => alias.Attribute == attribute);

            internal static readonly Expression<Func<SecurityDataContext, string, CymeVikSystem>> GetAttribute =
                    (db, attribute) => db.CymeVikSystem.SingleOrDefault(s => s.Attribute == attribute);

            /// <summary>
            /// Returns the whole table unfiltered, which GetCymeVikDbSettings turns into a
            /// dictionary.
            /// </summary>
            internal static readonly Expression<Func<SecurityDataContext, IQueryable<CymeVikSystem>>> GetAllAttributes =
                    (db) => db.CymeVikSystem;
        }

        /// <summary>
        /// Returning false makes the generated Delete go on with its own lookup and delete.
        /// </summary>
        private static bool DeleteCustom(string attribute, CymeVik.Data.Core.SqlContext context)
        {
            return false;
        }

        /// <summary>
        /// sourceMethod is ignored, so every caller gets the shared default options for the depth
        /// it passes.
        /// </summary>
        private static DataLoadOptions GetLoadOptions(string sourceMethod, int childDepth)
        {
            return GetDefaultLoadOptions(childDepth);
        }

        /// <summary>
        /// Returning false lets the generated Save go on with its own insert-or-attach path.
        /// </summary>
        private static bool SaveCustom(CymeVikSystem entity, CymeVik.Data.Core.SqlContext context)
        {
            return false;
        }

        /// <summary>
        /// Returns null when no DbVersion row exists, because of the null-conditional on the query
        /// result.
        /// </summary>
        public static string GetDatabaseVersion(SqlConnection connection)
        {
            using var sqlContext = new CymeVik.Data.Core.SqlContext(connection);
            using (var dbCtx = GetDataContextForSelect(sqlContext))
            {
                return dbCtx.Execute(LinqQuery.GetAttribute, DbVersionAttributeName)?.Value;
            }
        }

        /// <summary>
        /// Get the CymeVik DB settings from the database
        /// </summary>
        /// <param name="connectionString">The connection string</param>
        /// <returns>A <c>CymeVikDbSettings</c> instance.</returns>
        public static CymeVikDbSettings GetCymeVikDbSettings(string connectionString)
        {
            Dictionary<string, string> settings;

            using (var sqlContext = new CymeVik.Data.Core.SqlContext(new SqlConnection(connectionString)))
            {
                using var dbCtx = GetDataContextForSelect(sqlContext);
                // The query is materialised here, inside the using block, before the context is
                // disposed. ToDictionary throws if two rows share an Attribute value. The default
                // string comparer makes the later lookups case-sensitive, so a row keyed
                // "hostname" would not match "HostName".
                settings = dbCtx.Execute(LinqQuery.GetAllAttributes).ToDictionary(s => s.Attribute, s => s.Value);
            }

            // Add database-specific defautls for the first time around that the database normally doesn't have settings for.
            CymeVikDbSettings cymeVikSettings = new CymeVikDbSettings();

            // Keys read without a default come back as an empty string when their row is absent.
            cymeVikSettings.DbVersion = GetSetting(settings, DbVersionAttributeName);
            cymeVikSettings.HostName = GetSetting(settings, "HostName");
            cymeVikSettings.PortalHostName = GetSetting(settings, "PortalHostName");
            // Keys read with a default keep the value the CymeVikDbSettings constructor set
            // whenever the row is absent.
            cymeVikSettings.SystemAdministratorEmailAddress = GetSetting(settings, "SystemAdministratorEmailAddress", cymeVikSettings.SystemAdministratorEmailAddress);
            // Typed keys always pass through ChangeType, with the property's current value or a
            // literal such as 100 or false as its argument, so a missing row reaches ChangeType as
            // an empty string.
            cymeVikSettings.UserNotificationsEnabled = GetSetting(settings, "UserNotification.Enabled").ChangeType(cymeVikSettings.UserNotificationsEnabled);
            cymeVikSettings.RemoteDocumentPath = GetSetting(settings, "RemoteDocumentPath");
            cymeVikSettings.RewardPointsPerDollar = GetSetting(settings, "RewardPointsPerDollar").ChangeType(100);
            cymeVikSettings.NewMessageNotificationMinutes = GetSetting(settings, "NewMessageNotificationMinutes").ChangeType(cymeVikSettings.NewMessageNotificationMinutes);
            cymeVikSettings.TangoApiUrl = GetSetting(settings, "TangoApiUrl");
            cymeVikSettings.TangoTestApiUrl = GetSetting(settings, "TangoTestApiUrl");
            cymeVikSettings.SendErrorsToGalriNex = GetSetting(settings, "SendErrorsToGalriNex").ChangeType(cymeVikSettings.SendErrorsToGalriNex);

            cymeVikSettings.SmtpConfig.IgnoreInvalidSmtpSettings = GetSetting(settings, "Mail.Settings.IgnoreInvalid").ChangeType(cymeVikSettings.SmtpConfig.IgnoreInvalidSmtpSettings);
            cymeVikSettings.SmtpConfig.Server = GetSetting(settings, "Mail.SmtpServer", cymeVikSettings.SmtpConfig.Server);
            cymeVikSettings.SmtpConfig.Domain = GetSetting(settings, "Mail.Domain", cymeVikSettings.SmtpConfig.Domain);
            cymeVikSettings.SmtpConfig.Username = GetSetting(settings, "Mail.Username", cymeVikSettings.SmtpConfig.Username);
            cymeVikSettings.SmtpConfig.Password = GetSetting(settings, "Mail.Password", cymeVikSettings.SmtpConfig.Password);
            cymeVikSettings.SmtpConfig.Port = GetSetting(settings, "Mail.Port").ChangeType(cymeVikSettings.SmtpConfig.Port);
            cymeVikSettings.SmtpConfig.EnableSsl = GetSetting(settings, "Mail.EnableSsl").ChangeType(false);

            // Load the "batch not running" check properties
            cymeVikSettings.LastBatchNotRunningCheckTime = DateUtils.ParseNeutralDateTime(GetSetting(settings, "LastBatchNotRunningCheckTime"));
            cymeVikSettings.SmtpConfig.AreSettingsValid = GetSetting(settings, "Mail.Settings.Valid").ChangeType(cymeVikSettings.SmtpConfig.AreSettingsValid);
            cymeVikSettings.ApplicationHelpUrl = GetSetting(settings, "Help.Url");

            return cymeVikSettings;
        }

        /// <summary>
        /// Save the CymeVik settings to the database.  If new, insert; if old, update.
        /// </summary>
        /// <param name="connectionString">The database connection string</param>
        /// <param name="cymeVikSettings">The settings to save</param>
        public static void SaveCymeVikDbSettings(string connectionString, CymeVikDbSettings cymeVikSettings)
        {
            // Every value is turned into a string because the table stores one string Value per
            // Attribute. The keys must match those that GetCymeVikDbSettings reads for a value to
            // survive a save and a reload.
            var settings = new Dictionary<string, string>();
            settings["HostName"] = cymeVikSettings.HostName;
            settings["PortalHostName"] = cymeVikSettings.PortalHostName;
            settings["SystemAdministratorEmailAddress"] = cymeVikSettings.SystemAdministratorEmailAddress;
            // bool.ToString() writes "True" or "False". A row holding "true" therefore differs
            // under the ordinal comparison in Update and is rewritten, even though the meaning is
            // the same.
            settings["UserNotification.Enabled"] = cymeVikSettings.UserNotificationsEnabled.ToString();
            settings["RemoteDocumentPath"] = cymeVikSettings.RemoteDocumentPath;
            settings["RewardPointsPerDollar"] = cymeVikSettings.RewardPointsPerDollar.ToString();
            settings["NewMessageNotificationMinutes"] = cymeVikSettings.NewMessageNotificationMinutes.ToString();
            settings["TangoApiUrl"] = cymeVikSettings.TangoApiUrl;
            settings["TangoTestApiUrl"] = cymeVikSettings.TangoTestApiUrl;
            settings["SendErrorsToGalriNex"] = cymeVikSettings.SendErrorsToGalriNex.ToString();

            settings["Mail.Settings.IgnoreInvalid"] = cymeVikSettings.SmtpConfig.IgnoreInvalidSmtpSettings.ToString();
            settings["Mail.SmtpServer"] = cymeVikSettings.SmtpConfig.Server;
            settings["Mail.Domain"] = cymeVikSettings.SmtpConfig.Domain;
            settings["Mail.Username"] = cymeVikSettings.SmtpConfig.Username;
            settings["Mail.Password"] = cymeVikSettings.SmtpConfig.Password;
            // Port and EnableSsl are formatted with the invariant culture, so the stored text does
            // not depend on the server's regional settings.
            settings["Mail.Port"] = cymeVikSettings.SmtpConfig.Port.ToString(CultureInfo.InvariantCulture);
            settings["Mail.EnableSsl"] = cymeVikSettings.SmtpConfig.EnableSsl.ToString(CultureInfo.InvariantCulture);

            // The timestamp goes through DateUtils so it is stored in the neutral form that
            // ParseNeutralDateTime reads back.
            settings["LastBatchNotRunningCheckTime"] = DateUtils.GetNeutralDateTime(cymeVikSettings.LastBatchNotRunningCheckTime);
            settings["Mail.Settings.Valid"] = cymeVikSettings.SmtpConfig.AreSettingsValid.ToString();
            // DbVersion and Help.Url are not in the dictionary, so saving settings leaves those
            // rows untouched.
            Update(connectionString, settings);
        }

        /// <summary>
        ///  Update or insert settings in the database.
        /// </summary>
        /// <param name="connectionString">The connection string</param>
        /// <param name="settings">The settings to save</param>
        private static void Update(string connectionString, Dictionary<string, string> settings)
        {
            // Update opens its own connection and transaction rather than taking a caller's
            // SqlContext, so every key written here is committed together at the end.
            var connection = new SqlConnection(connectionString);
            SqlTransaction transaction = null;
            connection.Open();

            try
            {
                transaction = connection.BeginTransaction();
                using (var dbCtx = GetDataContextForUpdate(new CymeVik.Data.Core.SqlContext(transaction)))
                {
                    foreach (var item in settings)
                    {
                        string settingName = item.Key;
                        string value = item.Value;

                        // This lookup runs on the update context, which tracks objects, so
                        // assigning Value below is what marks the row as changed for
                        // SubmitChanges.
                        var dbSetting = dbCtx.Execute(LinqQuery.GetAttribute, settingName);

                        // If the item doesn't exist, insert it.
                        if (dbSetting == null)
                        {
                            dbCtx.CymeVikSystem.InsertOnSubmit(new CymeVikSystem(settingName, value));
                        }
                        else
                        {
                            // If the item exists but the value hasn't changed (case-sensitive), do nothing
                            if (string.Equals(dbSetting.Value, value, StringComparison.Ordinal))
                            {
                                // Skipping unchanged values saves a SubmitChanges round trip. For
                                // example, a stored "587" for Mail.Port that equals the new "587"
                                // causes no write.
                                continue;
                            }

                            // Otherwise, update it.
                            dbSetting.Value = value;
                        }

                        // Changes are submitted key by key, but inside the one transaction, so
                        // nothing is committed until the commit below.
                        dbCtx.SubmitChanges();

                    }
                }

                SqlUtil.CommitTransaction(transaction);
            }
            catch (SqlException ex)
            {
                // Only a SqlException is rolled back here and then passed to
                // SqlUtil.HandleSqlException. Any other exception type leaves the method through
                // finally, which closes the connection.
                SqlUtil.RollbackTransaction(transaction);
                SqlUtil.HandleSqlException(ex);
            }
            finally
            {
                connection.Close();
            }
        }

        /// <summary>
        /// Get a setting from the setting collection
        /// </summary>
        /// <param name="settings">The settings</param>
        /// <param name="key">The key to retrieve the value for</param>
        /// <returns>The setting value.  If the key not found, string.Empty is returned.</returns>
        private static string GetSetting(Dictionary<string, string> settings, string key)
        {
            // A key that is present with a null Value returns null, not an empty string.
            if (settings.TryGetValue(key, out var value))
            {
                return value;
            }

            return "";
        }

        /// <summary>
        /// Unlike the two-argument overload, a missing key returns the caller's default. A present
        /// key still returns its stored value, even when that value is empty.
        /// </summary>
        private static string GetSetting(Dictionary<string, string> settings, string key, string defaultValue)
        {
            if (settings.TryGetValue(key, out var value))
            {
                return value;
            }

            return defaultValue;
        }
    }
}
