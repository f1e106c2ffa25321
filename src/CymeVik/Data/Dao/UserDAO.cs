namespace CymeVik.Data.Dao
{
    using System;
    using System.Collections.Generic;
    using System.Data.SqlClient;
    using System.Globalization;
    using CymeVik.Common.Core.Entities;
    using CymeVik.Data.Core;
    using CymeVik.Data.Xsd;

    /// <summary>
    /// Database retrieval methods for the Users
    /// </summary>
    public static class UserDAO
    {
        /// <summary>
        /// Removes all of the user's permission to browse or do anything in the specified project
        /// </summary>
        /// <param name="projectId">The ProjectId of the project</param>
        /// <param name="userIdToRemove">The UserId we will be removing</param>
        public static void RemoveUserFromProject(int projectId, int userIdToRemove)
        {
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.UserProjectRolesDelete");

            command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId, false));
            command.Parameters.Add(SqlUtil.CreateIntParam("UserId", userIdToRemove, false));

            // The command is built before the context exists and is bound to it only inside the
            // delegate.
            SqlContext.Execute(delegate(SqlContext context)
            {
                context.InitializeCommand(command);

                command.ExecuteNonQuery();
            });
        }

        /// <summary>
        /// Returns user password history
        /// </summary>
        /// <param name="userId">The user identifier.</param>
        /// <param name="context">The SQL context.</param>
        /// <returns>Password history</returns>
        public static List<string> GetPasswordHistory(int userId, SqlContext context)
        {
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.UserPasswordHistorySelect");
            command.Parameters.Add(SqlUtil.CreateIntParam("UserId", userId, false));

            var passwordHashHistory = new List<string>();
            // The nested context is built from the caller's context with false, and disposing it
            // ends at the end of this block.
            using (var sContext = new SqlContext(context, false))
            {
                sContext.InitializeCommand(command);

                using (SqlDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        string previousPassword = SqlUtil.ReadStringValue(reader, "Password");
                        // The values are added in the order the procedure returns them; an empty
                        // list means there is no history.
                        passwordHashHistory.Add(previousPassword);
                    }
                }
            }

            return passwordHashHistory;
        }

        /// <summary>
        /// Returns true/false whether or not a username exists.
        /// </summary>
        /// <param name="userName">User name to check.</param>
        /// <param name="userIdToIgnore">User Id to ignore.</param>
        /// <param name="context">Database context to use.</param>
        /// <returns>True if the username exists, else false.</returns>
        public static bool DoesUsernameExist(string userName, int? userIdToIgnore, SqlContext context)
        {
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.UsersDoesUsernameExist");

            command.Parameters.Add(SqlUtil.CreateVarcharParam("Username", 80, userName, false));
            // userIdToIgnore lets a user keep their own name when saving their record; null means
            // every existing user counts.
            command.Parameters.Add(SqlUtil.CreateNullableIntParam("UserIdToIgnore", userIdToIgnore, false));

            // DoesUsernameExist is the one parameter created with true; its value is read back
            // after the call instead of from a result set.
            command.Parameters.Add(SqlUtil.CreateBitParam("DoesUsernameExist", true));

            using (var sContext = new SqlContext(context, false))
            {
                sContext.InitializeCommand(command);

                command.ExecuteNonQuery();
                // The cast throws if the procedure leaves the value as DBNull.
                return (bool)command.Parameters["@DoesUsernameExist"].Value;
            }
        }

        /// <summary>
        /// Ensures that the input username is unique with the database, by appending
        /// numbers in the form: userame2, username3, etc
        /// </summary>
        /// <param name="context">The database context to check within</param>
        /// <param name="userName">The uername we want to be unique</param>
        /// <returns>A unique version of the input uername</returns>
        public static string EnsureUsernameIsUnique(SqlContext context, string userName)
        {
            // The plain name is kept when it is free, so a suffix is added only on a clash.
            if (!UserDAO.DoesUsernameExist(userName, null, context))
            {
                return userName;
            }

            const int MaxLoops = 999;
            // Suffixes run from 1 up to 998; MaxLoops itself is never tried.
            for (int i = 1; i < MaxLoops; i++)
            {
                // The invariant culture keeps the suffix as plain digits whatever the current
                // culture is.
                string nameWithSuffix = EntityUtils.AddSuffixToUsername(userName, i.ToString(CultureInfo.InvariantCulture));

                // Each try is a separate round trip, so the name found here can be taken by
                // another user before it is saved.
                if (!UserDAO.DoesUsernameExist(nameWithSuffix, null, context))
                {
                    return nameWithSuffix;
                }
            }

            // Reached only when the plain name and all 998 suffixed names already exist.
            throw new Exception("Could not create a unique User Name for " + userName);
        }

        /// <summary>
        /// Retrieves the user table row for the specified user id
        /// </summary>
        /// <param name="context">Context to use with the query</param>
        /// <param name="dataSet">Merges the User information into this data set</param>
        /// <param name="userId">The user id to look up</param>
        public static void SelectData(SqlContext context, UserSetupDataSet dataSet, int userId)
        {
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.UserSelect");
            command.Parameters.Add(SqlUtil.CreateIntParam("UserId", userId, false));

            // The command is bound to the context before the adapter uses it, so the read runs on
            // the context's connection and transaction.
            context.InitializeCommand(command);

            var adapter = new SqlDataAdapter();
            adapter.SelectCommand = command;
            // Rows are merged into dataSet.Users; an unknown id leaves the table unchanged.
            adapter.Fill(dataSet.Users);
        }

        /// <summary>
        /// Retrieves all the user data for the specified user name
        /// </summary>
        /// <param name="connection">The connection to the database</param>
        /// <param name="dataSet">Merges the User information into this data set</param>
        /// <param name="username">User name to look up on</param>
        public static void SelectDataByUsername(SqlConnection connection, UserSetupDataSet dataSet, string username)
        {
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.UserByUsernameSelect");
            // Username here allows 80 characters, as DoesUsernameExist does.
            command.Parameters.Add(SqlUtil.CreateVarcharParam("Username", 80, username, false));

            var adapter = new SqlDataAdapter();
            adapter.SelectCommand = command;
            adapter.SelectCommand.Connection = connection;
            adapter.Fill(dataSet.Users);
        }

        /// <summary>
        /// Deletes the Users table row.
        /// </summary>
        /// <param name="userId">The UserId to delete.</param>
        /// <param name="context">The database context.</param>
        public static void Delete(int userId, SqlContext context)
        {
            // The delete command carries its own user id, so it is built before any context is
            // available.
            SqlCommand command = CreateDeleteCommand(userId);

            // This overload takes the caller's context, so the delete can share the caller's
            // transaction.
            SqlContext.Execute(context, delegate(SqlContext sqlContext)
            {
                sqlContext.InitializeCommand(command);

                command.ExecuteNonQuery();
            });
        }

        /// <summary>
        /// Saves Users data to the database
        /// </summary>
        /// <param name="context">The database context to use.</param>
        /// <param name="updateDataSet">Data set that contains the data to save.</param>
        public static void UpdateData(SqlContext context, UserSetupDataSet updateDataSet)
        {
            var dataAdapter = new SqlDataAdapter();

            dataAdapter.InsertCommand = CreateInsertCommand(context);
            // No delete command is set, so deleted rows in Users make Update fail; users are
            // removed through Delete.
            dataAdapter.UpdateCommand = CreateUpdateCommand(context);

            dataAdapter.Update(updateDataSet.Users);
        }

        private static SqlCommand CreateInsertCommand(SqlContext context)
        {
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.UsersInsert");
            // UserId is created with true here, unlike on update, where it picks the row.
            command.Parameters.Add(SqlUtil.CreateIntParam("UserId", true));
            command.Parameters.Add(SqlUtil.CreateIntParam("PrimaryCustomerId", false));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("Username", 80, false));
            // UserTypeId and SubjectId are also sent on insert only.
            command.Parameters.Add(SqlUtil.CreateIntParam("UserTypeId", false));
            command.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", false));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("Title", 20, false));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("FirstName", 80, false));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("MiddleInitial", 1, false));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("LastName", 80, false));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("EmailAddress", 255, false));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("IpInclusionFilter", 255, false));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("IpExclusionFilter", 255, false));
            command.Parameters.Add(SqlUtil.CreateBitParam("ReceiveEmailNotifications", false));
            // Password and LastPasswordChangeDate are set only on insert; the update command
            // leaves both out, so updating the row never changes them.
            command.Parameters.Add(SqlUtil.CreateVarcharParam("Password", 80, false));
            command.Parameters.Add(SqlUtil.CreateBitParam("IsActive", false));
            command.Parameters.Add(SqlUtil.CreateBitParam("IsServiceAccount", false));
            command.Parameters.Add(SqlUtil.CreateBitParam("IsVerified", false));
            command.Parameters.Add(SqlUtil.CreateBitParam("MultiFactorAuthentication", false));
            command.Parameters.Add(SqlUtil.CreateIntParam("SessionTimeoutMinutes", false));
            command.Parameters.Add(SqlUtil.CreateDateTimeParam("LastPasswordChangeDate", false));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("AbVersion", 80, false));
            command.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId", false));
            command.Parameters.Add(SqlUtil.CreateDateTimeParam("LastUpdateDate", true));

            context.InitializeCommand(command);

            return command;
        }

        private static SqlCommand CreateUpdateCommand(SqlContext context)
        {
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.UsersUpdate");
            command.Parameters.Add(SqlUtil.CreateIntParam("UserId", false));
            command.Parameters.Add(SqlUtil.CreateIntParam("PrimaryCustomerId", false));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("Username", 80, false));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("Title", 20, false));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("FirstName", 80, false));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("MiddleInitial", 1, false));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("LastName", 80, false));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("EmailAddress", 255, false));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("IpInclusionFilter", 255, false));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("IpExclusionFilter", 255, false));
            command.Parameters.Add(SqlUtil.CreateBitParam("ReceiveEmailNotifications", false));
            command.Parameters.Add(SqlUtil.CreateBitParam("IsActive", false));
            command.Parameters.Add(SqlUtil.CreateBitParam("IsServiceAccount", false));
            command.Parameters.Add(SqlUtil.CreateBitParam("IsVerified", false));
            command.Parameters.Add(SqlUtil.CreateBitParam("MultiFactorAuthentication", false));
            command.Parameters.Add(SqlUtil.CreateIntParam("SessionTimeoutMinutes", false));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("AbVersion", 80, false));
            command.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId", false));
            command.Parameters.Add(SqlUtil.CreateDateTimeParam("LastUpdateDate", true));

            context.InitializeCommand(command);

            return command;
        }

        private static SqlCommand CreateDeleteCommand(int userId)
        {
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.UsersDelete");
            command.Parameters.Add(SqlUtil.CreateIntParam("UserId", userId, false));

            return command;
        }
    }
}
