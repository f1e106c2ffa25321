/*
 * Reads and writes a user's role assignments through stored procedures, using one command per
 * assignment. Add, Save and UpdateInternal each wrap the caller's SqlContext in a new SqlContext.
 * They prepare every command on that wrapper with IntializeCommand before executing it, pass any
 * exception to HandleException and dispose the wrapper in finally. Save calls GetUserRoles on that
 * same wrapper to load the current assignments, then compares them with the requested list to
 * decide which rows to delete and insert. UpdateAuthorizations instead takes an explicit
 * instruction per item, and Delete clears a user's assignments inside
 * SqlContext.ExecuteTransaction.
 */
namespace CymeVik.Business.Data.Dao.Security
{
    using System;
    using System.Collections.Generic;
    using System.Data.SqlClient;
    using System.Linq;
    using CymeVik.Common.Core;
    using CymeVik.Common.Core.Enums;
    using CymeVik.Common.Core.Security;
    using CymeVik.Data.Core;

    public static class UserRoleDAO
    {
        #region Internal Methods

        /// <summary>
        /// Inserts each assignment with its own insert command; nothing is read or compared first.
        /// An empty sequence runs no commands.
        /// </summary>
        internal static void Add(int lastUpdateUserId, int userId, IEnumerable<UserRoleAssignment> roleAssignments, SqlContext context)
        {
            // The wrapper is created before the try, so a failure in its constructor reaches
            // neither HandleException nor the finally block.
            SqlContext sqlContext = new SqlContext(context, true);
            try
            {
                foreach (UserRoleAssignment ura in roleAssignments)
                {
                    // A fresh command is built for each assignment, and it must be initialized on
                    // the context before ExecuteNonQuery.
                    SqlCommand cmd = CreateUserRoleInsertCommand(lastUpdateUserId, userId, ura);
                    sqlContext.IntializeCommand(cmd);
                    cmd.ExecuteNonQuery();
                }
            }
            catch (Exception e)
            {
                sqlContext.HandleException(e);
            }
            finally
            {
                if (sqlContext != null)
                {
                    sqlContext.Dispose();
                }
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Calls dbo.UserRoleAllByUserDelete once for the user with the optional customer and
        /// project filters. A null customerId or projectId is sent as a database null, and the
        /// procedure decides how that filters. The system and user administration role ids are also
        /// passed, just as the per-assignment delete command passes them.
        /// </summary>
        public static void Delete(int lastUpdateUserId, int userId, int? customerId, int? projectId, SqlContext sqlContext)
        {
            SqlCommand cmd = SqlUtil.CreateSqlCommand("dbo.UserRoleAllByUserDelete");
            cmd.Parameters.Add(SqlUtil.CreateIntParam("UserId", userId, false));
            cmd.Parameters.Add(SqlUtil.CreateNullableIntParam("CustomerId", customerId, false));
            cmd.Parameters.Add(SqlUtil.CreateNullableIntParam("ProjectId", projectId, false));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId", lastUpdateUserId, false));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("SystemAdministrationRoleId", (int)UserRole.SystemAdministration.RoleId, false));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("UserAdministrationRoleId", (int)UserRole.UserAdministration.RoleId, false));

            // The command is built outside the delegate and is only initialized and run inside it,
            // so it executes within whatever ExecuteTransaction supplies for the given context.
            SqlContext.ExecuteTransaction(sqlContext, delegate(SqlContext context)
            {
                context.IntializeCommand(cmd);
                cmd.ExecuteNonQuery();
            });
        }

        /// <summary>
        /// Calls dbo.UserRoleAllSelect with the filters, sending each absent nullable filter or
        /// role type as a database null. Each row becomes one UserRoleAssignment, in reader order,
        /// with its role resolved from RoleId through UserRole.GetSystemRole. There is no catch
        /// here, so exceptions reach the caller after the wrapper is disposed.
        /// </summary>
        public static List<UserRoleAssignment> GetUserRoles(int userId, int? customerId, int? projectId, UserType userType, RoleType? roleType, RoleType? roleType2, int? subjectId, SqlContext sqlContext)
        {
            SqlCommand cmd = SqlUtil.CreateSqlCommand("dbo.UserRoleAllSelect");
            cmd.Parameters.Add(SqlUtil.CreateIntParam("UserId", userId, false));
            cmd.Parameters.Add(SqlUtil.CreateNullableIntParam("CustomerId", customerId, false));
            cmd.Parameters.Add(SqlUtil.CreateNullableIntParam("ProjectId", projectId, false));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("UserTypeId", (int)userType, false));
            cmd.Parameters.Add(SqlUtil.CreateNullableIntParam("SubjectId", subjectId, false));
            cmd.Parameters.Add(SqlUtil.CreateNullableIntParam("RoleTypeId", (int?)roleType, false));
            cmd.Parameters.Add(SqlUtil.CreateNullableIntParam("RoleTypeId2", (int?)roleType2, false));

            List<UserRoleAssignment> list = new List<UserRoleAssignment>();
            // Built with the single-argument constructor, unlike the write methods, which pass
            // true.
            SqlContext currentContext = new SqlContext(sqlContext);
            try
            {
                currentContext.IntializeCommand(cmd);
                using (SqlDataReader dr = cmd.ExecuteReader())
                {
                    while (dr.Read())
                    {
                        // SubjectId is not read from the row: every assignment gets the subjectId
                        // argument. A call with subjectId null, as Save makes, therefore yields
                        // assignments with a null subject.
                        UserRoleAssignment ura = new UserRoleAssignment(UserRole.GetSystemRole(SqlUtil.ReadIntValue(dr, "RoleId")),
                                                                        SqlUtil.ReadNullableIntValue(dr, "CustomerId"),
                                                                        SqlUtil.ReadStringValue(dr, "CustomerName", true),
                                                                        SqlUtil.ReadNullableIntValue(dr, "ProjectId"),
                                                                        SqlUtil.ReadStringValue(dr, "ProjectName", true),
                                                                        SqlUtil.ReadNullableIntValue(dr, "SiteId"),
                                                                        SqlUtil.ReadStringValue(dr, "SiteCode", true),
                                                                        SqlUtil.ReadStringValue(dr, "SiteName", true),
                                                                        subjectId,
                                                                        SqlUtil.ReadNullableDateTimeValue(dr, "ExpirationDate"),
                                                                        SqlUtil.ReadNullableDateTimeValue(dr, "LastUpdateDate"));

                        list.Add(ura);
                    }

                    // Returning inside the using and try still disposes the reader first and the
                    // context afterwards in finally, once the list is complete.
                    return list;
                }
            }
            finally
            {
                if (currentContext != null)
                {
                    currentContext.Dispose();
                }
            }
        }

        /// <summary>
        /// Saves the role assignments within the given context to the given user.  Any other roles that belong
        /// to the user that are not in the given list of roles are removed.
        /// </summary>
        public static void Save(int lastUpdateUserId, int customerId, int userId, IEnumerable<UserRoleAssignment> roleAssignments, SqlContext context)
        {
            // GetUserRoles receives this wrapper, so the read and the later writes run on the same
            // context.
            SqlContext sqlContext = new SqlContext(context, true);
            try
            {
                // Get the roles that the user currently belongs to.  Any roles in the given list
                // that are NOT in this list will be inserted.  Any roles in this list that are
                // NOT in the given list will be removed.
                IList<UserRoleAssignment> existingRoles = GetUserRoles(userId, customerId, null, UserType.Customer, null, null, null, sqlContext);

                // Except compares with UserRoleAssignment's equality and yields distinct items, so
                // a duplicate in roleAssignments is inserted only once. Example: existing {A, B}
                // and requested {B, C} delete A, insert C and leave B alone. Both sets are lazy,
                // but they depend only on the in-memory existingRoles list and on roleAssignments,
                // so the deletes below don't change them.
                System.Collections.Generic.IEnumerable<UserRoleAssignment> rolesToInsert = roleAssignments.Except(existingRoles);

                // delete roles that are no longer in the user's role assignment list
                var rolesToDelete = existingRoles.Except(roleAssignments);
                // Deletes run before any insert.
                foreach (UserRoleAssignment ura in rolesToDelete)
                {
                    SqlCommand cmd = CreateUserRoleDeleteCommand(lastUpdateUserId, userId, ura);
                    sqlContext.IntializeCommand(cmd);
                    cmd.ExecuteNonQuery();
                }

                // insert the new roles
                foreach (UserRoleAssignment ura in rolesToInsert)
                {
                    SqlCommand cmd = CreateUserRoleInsertCommand(lastUpdateUserId, userId, ura);
                    sqlContext.IntializeCommand(cmd);
                    cmd.ExecuteNonQuery();
                }
            }
            catch (Exception e)
            {
                sqlContext.HandleException(e);
            }
            finally
            {
                if (sqlContext != null)
                {
                    sqlContext.Dispose();
                }
            }
        }

        /// <summary>
        /// Forwards unchanged to UpdateInternal, where each item's LastUpdateDate and Delete flag
        /// choose between insert, update and delete.
        /// </summary>
        public static void UpdateAuthorizations(int lastUpdateUserId, int userId, IEnumerable<UserRoleAssignmentForUpdate> authorizations, SqlContext context)
        {
            UpdateInternal(lastUpdateUserId, userId, authorizations, context);
        }

        #endregion
      
        #region Private Methods

        /// <summary>
        /// Keyed by user, optional customer, project and site, and role. Like Delete, it also sends
        /// the system and user administration role ids. No dates are passed.
        /// </summary>
        private static SqlCommand CreateUserRoleDeleteCommand(int lastUpdateUserId, int userId, UserRoleAssignment roleAssignment)
        {
            SqlCommand cmd = SqlUtil.CreateSqlCommand("dbo.UserRoleAllDelete");
            cmd.Parameters.Add(SqlUtil.CreateIntParam("UserId", userId, false));
            cmd.Parameters.Add(SqlUtil.CreateNullableIntParam("CustomerId", roleAssignment.CustomerId, false));
            cmd.Parameters.Add(SqlUtil.CreateNullableIntParam("ProjectId", roleAssignment.ProjectId, false));
            cmd.Parameters.Add(SqlUtil.CreateNullableIntParam("SiteId", roleAssignment.SiteId, false));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("RoleId", roleAssignment.Role.RoleId, false));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId", lastUpdateUserId, false));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("SystemAdministrationRoleId", (int)UserRole.SystemAdministration.RoleId, false));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("UserAdministrationRoleId", (int)UserRole.UserAdministration.RoleId, false));
            return cmd;
        }

