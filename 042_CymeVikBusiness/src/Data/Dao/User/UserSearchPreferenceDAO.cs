/*
 * Reads and writes one user's search preference for one project through two stored procedures. Get
 * sends UserId and ProjectId to the select procedure, builds a preference from the first row and
 * returns null when there is none. SaveOrDelete sends every field of a preference to a single
 * procedure whose name covers insert, update and delete. Both methods take the connection from the
 * shared factory, open it themselves and close it in finally.
 */
using System.Data.SqlClient;
using CymeVik.Business.Subjects;
using CymeVik.Business.User;
using CymeVik.Data.Core;

namespace CymeVik.Business.Data.Dao.User
{
    //--------------------------------------------------------------------
    public static class UserSearchPreferenceDAO
    {
        //--------------------------------------------------------------------
        public static UserSearchPreference Get(int userId, int projectId)
        {
            SqlCommand sqlCommand = SqlUtil.CreateSqlCommand(
                "dbo.UserSearchPreferenceSelect");
            sqlCommand.Parameters.Add(SqlUtil.CreateIntParam("UserId", userId));
            sqlCommand.Parameters.Add(
                SqlUtil.CreateIntParam("ProjectId", projectId));
            // The factory's connection is opened here and closed in finally, so it is closed
            // whether a preference is returned, null is returned or the read throws.
            SqlConnection sqlConnection = SqlConnectionFactory.Instance.Connection;
            sqlCommand.Connection = sqlConnection;
            sqlConnection.Open();
            try
            {
                using (SqlDataReader sqlDataReader = sqlCommand.ExecuteReader())
                {
                    // Only the first row is read and any further rows are ignored; with no rows
                    // the method returns null.
                    if (sqlDataReader.Read())
                    {
                        // FilterOperatorId is cast straight to SearchFilterOperator, and a C# enum
                        // cast accepts an integer with no matching member without throwing.
                        UserSearchPreference userSearchPreference =
                            new UserSearchPreference(userId, projectId,
                            SqlUtil.ReadIntValue(sqlDataReader, "VariableGroupId"),
                            SqlUtil.ReadIntValue(sqlDataReader, "VariableId"),
                            (SearchFilterOperator)SqlUtil.ReadIntValue(
                                sqlDataReader, "FilterOperatorId"),
                            SqlUtil.ReadStringValue(
                                sqlDataReader, "VariableValue", true),
                            SqlUtil.ReadBit(
                                sqlDataReader, "RememberVariableValue"));
                        // Clearing the flag lets a freshly loaded preference read as unchanged
                        // until a caller edits it.
                        userSearchPreference.IsModified = false;  // reset
                        return userSearchPreference;
                    }

                    return null;
                }
            }
            finally
            {
                sqlConnection.Close();
            }
        }
        //--------------------------------------------------------------------
        public static void SaveOrDelete(UserSearchPreference preference)
        {
            // delete the aggregate preference, as indicated by null prefs
            SqlCommand sqlCommand = SqlUtil.CreateSqlCommand(
                "dbo.UserSearchPreferenceInsertUpdateDelete");
            sqlCommand.Parameters.Add(SqlUtil.CreateIntParam(
                "UserId", preference.UserId));
            sqlCommand.Parameters.Add(SqlUtil.CreateIntParam(
                "ProjectId", preference.ProjectId));
            // VariableGroupId and VariableId use the nullable helper, so a preference without a
            // group or variable can still be passed to the procedure.
            sqlCommand.Parameters.Add(SqlUtil.CreateNullableIntParam(
                "VariableGroupId", preference.VariableGroupId));
            sqlCommand.Parameters.Add(SqlUtil.CreateNullableIntParam(
                "VariableId", preference.VariableId));
            // The enum is sent as its integer value, which is the form Get casts back from.
            sqlCommand.Parameters.Add(SqlUtil.CreateIntParam(
                "FilterOperatorId", (int)preference.FilterOperator));
            sqlCommand.Parameters.Add(SqlUtil.CreateBitParam(
                "RememberVariableValue", preference.RememberVariableValue));
            // VariableValue is sent as a varchar parameter of size 256.
            sqlCommand.Parameters.Add(SqlUtil.CreateVarcharParam(
                "VariableValue", 256, preference.VariableValue));
            SqlConnection sqlConnection = SqlConnectionFactory.Instance.Connection;
            sqlCommand.Connection = sqlConnection;
            sqlConnection.Open();
            try
            {
                sqlCommand.ExecuteNonQuery();
                // The flag is cleared only after ExecuteNonQuery returns, so when it throws a
                // SqlException the preference still reads as modified.
                preference.IsModified = false;  // reset
            }
            catch (SqlException sqlException)
            {
                SqlUtil.HandleSqlException(sqlException);
            }
            finally
            {
                sqlConnection.Close();
            }
        }
    }
    //--------------------------------------------------------------------
}
