/*
 * Reads and writes a user's preference values, grouped by component, through stored procedures.
 * Preferences stored without a component are global. Get hands them out under the
 * "globalPreferences" name, and Persist turns that name back into NULL before writing. Save reuses
 * one command over a single opened connection for every preference that should be persisted.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using CymeVik.Business.UserNS;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Core;

namespace CymeVik.Business.Data.Dao.Users
{
    public static class UserPreferenceDAO
    {
        private const string GlobalPreferencesComponent = "globalPreferences";

        /// <summary>
        /// Returns the user's preferences for the requested components, compared without regard to
        /// case. For components {"GlobalPreferences","grid"}, a row with a NULL component is kept
        /// and labelled "globalPreferences", a "Grid" row is kept, and a "chart" row is skipped.
        /// Without the global name in the list, rows with a NULL component are skipped.
        /// </summary>
        public static IList<UserPreferenceValue> Get(int customerId, int userId, string[] components)
        {
            var isGlobalPreferenceRequested = components.Any(c => string.Equals(c, GlobalPreferencesComponent, StringComparison.OrdinalIgnoreCase));

            var command = SqlUtil.CreateSqlCommand("dbo.UserPreferenceSelect");
            command.Parameters.Add(SqlUtil.CreateIntParam("CustomerId", customerId));
            command.Parameters.Add(SqlUtil.CreateIntParam("UserId", userId));

            var list = new List<UserPreferenceValue>();

            using (var context = new SqlContext())
            {
                context.InitializeCommand(command);

                using (var reader = command.ExecuteReader())
                {
                    // Column ordinals are resolved once before the loop rather than looked up by
                    // name on every row.
                    var userPreferenceIdIndex = reader.GetOrdinal("UserPreferenceId");
                    var nameIndex = reader.GetOrdinal("Name");
                    var componentIndex = reader.GetOrdinal("Component");
                    var valueIndex = reader.GetOrdinal("Value");

                    while (reader.Read())
                    {
                        var component = reader.IsDBNull(componentIndex) ? null : reader.GetString(componentIndex);

                        if (component == null && isGlobalPreferenceRequested)
                        {
                            // Preferences without a component are global preferences.
                        }
                        else
                        {
                            if (component == null || !components.Any(c => string.Equals(c, component, StringComparison.OrdinalIgnoreCase)))
                            {
                                continue;
                            }
                        }

                        var id = reader.GetInt32(userPreferenceIdIndex);
                        var name = reader.GetString(nameIndex);
                        var value = reader.GetString(valueIndex);

                        var pref = new UserPreferenceValue(id, customerId, userId, component ?? GlobalPreferencesComponent, name, value);
                        // Values just read match the database, so the dirty flag is cleared before
                        // they are handed out.
                        pref.ResetIsDirtyFlag();
                        list.Add(pref);
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// Writes every preference whose ShouldPersist is set. When there are none, it returns
        /// before opening a connection. The same connection and command serve all rows, and the
        /// finally block closes the connection even when a write throws.
        /// </summary>
        public static void Save(IEnumerable<UserPreferenceValue> userPreferences)
        {
            // Where is lazy, so ShouldPersist is evaluated again by Any and again by the foreach.
            var validUserPreferences = userPreferences.Where(p => p.ShouldPersist);

            if (validUserPreferences.Any() == false)
            {
                return;
            }

            var connection = SqlConnectionFactory.Instance.Connection;
            var persistCommand = CreatePersistCommand(connection);

            connection.Open();

            try
            {
                foreach (var pref in validUserPreferences)
                {
                    if (pref.ShouldPersist)
                    {
                        Persist(persistCommand, pref);
                    }

                    // Make sure we reset the dirty flag when the row is not persisted (because it has been marked for deletion for instance).
                    pref.ResetIsDirtyFlag();
                }
            }
            finally
            {
                connection.Close();
            }
        }

        private static SqlCommand CreatePersistCommand(SqlConnection connection)
        {
            var command = SqlUtil.CreateSqlCommand("dbo.UserPreferenceInsertUpdateDelete");
            // Persist reads this parameter back after execution and stores it as the preference's
            // id.
            command.Parameters.Add(SqlUtil.CreateIntParam("UserPreferenceId", true));
            command.Parameters.Add(SqlUtil.CreateIntParam("CustomerId"));
            command.Parameters.Add(SqlUtil.CreateIntParam("UserId"));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("Component", 80));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("Name", 255));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("Value", 1024));

            command.Connection = connection;

            return command;
        }

        /// <summary>
        /// Component is required. "globalPreferences", in any case, is sent as NULL to match how
        /// Get reads global rows. After execution, the returned id replaces the preference's id,
        /// with DBNull becoming null.
        /// </summary>
        private static void Persist(SqlCommand command, UserPreferenceValue preference)
        {
            if (string.IsNullOrEmpty(preference.Component))
            {
                throw new Exception("User preference must have a value for field 'Component'");
            }

            try
            {
                var componentParameterValue = string.Equals(preference.Component, GlobalPreferencesComponent, StringComparison.OrdinalIgnoreCase)
                                       ? null
                                       : preference.Component;

                SetParameterValue(command, "@UserPreferenceId", preference.UserPreferenceId);
                SetParameterValue(command, "@CustomerId", preference.CustomerId);
                SetParameterValue(command, "@UserId", preference.UserId);
                SetParameterValue(command, "@Component", componentParameterValue);
                SetParameterValue(command, "@Name", preference.Name);
                SetParameterValue(command, "@Value", preference.Value);

                command.ExecuteNonQuery();

                var result = command.Parameters["@UserPreferenceId"].Value;
                if (result == DBNull.Value)
                {
                    preference.UserPreferenceId = null;
                }
                else
                {
                    preference.UserPreferenceId = (int)result;
                }
            }
            catch (SqlException exception)
            {
                // A SqlException skips the id read-back, so the preference keeps its previous id.
                // The exception goes to SqlUtil together with the duplicate-key error number.
                SqlUtil.HandleOrIgnoreSqlException(exception, SqlErrorNumber.DuplicateKey);
            }
        }

        private static void SetParameterValue(SqlCommand command, string parameterName, object value)
        {
            // ADO.NET treats a null Value as an unset parameter rather than as SQL NULL, so null
            // is mapped to DBNull.
            command.Parameters[parameterName].Value = value ?? DBNull.Value;
        }
    }
}
