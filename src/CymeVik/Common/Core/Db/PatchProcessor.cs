using System;
using System.Data.SqlClient;
using System.Text.RegularExpressions;

namespace CymeVik.Common.Core.Db
{
    /// <summary>
    /// Reports each statement of the patch script as executed or skipped, by comparing the patch
    /// version named in it with the stored DbVersion.
    /// </summary>
    public class PatchProcessor : SqlScriptProcessor
    {
        /// <summary>
        /// Matches a comment such as "-- 3.12.0045-AddIndex.sql". Group 1 is the version and group
        /// 2 the file name. The dot before "sql" is unescaped, so it matches any character.
        /// </summary>
        private const string PatchNumberMatchRegex = @"-- ([0-9]{1,2}\.[0-9]{1,2}\.[0-9]{0,4})-([a-zA-Z0-9-_]*).sql";
        private readonly string _databaseVersion;

        public PatchProcessor(string connectionString, string sqlScriptFilePath)
            : base(connectionString, sqlScriptFilePath)
        {
            _databaseVersion = (string)new SqlExecutor(connectionString).SelectOneValue("SELECT Value FROM CymeVikSystem WHERE Attribute = 'DbVersion'");
        }

        protected override void ScriptStatementProcessed(string statement)
        {
            Match matches = Regex.Match(statement, PatchNumberMatchRegex);

            string version = matches.Groups[1].Value;
            string patchFileName = matches.Groups[2].Value;

            // Versions are compared part by part as numbers, so "3.9" sorts before "3.10". A
            // statement with no match yields an empty version, which compares at or below any
            // stored version and is reported as Skip.
            if (CompareVersions(version, _databaseVersion) <= 0)
            {
                // Skip already implemented patches
                OnItemProcessed(new SqlScriptProcessorEventArgs(new SqlScriptProcessorAction(SqlAction.Skip, SqlObjectType.Patch, version, patchFileName)));
            }
            else
            {
                OnItemProcessed(new SqlScriptProcessorEventArgs(new SqlScriptProcessorAction(SqlAction.Execute, SqlObjectType.Patch, version, patchFileName)));
            }
        }
    }
}
