/*
 * Moves a fixed list of appSettings values from an XML configuration file into existing
 * dbo.CymeVikSystem rows, then removes those keys from the file. Execute continues only when its
 * file path is non-empty. It loads the document, reads every listed value into _settings and
 * updates the database. It then copies the file to a free backup name, and only after that deletes
 * the keys and saves over the original. Because the backup is taken before the save, the file's
 * earlier content survives.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Xml;
using CymeVik.Common.Core.Db;

namespace CymeVik.Common.Patch
{
    public class Patch_3_1_0291 : IPatch
    {
        /// <summary>
        /// XPath for an &lt;add&gt; child whose key attribute equals the formatted name; the name
        /// is inserted as is between single quotes.
        /// </summary>
        private const string SettingSelector = "add[@key='{0}']";

        private XmlElement _appSettingsNode;
        private SqlExecutor _executor;
        private readonly XmlDocument _document = new XmlDocument();
        /// <summary>
        /// Setting name to the value read from the file, filled before any database or file change.
        /// </summary>
        private readonly IDictionary<string, string> _settings = new Dictionary<string, string>();
        private string _settingsFilePath;

        public void Execute(string connectionString)
        {
            string filePath = null;
            if (string.IsNullOrEmpty(filePath)) return;

            _settingsFilePath = filePath;
            _executor = new SqlExecutor(connectionString);
            _document.Load(filePath);
            _appSettingsNode = (XmlElement)_document.SelectSingleNode("/configuration/appSettings");

            LoadSettingsFromCymeVikConfig();

            foreach (var setting in _settings) UpdateSettingInDatabase(setting.Key, setting.Value);

            var filename = _settingsFilePath;
            System.IO.File.Copy(filename, GetBackupFileName(filename));

            foreach (var setting in _settings) DeleteSettingFromXmlFile(setting.Key);
            _document.Save(_settingsFilePath);
        }

        private void AddSettingToDictionary(string setting)
        {
            // Dictionary.Add throws on a repeated name, so each setting may be listed only once
            // per instance.
            _settings.Add(setting, GetSettingFromXml(setting));
        }

        private void DeleteSettingFromDatabase(string attribute)
        {
            const string sqlQuery = "DELETE FROM dbo.CymeVikSystem WHERE Attribute = @Attribute";

            var paramAttribute = SqlExecutor.CreateSqlParameter("@Attribute", System.Data.SqlDbType.VarChar, 80, attribute);
            _executor.ExecuteNonQuery(sqlQuery, paramAttribute);
        }

        private void DeleteSettingFromXmlFile(string setting)
        {
            var selector = string.Format(SettingSelector, setting);
            var node = (XmlElement)_appSettingsNode.SelectSingleNode(selector);
            if (node == null) return;
            _appSettingsNode.RemoveChild(node);
        }

        /// <summary>
        /// Picks "name.bak", or if that exists the first free "name.bak0", "name.bak1" and so on,
        /// so an existing backup is not reused.
        /// </summary>
        private string GetBackupFileName(string cymeVikConfigFileName)
        {
            //set backup file name
            var bakFileName = cymeVikConfigFileName + ".bak";
            if (!System.IO.File.Exists(bakFileName)) {
                return bakFileName;
            }

            for (var i = 0; i < int.MaxValue; i++) {
                var tempBakFileName = bakFileName + i;
                if (!System.IO.File.Exists(tempBakFileName)) {
                    return tempBakFileName;
                }
            }

            return bakFileName;
        }

        private string GetSettingFromXml(string name)
        {
            var selector = string.Format(SettingSelector, name);
            var node = (XmlElement)_appSettingsNode.SelectSingleNode(selector);
            // A key missing from the file yields an empty string, which is then written over an
            // existing database value.
            if (node == null) return "";
            return node.GetAttribute("value");
        }

        private void LoadSettingsFromCymeVikConfig()
        {
            AddSettingToDictionary("AllowCulturePreference");
            AddSettingToDictionary("Help.Url");

            AddSettingToDictionary("ExternalServerAddress");
            AddSettingToDictionary("RenewSessionIntervalMinutes");

            AddSettingToDictionary("Mail.SmtpServer");
            AddSettingToDictionary("Mail.Domain");
            AddSettingToDictionary("Mail.Username");
            AddSettingToDictionary("Mail.Password");
            AddSettingToDictionary("Mail.Port");
            AddSettingToDictionary("Mail.Settings.Valid");
            AddSettingToDictionary("SystemAdministratorEmailAddress");
            AddSettingToDictionary("SendErrorsToGalriNex");

            AddSettingToDictionary("TempDirectory");

            AddSettingToDictionary("TimeoutMinutes");

            AddSettingToDictionary("UserNotification.Enabled");
            AddSettingToDictionary("UserNotificationStartTime");
            AddSettingToDictionary("UserNotificationInterval");
        }

        private void UpdateSettingInDatabase(string name, string value)
        {
            const string sqlQuery = "SELECT Count(*) FROM dbo.CymeVikSystem WHERE Attribute = @Attribute";

            var param = SqlExecutor.CreateSqlParameter("@Attribute", System.Data.SqlDbType.VarChar, 80, name);
            var recordCount = _executor.SelectOneValue(sqlQuery, param);
            // Only an existing row is updated. A setting with no row is skipped, not inserted, yet
            // Execute still removes it from the file afterwards.
            var appSettingsNodeMissing = (int)recordCount == 0;
            if (appSettingsNodeMissing) return;

            const string sqlQueryUpdate = "UPDATE dbo.CymeVikSystem SET Value = @Value WHERE Attribute = @Attribute";
            var paramAttribute = SqlExecutor.CreateSqlParameter("@Attribute", System.Data.SqlDbType.VarChar, 80, name);
            var paramValue = SqlExecutor.CreateSqlParameter("@Value", System.Data.SqlDbType.VarChar, 80, value);
            _executor.ExecuteNonQuery(sqlQueryUpdate, paramAttribute, paramValue);
        }
    }
}
