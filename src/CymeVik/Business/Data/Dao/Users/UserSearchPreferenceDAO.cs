/*
 * Loads and stores one search preference per user and project through stored procedures. Each call
 * opens a connection from the factory and closes it in a finally block. Both methods clear
 * IsModified once the data matches the database.
 */
using NLog;
using CymeVik.Business.Data.Core;
using CymeVik.Business.Subjects;
using CymeVik.Business.Users;
using CymeVik.Common.Core;
using CymeVik.Data.Core;
using System.Data.SqlClient;

namespace CymeVik.Business.Data.Dao.Users
{
    public static class UserSearchPreferenceDAO
    {
        /// <summary>
        /// Returns the first row as a preference, or null when there is none. The finally block
        /// closes the connection even after the return inside the reader block.
        /// </summary>
        public static UserSearchPreference Get(int userId, int projectId)
        {
            var command = SqlUtil.CreateSqlCommand("dbo.UserSearchPreferenceSelect");
            command.Parameters.Add(SqlUtil.CreateIntParam("UserId", userId));
            command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));

            var connection = SqlConnectionFactory.Instance.Connection;
            command.Connection = connection;

            connection.Open();

            try
            {
                using (var reader = command.ExecuteReader())
                {
                    if (reader.Read())
                    {
                        var variableGroupId = SqlUtil.ReadIntValue(reader, "VariableGroupId");
                        var variableId = SqlUtil.ReadIntValue(reader, "VariableId");
                        var filterOperatorId = SqlUtil.ReadIntValue(reader, "FilterOperatorId");
                        var variableValue = SqlUtil.ReadStringValue(reader, "VariableValue", true);
                        var rememberVariableValue = SqlUtil.ReadBit(reader, "RememberVariableValue");

                        // The enum cast accepts any integer, even one that matches no named
                        // SearchFilterOperator member.
                        return new UserSearchPreference(userId, projectId, variableGroupId, variableId, (SearchFilterOperator)filterOperatorId, variableValue, rememberVariableValue) { IsModified = false };
                    }

                    return null;
                }
            }
            finally
            {
                connection.Close();
            }
        }

        /// <summary>
        /// Sends every field to a single insert, update or delete procedure, with nullable
        /// parameters for the group and variable ids. IsModified is cleared only after
        /// ExecuteNonQuery succeeds. If it throws, the flag stays set and the exception goes to
        /// SqlUtil.
        /// </summary>
        public static void SaveOrDelete(UserSearchPreference preference)
        {
            var command = SqlUtil.CreateSqlCommand("dbo.UserSearchPreferenceInsertUpdateDelete");
            command.Parameters.Add(SqlUtil.CreateIntParam("UserId", preference.UserId));
            command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", preference.ProjectId));
            command.Parameters.Add(SqlUtil.CreateNullableIntParam("VariableGroupId", preference.VariableGroupId));
            command.Parameters.Add(SqlUtil.CreateNullableIntParam("VariableId", preference.VariableId));
            command.Parameters.Add(SqlUtil.CreateIntParam("FilterOperatorId", (int)preference.FilterOperator));
            command.Parameters.Add(SqlUtil.CreateBitParam("RememberVariableValue", preference.RememberVariableValue));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("VariableValue", 256, preference.VariableValue));

            var connection = SqlConnectionFactory.Instance.Connection;
            command.Connection = connection;

            connection.Open();

            try
            {
                command.ExecuteNonQuery();
                preference.IsModified = false;
            }
            catch (SqlException exception)
            {
                SqlUtil.HandleSqlException(exception);
            }
            finally
            {
                connection.Close();
            }
        }
    }
}