        /// <summary>
        /// Sends the same key as the delete plus ExpirationDate; LastUpdateDate is not sent.
        /// </summary>
        private static SqlCommand CreateUserRoleInsertCommand(int lastUpdateUserId, int userId, UserRoleAssignment roleAssignment)
        {
            SqlCommand cmd = SqlUtil.CreateSqlCommand("dbo.UserRoleAllInsert");
            cmd.Parameters.Add(SqlUtil.CreateIntParam("UserId", userId, false));
            cmd.Parameters.Add(SqlUtil.CreateNullableIntParam("CustomerId", roleAssignment.CustomerId, false));
            cmd.Parameters.Add(SqlUtil.CreateNullableIntParam("ProjectId", roleAssignment.ProjectId, false));
            cmd.Parameters.Add(SqlUtil.CreateNullableIntParam("SiteId", roleAssignment.SiteId, false));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("RoleId", roleAssignment.Role.RoleId, false));
            cmd.Parameters.Add(SqlUtil.CreateNullableDateTimeParam("ExpirationDate", roleAssignment.ExpirationDate, false));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId", lastUpdateUserId, false));
            return cmd;
        }

        /// <summary>
        /// Sends the same parameters as the insert plus the assignment's LastUpdateDate.
        /// UpdateInternal uses this command only when that date is set.
        /// </summary>
        private static SqlCommand CreateUserRoleUpdateCommand(int lastUpdateUserId, int userId, UserRoleAssignment roleAssignment)
        {
            SqlCommand cmd = SqlUtil.CreateSqlCommand("dbo.UserRoleAllUpdate");
            cmd.Parameters.Add(SqlUtil.CreateIntParam("UserId", userId, false));
            cmd.Parameters.Add(SqlUtil.CreateNullableIntParam("CustomerId", roleAssignment.CustomerId, false));
            cmd.Parameters.Add(SqlUtil.CreateNullableIntParam("ProjectId", roleAssignment.ProjectId, false));
            cmd.Parameters.Add(SqlUtil.CreateNullableIntParam("SiteId", roleAssignment.SiteId, false));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("RoleId", roleAssignment.Role.RoleId, false));
            cmd.Parameters.Add(SqlUtil.CreateNullableDateTimeParam("ExpirationDate", roleAssignment.ExpirationDate, false));
            cmd.Parameters.Add(SqlUtil.CreateNullableDateTimeParam("LastUpdateDate", roleAssignment.LastUpdateDate, false));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId", lastUpdateUserId, false));
            return cmd;
        }

        /// <summary>
        /// Chooses an action from two fields. No LastUpdateDate and no Delete means insert, a
        /// LastUpdateDate without Delete means update, and a LastUpdateDate with Delete means
        /// delete. An item with Delete set but no LastUpdateDate matches no branch and is skipped.
        /// Items are passed straight to the builders that take a UserRoleAssignment.
        /// </summary>
        private static void UpdateInternal(int lastUpdateUserId, int userId, IEnumerable<UserRoleAssignmentForUpdate> roleAssignments, SqlContext context)
        {
            SqlContext sqlContext = new SqlContext(context, true);
            try
            {
                foreach (UserRoleAssignmentForUpdate item in roleAssignments)
                {
                    // Example: an item with LastUpdateDate null and Delete false is treated as a
                    // new row and goes to dbo.UserRoleAllInsert.
                    if (item.LastUpdateDate == null && !item.Delete) // insert
                    {
                        SqlCommand cmd = CreateUserRoleInsertCommand(lastUpdateUserId, userId, item);
                        sqlContext.IntializeCommand(cmd);
                        cmd.ExecuteNonQuery();
                    }
                    else if (item.LastUpdateDate != null && !item.Delete) // update
                    {
                        SqlCommand cmd = CreateUserRoleUpdateCommand(lastUpdateUserId, userId, item);
                        sqlContext.IntializeCommand(cmd);
                        cmd.ExecuteNonQuery();
                    }
                    else if (item.LastUpdateDate != null && item.Delete) // delete
                    {
                        SqlCommand cmd = CreateUserRoleDeleteCommand(lastUpdateUserId, userId, item);
                        sqlContext.IntializeCommand(cmd);
                        cmd.ExecuteNonQuery();
                    }
                }
            }
            catch (Exception e)
            {
                sqlContext.HandleException(e);
            }
            finally
            {
                if (sqlContext != null)
                {
                    sqlContext.Dispose();
                }
            }
        }
        #endregion
    }
}
