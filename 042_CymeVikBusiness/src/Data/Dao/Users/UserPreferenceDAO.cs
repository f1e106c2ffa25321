/*
 * Loads and stores per-user preference values keyed by customer, user, component and name. Rows
 * whose component is NULL in the database are global preferences. Get exposes them under the name
 * held in GlobalPreferencesComponent, and Persist turns that name back into NULL, so the constant
 * links the two spellings. Save sends every value that needs persisting through one reused command
 * on a single connection. It resets each value's dirty flag as it goes, so a later Save skips
 * values already written.
 */
using CymeVik.Common.Core.Enums;
using CymeVik.Business.UserNS;
using CymeVik.Data.Core;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace CymeVik.Business.Data.Dao.Users
{
    public static class UserPreferenceDAO
    {
        /// <summary>
        /// Compared ignoring case wherever it is used, so a caller passing "GlobalPreferences"
        /// matches too.
        /// </summary>
        public const string GlobalPreferencesComponent = "globalPreferences";

        /// <summary>
        /// All of the user's rows are fetched and filtered here. A row is kept when its component
        /// matches an entry of components ignoring case, or when it has no component and the list
        /// names the global component. For components {"grid", "globalPreferences"}, a "Grid" row
        /// and a NULL row are kept, the NULL one labelled "globalPreferences", while a "Chart" row
        /// is skipped. An empty array yields an empty list, and a null array throws from Any.
        /// </summary>
        public static IList<UserPreferenceValue> Get(int customerId, int userId, string[] components)
        {
            var containsGlobalPreferencesComponent = components.Any(c => string.Equals(c, GlobalPreferencesComponent, StringComparison.OrdinalIgnoreCase));

            var command = SqlUtil.CreateSqlCommand("dbo.UserPreferenceSelect");
            command.Parameters.Add(SqlUtil.CreateIntParam("CustomerId", customerId));
            command.Parameters.Add(SqlUtil.CreateIntParam("UserId", userId));
            var preferences = new List<UserPreferenceValue>();

            using (var sqlContext = new SqlContext())
            {
                sqlContext.IntializeCommand(command);
                using (var reader = command.ExecuteReader())
                {
                    // Ordinals are looked up once before the loop, so each of these four column
                    // names must be present in the procedure's result.
                    int ordinalId = reader.GetOrdinal("UserPreferenceId");
                    int ordinalName = reader.GetOrdinal("Name");
                    int ordinalComponent = reader.GetOrdinal("Component");
                    int ordinalValue = reader.GetOrdinal("Value");

                    while (reader.Read())
                    {
                        string component = reader.IsDBNull(ordinalComponent) ? null : reader.GetString(ordinalComponent);

                        if (component == null)
                        {
                            if (!containsGlobalPreferencesComponent)
                                // Don't add global preferences if users doesn't ask for, otherwise we'll have too many default global preferences
                                continue;
                        }
                        else if (!components.Any(c => string.Equals(c, component, StringComparison.OrdinalIgnoreCase)))
                        {
                            continue;
                        }

                        int id = reader.GetInt32(ordinalId);
                        string key = reader.GetString(ordinalName);
                        string value = reader.GetString(ordinalValue);

                        var preference = new UserPreferenceValue(id, customerId, userId, component ?? GlobalPreferencesComponent, key, value);

                        // Freshly loaded values are marked clean, so Save does not write them back
                        // unchanged.
                        preference.ResetIsDirtyFlag();
                        preferences.Add(preference);
                    }
                }
            }

            return preferences;
        }

        /// <summary>
        /// Returns without opening a connection when no value needs persisting. toPersist is a
        /// deferred query, so the foreach evaluates it again and sees the ShouldPersist state at
        /// that moment.
        /// </summary>
        public static void Save(IEnumerable<UserPreferenceValue> userPreferences)
        {
            var toPersist = userPreferences.Where(p => p.ShouldPersist);

            if (!toPersist.Any())
                return;

            var connection = SqlConnectionFactory.Instance.Connection;
            var command = CreatePersistCommand(connection);
            // The connection is closed in finally even if Persist throws. By then, values written
            // earlier in the loop have had their flags reset, while the rest keep theirs.
            connection.Open();

            try
            {
                foreach (var preference in toPersist)
                {
                    if (preference.ShouldPersist)
                    {
                        Persist(command, preference);
                    }

                    // Clearing the flag right after each value is handled stops a repeated Save
                    // from sending that value again.
                    preference.ResetIsDirtyFlag();
                }
            }
            finally
            {
                connection.Close();
            }
        }

        /// <summary>
        /// One command serves every preference: the parameters are declared here without values,
        /// and SetParameterValue fills them before each call. Only UserPreferenceId is created with
        /// true, and it is the one read back after execution. The sizes 80, 255 and 1024 apply to
        /// Component, Name and Value.
        /// </summary>
        private static SqlCommand CreatePersistCommand(SqlConnection connection)
        {
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.UserPreferenceInsertUpdateDelete");
            command.Parameters.Add(SqlUtil.CreateIntParam("UserPreferenceId", true));
            command.Parameters.Add(SqlUtil.CreateIntParam("CustomerId", false));
            command.Parameters.Add(SqlUtil.CreateIntParam("UserId", false));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("Component", 80, false));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("Name", 255, false));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("Value", 1024, false));
            command.Connection = connection;

            return command;
        }

        private static void Persist(SqlCommand command, UserPreferenceValue preference)
        {
            // An empty or null component is rejected before any database call, so global
            // preferences must carry the constant name.
            if (string.IsNullOrEmpty(preference.Component))
            {
                throw new Exception("User preference must have a value for field 'Component'");
            }

            try
            {
                // The reverse of Get: the global component name is written as NULL.
                string component = string.Equals(preference.Component, GlobalPreferencesComponent, StringComparison.OrdinalIgnoreCase) ? (string)null : preference.Component;

                SetParameterValue(command, "@UserPreferenceId", preference.UserPreferenceId);
                SetParameterValue(command, "@CustomerId", preference.CustomerId);
                SetParameterValue(command, "@UserId", preference.UserId);
                SetParameterValue(command, "@Component", component);
                SetParameterValue(command, "@Name", preference.Name);
                SetParameterValue(command, "@Value", preference.Value);

                command.ExecuteNonQuery();

                // Update preference id from database after insert or update command
                var id = command.Parameters["@UserPreferenceId"].Value;
                // A DBNull id returned by the procedure leaves the preference without an id.
                if (id == DBNull.Value)
                    preference.UserPreferenceId = null;
                else
                    preference.UserPreferenceId = (int)id;
            }
            catch (SqlException se)
            {
                // Only the duplicate-key error number is passed as ignorable, and other SQL errors
                // are left to HandleOrIgnoreSqlException. Exceptions of other types propagate to
                // Save.
                SqlUtil.HandleOrIgnoreSqlException(se, SqlErrorNumber.Duplicate_key_In_Object);
                // ignore duplicate key
            }
        }

        private static void SetParameterValue(SqlCommand command, string parameterName, object value)
        {
            // A null value must become DBNull.Value, because ADO.NET treats a parameter whose
            // Value is null as unset rather than as SQL NULL.
            command.Parameters[parameterName].Value = value ?? DBNull.Value;
        }
    }
}
