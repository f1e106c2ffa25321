/*
 * Reads and writes a user's remembered search filter for one project, at most one stored
 * preference per user and project. Both methods take a connection from SqlConnectionFactory, run a
 * single stored procedure and close the connection in finally. IsModified is cleared after a load
 * and after a successful save, so it stays set only while changes are unsaved.
 */
using CymeVik.Data.Core;
using System.Data.SqlClient;
using CymeVik.Business.Users;
using CymeVik.Business.Subjects;

namespace CymeVik.Business.Data.Dao.Users
{
    public static class UserSearchPreferenceDAO
    {
        #region Public methods

        /// <summary>
        /// Only the first row is read, and null means no preference is stored for this user and
        /// project. The FilterOperatorId integer is cast directly to SearchFilterOperator.
        /// </summary>
        public static UserSearchPreference Get(int userId, int projectId)
        {
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.UserSearchPreferenceSelect");
            command.Parameters.Add(SqlUtil.CreateIntParam("UserId", userId));
            command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));
            var connection = SqlConnectionFactory.Instance.Connection;
            command.Connection = connection;
            connection.Open();
            try
            {
                using (SqlDataReader reader = command.ExecuteReader())
                {
                    // check if a variable preference was stored for this project
                    if (reader.Read())
                    {
                        var preference = new UserSearchPreference(
                            userId,
                            projectId,
                            SqlUtil.ReadIntValue(reader, "VariableGroupId"),
                            SqlUtil.ReadIntValue(reader, "VariableId"),
                            (SearchFilterOperator)SqlUtil.ReadIntValue(reader, "FilterOperatorId"),
                            SqlUtil.ReadStringValue(reader, "VariableValue"),
                            SqlUtil.ReadBit(reader, "RememberVariableValue")
                        );
                        // Every value came from the database, so the object is marked unmodified
                        // before it is returned.
                        preference.IsModified = false;
                        return preference;
                    }
                    // if not, return null
                    return null;
                }
            }
            finally
            {
                // Runs on both return paths, after the reader has been disposed.
                connection.Close();
            }
        }

        /// <summary>
        /// The same procedure handles insert, update and delete; which one happens is decided
        /// inside it, not here.
        /// </summary>
        public static void SaveOrDelete(UserSearchPreference preference)
        {
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.UserSearchPreferenceInsertUpdateDelete");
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
                // Cleared only after ExecuteNonQuery succeeds. If HandleSqlException does not
                // rethrow, IsModified stays true.
                preference.IsModified = false;
            }
            catch (SqlException se)
            {
                SqlUtil.HandleSqlException(se);
            }
            finally
            {
                connection.Close();
            }
        }

        #endregion
    }
}
