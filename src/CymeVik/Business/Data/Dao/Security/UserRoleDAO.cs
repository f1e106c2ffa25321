/*
 * Reads and writes a user's role assignments through stored procedures, and checks one
 * project-site permission through a LINQ query. The writers wrap the caller's SqlContext in a new
 * SqlContext. They build one command per assignment with the Create...Command helpers and run each
 * through InitializeCommand and ExecuteNonQuery. Any exception goes to HandleException, and the
 * wrapper is disposed in finally. Save passes that same wrapper to GetUserRoles before writing.
 * The permission check uses a read-only SecurityDataContext that reuses the caller's connection
 * and transaction when one is given.
 */
using CymeVik.Business.Data.Core;
using CymeVik.Business.Data.DataContexts;
using CymeVik.Business.Security;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Security;
using UserRole = CymeVik.Common.Core.Enums.UserRole;
using CymeVik.Data.Core;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Linq.Expressions;

namespace CymeVik.Business.Data.Dao.Security
{
    /// <summary>
    /// Stateless: each method takes its SqlContext as an argument, and nothing is kept between
    /// calls except the readonly query expression.
    /// </summary>
    public static class UserRoleDAO
    {
        /// <summary>
        /// Inserts every assignment in order, one command each, on the same wrapped context; an
        /// empty sequence runs no command. Unlike Save, it does not read the stored roles first.
        /// </summary>
        internal static void Add(int lastUpdateUserId, int userId, IEnumerable<UserRoleAssignment> roleAssignments, SqlContext context)
        {
            // The writers pass true here while GetUserRoles passes false. Because this is created
            // outside the try, a failure in this constructor is not sent to HandleException.
            var sqlContext = new SqlContext(context, true);

            try
            {
                foreach (var roleAssignment in roleAssignments)
                {
                    var cmd = CreateUserRoleInsertCommand(lastUpdateUserId, userId, roleAssignment);
                    sqlContext.InitializeCommand(cmd);
                    cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                // An exception from any insert goes to HandleException rather than straight to the
                // caller; later assignments in the loop are not attempted.
                sqlContext.HandleException(ex);
            }
            finally
            {
                // Runs on success and failure alike, so the wrapper is released either way.
                sqlContext?.Dispose();
            }
        }

        /// <summary>
        /// Removes the user's role rows in one procedure call, narrowed by customerId and projectId
        /// when given; a null id is sent as a database NULL. The SystemAdministration and
        /// UserAdministration role ids are passed here too, as in CreateUserRoleDeleteCommand.
        /// </summary>
        public static void Delete(int lastUpdateUserId, int userId, int? customerId, int? projectId, SqlContext sqlContext)
        {
            // The command is built before the transaction starts and is bound to a connection only
            // inside the callback, by InitializeCommand.
            var command = SqlUtil.CreateSqlCommand("dbo.UserRoleAllByUserDelete");
            command.Parameters.Add(SqlUtil.CreateIntParam("UserId", userId));
            command.Parameters.Add(SqlUtil.CreateNullableIntParam("CustomerId", customerId));
            command.Parameters.Add(SqlUtil.CreateNullableIntParam("ProjectId", projectId));
            command.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId", lastUpdateUserId));
            command.Parameters.Add(SqlUtil.CreateIntParam("SystemAdministrationRoleId", UserRole.SystemAdministration.RoleId));
            command.Parameters.Add(SqlUtil.CreateIntParam("UserAdministrationRoleId", UserRole.UserAdministration.RoleId));

            // ExecuteTransaction receives the caller's context and hands the callback the context
            // to use. Unlike the other writers, this method does not call HandleException itself.
            SqlContext.ExecuteTransaction(sqlContext, context =>
            {
                context.InitializeCommand(command);
                command.ExecuteNonQuery();
            });
        }

        /// <summary>
        /// Runs the select procedure with the given filters, sending null filters as database NULL,
        /// and maps each row to a UserRoleAssignment. An empty result gives an empty list, never
        /// null. Save calls this with UserType.Normal and only customerId set.
        /// </summary>
        public static List<UserRoleAssignment> GetUserRoles(int userId, int? customerId, int? projectId, UserType userType,
            RoleType? roleType, RoleType? roleType2, int? subjectId, SqlContext sqlContext)
        {
            var cmd = SqlUtil.CreateSqlCommand("dbo.UserRoleAllSelect");
            cmd.Parameters.Add(SqlUtil.CreateIntParam("UserId", userId));
            cmd.Parameters.Add(SqlUtil.CreateNullableIntParam("CustomerId", customerId));
            cmd.Parameters.Add(SqlUtil.CreateNullableIntParam("ProjectId", projectId));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("UserTypeId", (int)userType));
            cmd.Parameters.Add(SqlUtil.CreateNullableIntParam("SubjectId", subjectId));
            cmd.Parameters.Add(SqlUtil.CreateNullableIntParam("RoleTypeId", (int?)roleType));
            cmd.Parameters.Add(SqlUtil.CreateNullableIntParam("RoleTypeId2", (int?)roleType2));

            var userRoles = new List<UserRoleAssignment>();
            // Passed false, unlike the writers. There is no catch block, so exceptions reach the
            // caller after finally disposes the wrapper.
            var context = new SqlContext(sqlContext, false);

            try
            {
                context.InitializeCommand(cmd);
                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // RoleId becomes a role object through UserRole.GetSystemRole. SubjectId
                        // is not read from the row: every assignment gets the subjectId argument,
                        // which may be null.
                        var userRole = new UserRoleAssignment(UserRole.GetSystemRole(SqlUtil.ReadIntValue(reader, "RoleId")),
                            SqlUtil.ReadNullableIntValue(reader, "CustomerId"), SqlUtil.ReadStringValue(reader, "CustomerName", true),
                            SqlUtil.ReadNullableIntValue(reader, "ProjectId"), SqlUtil.ReadStringValue(reader, "ProjectName", true),
                            SqlUtil.ReadNullableIntValue(reader, "SiteId"), SqlUtil.ReadStringValue(reader, "SiteCode", true), SqlUtil.ReadStringValue(reader, "SiteName", true),
                            subjectId, SqlUtil.ReadNullableDateTimeValue(reader, "ExpirationDate"), SqlUtil.ReadNullableDateTimeValue(reader, "LastUpdateDate"));

                        userRoles.Add(userRole);
                    }

                    // Returning inside the using closes the reader first; the finally block then
                    // disposes the context.
                    return userRoles;
                }
            }
            finally
            {
                context?.Dispose();
            }
        }

        /// <summary>
        /// True when at least one UserProjectSiteRole row matches the user, project and site and
        /// has a RoleId equal to the permission's integer value. The permission value therefore has
        /// to line up with a RoleId.
        /// </summary>
        public static bool HasProjectSitePermission(int userId, int projectId, int siteId, UserPermission permission, SqlContext sqlContext)
        {
            using (var db = GetDataContextForSelect(sqlContext))
            {
                return CompiledQueryExecutor.Execute(db, LinqQuery.HasProjectSitePermissionQuery, userId, projectId, siteId, permission);
            }
        }

        /// <summary>
        /// Makes the user's stored roles for customerId match roleAssignments. Stored rows missing
        /// from the request are deleted, requested ones not yet stored are inserted, and rows in
        /// both are left alone. For stored {A, B} and requested {B, C}, A is deleted, C is inserted
        /// and B is untouched. Matching uses UserRoleAssignment's own equality through Except,
        /// which also drops duplicates.
        /// </summary>
        public static void Save(int lastUpdateUserId, int customerId, int userId, IEnumerable<UserRoleAssignment> roleAssignments, SqlContext context)
        {
            var sqlContext = new SqlContext(context, true);

            try
            {
                // Only roles returned for this customer with UserType.Normal and no project,
                // subject or role-type filter are compared, so roles outside that result are never
                // deleted here.
                var usersRoles = GetUserRoles(userId, customerId, null, UserType.Normal, null, null, null, sqlContext);

                // Except is deferred, but it runs against the in-memory list read above, so the
                // deletes below do not change which roles get added.
                var rolesToAdd = roleAssignments.Except(usersRoles);

                // All deletes are issued before any insert, each as its own command on the same
                // context.
                foreach (var existingRole in usersRoles.Except(roleAssignments))
                {
                    var cmd = CreateUserRoleDeleteCommand(lastUpdateUserId, userId, existingRole);
                    sqlContext.InitializeCommand(cmd);
                    cmd.ExecuteNonQuery();
                }

                foreach (var newRole in rolesToAdd)
                {
                    var cmd = CreateUserRoleInsertCommand(lastUpdateUserId, userId, newRole);
                    sqlContext.InitializeCommand(cmd);
                    cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                sqlContext.HandleException(ex);
            }
            finally
            {
                sqlContext?.Dispose();
            }
        }

        /// <summary>
        /// Public entry point that forwards to UpdateInternal unchanged.
        /// </summary>
        public static void UpdateAuthorizations(int lastUpdateUserId, int userId, IEnumerable<UserRoleAssignmentForUpdate> authorizations, SqlContext context)
        {
            UpdateInternal(lastUpdateUserId, userId, authorizations, context);
        }

        #region Private Methods

        /// <summary>
        /// With ObjectTrackingEnabled false, LINQ to SQL skips change tracking, so the context can
        /// read but cannot submit changes.
        /// </summary>
        private static SecurityDataContext GetDataContextForSelect()
        {
            return new SecurityDataContext { ObjectTrackingEnabled = false };
        }

        /// <summary>
        /// With no SqlContext, the data context uses its default connection. Otherwise it uses the
        /// caller's connection and transaction, so the query also sees rows written earlier in that
        /// transaction.
        /// </summary>
        private static SecurityDataContext GetDataContextForSelect(SqlContext sqlContext)
        {
            if (sqlContext == null)
            {
                return GetDataContextForSelect();
            }

            return new SecurityDataContext(sqlContext.Connection) { Transaction = sqlContext.Transaction, ObjectTrackingEnabled = false };
        }

        /// <summary>
        /// Identifies the row by user, customer, project, site and role; the assignment's
        /// ExpirationDate and LastUpdateDate are not sent.
        /// </summary>
        private static SqlCommand CreateUserRoleDeleteCommand(int lastUpdateUserId, int userId, UserRoleAssignment roleAssignment)
        {
            var cmd = SqlUtil.CreateSqlCommand("dbo.UserRoleAllDelete");
            cmd.Parameters.Add(SqlUtil.CreateIntParam("UserId", userId));
            cmd.Parameters.Add(SqlUtil.CreateNullableIntParam("CustomerId", roleAssignment.CustomerId));
            cmd.Parameters.Add(SqlUtil.CreateNullableIntParam("ProjectId", roleAssignment.ProjectId));
            cmd.Parameters.Add(SqlUtil.CreateNullableIntParam("SiteId", roleAssignment.SiteId));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("RoleId", roleAssignment.Role.RoleId));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId", lastUpdateUserId));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("SystemAdministrationRoleId", UserRole.SystemAdministration.RoleId));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("UserAdministrationRoleId", UserRole.UserAdministration.RoleId));
            return cmd;
        }

        /// <summary>
        /// Sends ExpirationDate but no LastUpdateDate, unlike the update command.
        /// </summary>
        private static SqlCommand CreateUserRoleInsertCommand(int lastUpdateUserId, int userId, UserRoleAssignment roleAssignment)
        {
            var cmd = SqlUtil.CreateSqlCommand("dbo.UserRoleAllInsert");
            cmd.Parameters.Add(SqlUtil.CreateIntParam("UserId", userId));
            cmd.Parameters.Add(SqlUtil.CreateNullableIntParam("CustomerId", roleAssignment.CustomerId));
            cmd.Parameters.Add(SqlUtil.CreateNullableIntParam("ProjectId", roleAssignment.ProjectId));
            cmd.Parameters.Add(SqlUtil.CreateNullableIntParam("SiteId", roleAssignment.SiteId));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("RoleId", roleAssignment.Role.RoleId));
            cmd.Parameters.Add(SqlUtil.CreateNullableDateTimeParam("ExpirationDate", roleAssignment.ExpirationDate));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId", lastUpdateUserId));
            return cmd;
        }

        /// <summary>
        /// Also passes the assignment's LastUpdateDate, the value UpdateInternal requires before it
        /// chooses an update.
        /// </summary>
        private static SqlCommand CreateUserRoleUpdateCommand(int lastUpdateUserId, int userId, UserRoleAssignment roleAssignment)
        {
            var cmd = SqlUtil.CreateSqlCommand("dbo.UserRoleAllUpdate");
            cmd.Parameters.Add(SqlUtil.CreateIntParam("UserId", userId));
            cmd.Parameters.Add(SqlUtil.CreateNullableIntParam("CustomerId", roleAssignment.CustomerId));
            cmd.Parameters.Add(SqlUtil.CreateNullableIntParam("ProjectId", roleAssignment.ProjectId));
            cmd.Parameters.Add(SqlUtil.CreateNullableIntParam("SiteId", roleAssignment.SiteId));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("RoleId", roleAssignment.Role.RoleId));
            cmd.Parameters.Add(SqlUtil.CreateNullableDateTimeParam("ExpirationDate", roleAssignment.ExpirationDate));
            cmd.Parameters.Add(SqlUtil.CreateNullableDateTimeParam("LastUpdateDate", roleAssignment.LastUpdateDate));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId", lastUpdateUserId));
            return cmd;
        }

        /// <summary>
        /// Chooses one action per assignment from LastUpdateDate and Delete. No date and not Delete
        /// inserts; a date and not Delete updates; a date and Delete deletes. An assignment with
        /// Delete set but no date matches no branch and is skipped. UserRoleAssignmentForUpdate
        /// values are passed to helpers that take UserRoleAssignment.
        /// </summary>
        private static void UpdateInternal(int lastUpdateUserId, int userId, IEnumerable<UserRoleAssignmentForUpdate> roleAssignments, SqlContext context)
        {
            var sqlContext = new SqlContext(context, true);
            try
            {
                foreach (var roleAssignment in roleAssignments)
                {
                    if (!roleAssignment.LastUpdateDate.HasValue && !roleAssignment.Delete)
                    {
                        var cmd = CreateUserRoleInsertCommand(lastUpdateUserId, userId, roleAssignment);
                        sqlContext.InitializeCommand(cmd);
                        cmd.ExecuteNonQuery();
                    }
                    else if (roleAssignment.LastUpdateDate.HasValue && !roleAssignment.Delete)
                    {
                        var cmd = CreateUserRoleUpdateCommand(lastUpdateUserId, userId, roleAssignment);
                        sqlContext.InitializeCommand(cmd);
                        cmd.ExecuteNonQuery();
                    }
                    else if (roleAssignment.LastUpdateDate.HasValue && roleAssignment.Delete)
                    {
                        var cmd = CreateUserRoleDeleteCommand(lastUpdateUserId, userId, roleAssignment);
                        sqlContext.InitializeCommand(cmd);
                        cmd.ExecuteNonQuery();
                    }
                }
            }
            catch (Exception ex)
            {
                sqlContext.HandleException(ex);
            }
            finally
            {
                sqlContext?.Dispose();
            }
        }

        #endregion

        /// <summary>
        /// Keeps the query as an expression tree rather than a delegate, so LINQ to SQL can
        /// translate it to SQL when CompiledQueryExecutor runs it.
        /// </summary>
        private static class LinqQuery
        {
            #region Expressions for Compiled Query

            /// <summary>
            /// Any becomes an existence test on the table. The cast makes the permission compare
            /// with RoleId as an integer.
            /// </summary>
            internal static readonly Expression<Func<SecurityDataContext, int, int, int, UserPermission, bool>> HasProjectSitePermissionQuery =
                (db, userId, projectId, siteId, permission) => db.UserProjectSiteRole.Any(upsr => upsr.UserId == userId
                && upsr.ProjectId == projectId && upsr.SiteId == siteId && upsr.RoleId == (int)permission);

            #endregion
        }
    }
}
