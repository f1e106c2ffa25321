/*
 * Runs a SQL script file batch by batch on one open, non-pooled connection and reports each batch
 * through events. Batches are split on GO lines, and a batch holding a '#CS_PATCH' marker may
 * first run a C# patch class. Server errors arrive as info messages, which set Cancel, so the loop
 * stops at the next batch with Cancelled. Otherwise Succeeded is raised after the last batch.
 * Subclasses override ScriptStatementProcessed to decide what each executed batch reports.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using System.Text.RegularExpressions;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Patch;

namespace CymeVik.Common.Core.Db
{
    public class SqlScriptProcessor
    {
        public event EventHandler<SqlScriptProcessorEventArgs> Cancelled;
        public event EventHandler<SqlScriptProcessorEventArgs> Succeeded;
        public event EventHandler<SqlScriptProcessorEventArgs> Error;
        public event EventHandler<SqlScriptProcessorEventArgs> ItemProcessed;

        private string ConnectionString { get; set; }
        private string SqlScriptFilePath { get; set; }
        /// <summary>
        /// Checked before each batch; set by Connection_InfoMessage or by a caller to stop the run.
        /// </summary>
        public bool Cancel { get; set; }

        public void Run()
        {
            // Exceptions from reading the file or opening the connection propagate to the caller
            // rather than raising Error.
            var script = FileUtils.GetFileText(SqlScriptFilePath);

            SqlConnection connection = SqlExecutor.GetConnection(ConnectionString, false);

            SetConnectionToSendBackPrintStatements(connection);

            connection.Open();
            try
            {
                foreach (string statement in SqlExecutor.ParseScriptWithGoStatements(script))
                {
                    if (Cancel)
                    {
                        OnCancelled(new SqlScriptProcessorEventArgs());
                        // Returns inside the try, so the connection still closes but Succeeded is
                        // not raised.
                        return;
                    }

                    Match match = Regex.Match(statement, @"'#CS_PATCH (?<className>.+)'");
                    if (match.Success)
                    {
                        string databaseVersion = SqlExecutor.GetDatabaseVersion(ConnectionString);
                        string patchFileVersion = GetPatchFileVersion(statement);
                        // A null database version sorts below any patch version, so the class
                        // runs. An empty patch version, from a batch without SET @PatchVersion,
                        // sorts below a stored 3.1, so it does not run.
                        if (CompareVersions(databaseVersion, patchFileVersion) < 0)
                        {
                            string className = match.Groups["className"].Value;
                            // className must be a full type name in this assembly, with a
                            // parameterless constructor and implementing IPatch; it runs before
                            // the batch itself.
                            var patch = (IPatch)Activator.CreateInstance(System.Reflection.Assembly.GetExecutingAssembly().GetType(className));
                            patch.Execute(ConnectionString);
                        }
                    }

                    SqlExecutor.ExecuteNonQuery(connection, statement, true);

                    ScriptStatementProcessed(statement);
                }
            }
            finally
            {
                connection.Close();
            }

            OnCompleted(new SqlScriptProcessorEventArgs());
        }

        public SqlScriptProcessor(string connectionString, string sqlScriptFilePath)
        {
            ConnectionString = connectionString;
            SqlScriptFilePath = sqlScriptFilePath;
        }

        protected virtual void ScriptStatementProcessed(string statement)
        {
            Match matches = Regex.Match(statement, @"CREATE\s+(TABLE|INDEX|TYPE|PROC|FUNCTION)\s+(.+?)\s?(\(|FROM)", RegexOptions.IgnoreCase);
            // A batch with no match leaves key empty and returns through the default case. For
            // CREATE TABLE dbo.Foo (, key is TABLE and name is dbo.Foo.
            if (matches.Groups.Count > 0)
            {
                var key = matches.Groups[1].Value;
                var name = matches.Groups[2].Value;

                SqlObjectType objectType;

                switch (key)
                {
                    case "TABLE":
                        objectType = SqlObjectType.Table;
                        break;
                    case "INDEX":
                        objectType = SqlObjectType.Index;
                        break;
                    case "FUNCTION":
                        objectType = SqlObjectType.Function;
                        break;
                    case "PROC":
                        objectType = SqlObjectType.StoredProcedure;
                        break;
                    case "TYPE":
                        objectType = SqlObjectType.Type;
                        break;
                    default:
                        return;
                }


                OnItemProcessed(new SqlScriptProcessorEventArgs(new SqlScriptProcessorAction(SqlAction.Create, objectType, name)));
            }
        }

        /// <summary>
        /// Compares dotted versions part by part as whole numbers. Spaces and leading zeros are
        /// trimmed, a shorter part is smaller, equal lengths compare ordinally, and a missing part
        /// counts as empty. So 4.02.1 equals 4.2.1, and 3.1 equals 3.1.0 because 0 trims to empty.
        /// A null side falls back to ordinal comparison, where null sorts first.
        /// </summary>
        protected static int CompareVersions(string left, string right)
        {
            if (left == null || right == null)
            {
                return string.CompareOrdinal(left, right);
            }

            string[] leftParts = left.Split('.');
            string[] rightParts = right.Split('.');
            for (int i = 0; i < Math.Max(leftParts.Length, rightParts.Length); i++)
            {
                string l = i < leftParts.Length ? leftParts[i].Trim().TrimStart('0') : string.Empty;
                string r = i < rightParts.Length ? rightParts[i].Trim().TrimStart('0') : string.Empty;
                int result = l.Length != r.Length ? l.Length.CompareTo(r.Length) : string.CompareOrdinal(l, r);
                if (result != 0)
                {
                    return result;
                }
            }

            return 0;
        }

        private static string GetPatchFileVersion(string script)
        {
            // Takes the digits and dots assigned in SET @PatchVersion; a batch without that line
            // gives an empty string.
            return Regex.Match(script, @"SET @PatchVersion = '(?<1>[\d\.]+)'").Groups[1].Value;
        }

        private void OnCancelled(SqlScriptProcessorEventArgs e)
        {
            if (Cancelled != null)
            {
                Cancelled(this, e);
            }
        }

        private void OnCompleted(SqlScriptProcessorEventArgs e)
        {
            if (Succeeded != null)
            {
                Succeeded(this, e);
            }
        }

        private void OnError(SqlScriptProcessorEventArgs e)
        {
            if (Error != null)
            {
                Error(this, e);
            }
        }

        protected void OnItemProcessed(SqlScriptProcessorEventArgs e)
        {
            if (ItemProcessed != null)
            {
                ItemProcessed(this, e);
            }
        }

        protected void SetConnectionToSendBackPrintStatements(SqlConnection connection)
        {
            // With this flag, SQL errors of severity 16 or less raise InfoMessage instead of
            // throwing, which keeps the connection open and lets the handler cancel the run.
            connection.FireInfoMessageEventOnUserErrors = true;
            connection.InfoMessage += Connection_InfoMessage;
        }

        protected virtual void Connection_InfoMessage(object sender, SqlInfoMessageEventArgs eventArgs)
        {
            var error = eventArgs.Errors[0];
            // Only the first error is examined. PRINT output has class 0 and is ignored, while any
            // higher class cancels the run and raises Error.
            if (error.Class > 0)
            {
                Cancel = true;
                OnError(new SqlScriptProcessorEventArgs(new Exception(error.Message)));
            }
        }
    }
}
