/*
 * User records are read and written here: reads run compiled LINQ queries on a SecurityDataContext
 * with object tracking off, and writes run stored-procedure SqlCommands built with SqlUtil. Many
 * methods accept a SqlContext. When one is given, the data context reuses its connection and
 * transaction, so the work joins the caller's transaction; when it is null, a standalone data
 * context is created instead. Save sends an entity to Insert or Update based on IsInsert and
 * IsModified, then resets its change state. Delete, ExpirePassword and SetSelectedCustomer run
 * their commands through SqlContext.ExecuteTransaction.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.Linq;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Linq;
using CymeVik.Business.Data.Core;
using CymeVik.Business.Data.DataContexts;
using CymeVik.Business.Security;
using CymeVik.Business.UserNS;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Utils;
using CymeVik.Data.Core;

namespace CymeVik.Business.Data.Dao.Security
{
    using User = CymeVik.Business.Security.User;
    public static partial class UsersDAO
    {
        #region Private Methods

        /// <summary>
        /// Builds or fetches the cached DataLoadOptions for the "UsersDAO" cache key.
        /// </summary>
        private static DataLoadOptions GetDefaultLoadOptions(int childDepth)
        {
            // Any positive depth is clamped to 0, so a call with 3 uses the depth-0 cache entry; a
            // negative depth is not clamped and gets its own entry.
            if (childDepth > 0)
            {
                childDepth = 0;
            }

            var options = LoadOptionsCache.Get("UsersDAO", childDepth);

            if (options != null)
            {
                return options;
            }

            // On a cache miss an empty DataLoadOptions is created, so no related data is loaded
            // eagerly.
            options = new DataLoadOptions();


            // The value returned by the cache's Add is handed back, not the local variable
            // directly.
            return LoadOptionsCache.Add("UsersDAO", childDepth, options);
        }

        /// <summary>
        /// Update contexts keep object tracking on, which SubmitChanges needs. Turning deferred
        /// loading off stops related entities from being lazily queried after the fact.
        /// </summary>
        private static SecurityDataContext GetDataContextForUpdate()
        {
            return new SecurityDataContext
                       {
                           DeferredLoadingEnabled = false
                       };
        }

        private static SecurityDataContext GetDataContextForUpdate(SqlContext sqlContext)
        {
            // A null SqlContext falls back to a context with its own default connection, outside
            // any caller transaction.
            if (sqlContext == null)
            {
                return GetDataContextForUpdate();
            }
            // Passing the caller's connection and transaction makes reads and writes here part of
            // the caller's unit of work. Disposing a DataContext does not close a connection it
            // was given.
            return new SecurityDataContext(sqlContext.Connection)
                       {
                           Transaction = sqlContext.Transaction,
                           DeferredLoadingEnabled = false
                       };
        }

        /// <summary>
        /// Select contexts turn off object tracking, which makes them read-only; LINQ to SQL also
        /// treats deferred loading as off when tracking is off.
        /// </summary>
        private static SecurityDataContext GetDataContextForSelect()
        {
            return
                new SecurityDataContext
                    {
                        ObjectTrackingEnabled = false
                    };
        }

        /// <summary>
        /// Uses the same null fallback and connection sharing as the update overload, but with
        /// tracking off.
        /// </summary>
        private static SecurityDataContext GetDataContextForSelect(SqlContext sqlContext)
        {
            if (sqlContext == null)
            {
                return GetDataContextForSelect();
            }
            return
                new SecurityDataContext(sqlContext.Connection)
                    {
                        Transaction = sqlContext.Transaction,
                        ObjectTrackingEnabled = false
                    };
        }

        #endregion

        #region Dynamic Sql Commands

        #region CreateInsertCommand

        /// <summary>
        /// Maps every insertable User field to a dbo.UsersInsert parameter; the numbers are the
        /// declared varchar/char sizes.
        /// </summary>
        private static SqlCommand CreateInsertCommand(int lastUpdateUserId, User entity)
        {
            var result = SqlUtil.CreateSqlCommand("dbo.UsersInsert", null, null);
            
            result.Parameters.Add(SqlUtil.CreateNullableIntParam("PrimaryCustomerId", entity.PrimaryCustomerId, false));
            result.Parameters.Add(SqlUtil.CreateVarcharParam("Username", 80, entity.Username, false));
            result.Parameters.Add(SqlUtil.CreateIntParam("UserTypeId", entity.UserTypeId, false));
            result.Parameters.Add(SqlUtil.CreateNullableIntParam("SubjectId", entity.SubjectId, false));
            result.Parameters.Add(SqlUtil.CreateVarcharParam("Title", 20, entity.Title, false));
            result.Parameters.Add(SqlUtil.CreateVarcharParam("FirstName", 80, entity.FirstName, false));
            result.Parameters.Add(SqlUtil.CreateCharParam("MiddleInitial", 1, entity.MiddleInitial, false));
            result.Parameters.Add(SqlUtil.CreateVarcharParam("LastName", 80, entity.LastName, false));
            result.Parameters.Add(SqlUtil.CreateVarcharParam("EmailAddress", 255, entity.EmailAddress, false));
            result.Parameters.Add(SqlUtil.CreateVarcharParam("IpInclusionFilter", 255, entity.IpInclusionFilter, false));
            result.Parameters.Add(SqlUtil.CreateVarcharParam("IpExclusionFilter", 255, entity.IpExclusionFilter, false));
            result.Parameters.Add(SqlUtil.CreateVarcharParam("Password", 80, entity.Password, false));
            result.Parameters.Add(SqlUtil.CreateBitParam("ReceiveEmailNotifications", entity.ReceiveEmailNotifications, false));
            result.Parameters.Add(SqlUtil.CreateBitParam("IsActive", entity.IsActive, false));
            result.Parameters.Add(SqlUtil.CreateBitParam("IsInternal", entity.IsInternal, false));
            result.Parameters.Add(SqlUtil.CreateBitParam("IsServiceAccount", entity.IsServiceAccount, false));
            result.Parameters.Add(SqlUtil.CreateBitParam("IsVerified", entity.IsVerified, false));
            result.Parameters.Add(SqlUtil.CreateBitParam("MultiFactorAuthentication", entity.MultiFactorAuthentication, false));
            result.Parameters.Add(SqlUtil.CreateNullableIntParam("SessionTimeoutMinutes", entity.SessionTimeoutMinutes, false));
            result.Parameters.Add(SqlUtil.CreateUniqueIdentifierParam("GlobalId", entity.GlobalId, false));
            result.Parameters.Add(SqlUtil.CreateVarcharParam("AbVersion", 80, entity.AbVersion, false));
            // LastUpdateUserId comes from the caller, not from the entity, so the audit user is
            // whoever Save was called for.
            result.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId", lastUpdateUserId, false));

            // Input/Outputs

            result.Parameters.Add(SqlUtil.CreateIntParam("UserId", entity.UserId, true));
            // UserId, LastPasswordChangeDate and LastUpdateDate are flagged as input/output, so
            // values the procedure writes can be read back from the command after it runs.
            result.Parameters.Add(SqlUtil.CreateDateTimeParam("LastPasswordChangeDate", entity.LastPasswordChangeDate, true));
            result.Parameters.Add(SqlUtil.CreateDateTimeParam("LastUpdateDate", entity.LastUpdateDate, true));

            return result;
        }

        #endregion

        #region CreateUpdateCommand

        /// <summary>
        /// The update command sends fewer fields than the insert: UserTypeId, SubjectId, Password,
        /// IsInternal and GlobalId are not sent. Saving an existing user therefore never changes
        /// them through this path; passwords change through ChangePassword or ExpirePassword.
        /// </summary>
        private static SqlCommand CreateUpdateCommand(int lastUpdateUserId, User entity)
        {
            var result = SqlUtil.CreateSqlCommand("dbo.UsersUpdate", null, null);
            
            // UserId is a plain input here and identifies the row to update.
            result.Parameters.Add(SqlUtil.CreateIntParam("UserId", entity.UserId, false));
            result.Parameters.Add(SqlUtil.CreateNullableIntParam("PrimaryCustomerId", entity.PrimaryCustomerId, false));
            result.Parameters.Add(SqlUtil.CreateVarcharParam("Username", 80, entity.Username, false));
            result.Parameters.Add(SqlUtil.CreateVarcharParam("Title", 20, entity.Title, false));
            result.Parameters.Add(SqlUtil.CreateVarcharParam("FirstName", 80, entity.FirstName, false));
            result.Parameters.Add(SqlUtil.CreateCharParam("MiddleInitial", 1, entity.MiddleInitial, false));
            result.Parameters.Add(SqlUtil.CreateVarcharParam("LastName", 80, entity.LastName, false));
            result.Parameters.Add(SqlUtil.CreateVarcharParam("EmailAddress", 255, entity.EmailAddress, false));
            result.Parameters.Add(SqlUtil.CreateVarcharParam("IpInclusionFilter", 255, entity.IpInclusionFilter, false));
            result.Parameters.Add(SqlUtil.CreateVarcharParam("IpExclusionFilter", 255, entity.IpExclusionFilter, false));
            result.Parameters.Add(SqlUtil.CreateBitParam("ReceiveEmailNotifications", entity.ReceiveEmailNotifications, false));
            result.Parameters.Add(SqlUtil.CreateBitParam("IsActive", entity.IsActive, false));
            result.Parameters.Add(SqlUtil.CreateBitParam("IsServiceAccount", entity.IsServiceAccount, false));
            result.Parameters.Add(SqlUtil.CreateBitParam("IsVerified", entity.IsVerified, false));
            result.Parameters.Add(SqlUtil.CreateBitParam("MultiFactorAuthentication", entity.MultiFactorAuthentication, false));
            result.Parameters.Add(SqlUtil.CreateNullableIntParam("SessionTimeoutMinutes", entity.SessionTimeoutMinutes, false));
            result.Parameters.Add(SqlUtil.CreateVarcharParam("AbVersion", 80, entity.AbVersion, false));
            result.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId", lastUpdateUserId, false));

            // Input/Outputs
            result.Parameters.Add(SqlUtil.CreateDateTimeParam("LastUpdateDate", entity.LastUpdateDate, true));

            return result;
        }

        #endregion

        #region CreateDeleteCommand

        /// <summary>
        /// Deletion is keyed only by UserId; anything else the delete does is up to
        /// dbo.UsersDelete.
        /// </summary>
        private static SqlCommand CreateDeleteCommand(int userId)
        {
            var result = SqlUtil.CreateSqlCommand("dbo.UsersDelete", null, null);

            result.Parameters.Add(SqlUtil.CreateIntParam("UserId", userId, false));

            return result;
        }

        #endregion

        #endregion

        public static bool CanContact(int callerUserId, int recipientUserId, SqlContext context)
        {
            // The compiled query runs on a read-only context, and the using block disposes it
            // before the boolean is returned.
            using (var dc = GetDataContextForSelect(context))
            {
                return CompiledQueryExecutor.Execute(dc, LinqQuery.CanContactQuery, callerUserId, recipientUserId);
            }
        }

        /// <summary>
        /// The caller's user id, the caller's subject id and the target user id are all passed
        /// through to the compiled query.
        /// </summary>
        public static bool CanSubjectGetUserPhoto(int callerUserId, int callerSubjectId, int photoRequestUserId, SqlContext context)
        {
            using (var dc = GetDataContextForSelect(context))
            {
                return CompiledQueryExecutor.Execute(dc, LinqQuery.CanSubjectGetUserPhotoQuery, callerUserId, callerSubjectId, photoRequestUserId);
            }
        }

        #region ChangePassword

        /// <summary>
        /// The clear-text password goes to the command builder. Any transformation it applies
        /// before sending is not done in this method.
        /// </summary>
        public static void ChangePassword(int lastUpdateUserId, int userId, string clearPassword, SqlContext sqlContext)
        {
            var sqlCommand = CreateChangePasswordCommand(lastUpdateUserId, userId, clearPassword);

            // The command is built first and then attached to the wrapping SqlContext, which the
            // using block disposes when done.
            using (var context = new SqlContext(sqlContext, true))
            {

                try
                {
                    context.InitializeCommand(sqlCommand);

                    sqlCommand.ExecuteNonQuery();


                }
                catch (Exception e)
                {
                    // Failures are handed to the context's HandleException rather than rethrown
                    // here, so what a caller sees depends on that method.
                    context.HandleException(e);

                }
            }
        }

        #endregion

        #region CleanDeletedUsers

        /// <summary>
        /// Runs dbo.UserOrphanedDeleted inside a SqlContext built from the caller's context.
        /// </summary>
        public static void CleanDeletedUsers(SqlContext context)
        {
            var sqlCommand = SqlUtil.CreateSqlCommand("dbo.UserOrphanedDeleted", null, null);

            using (var internalContext = new SqlContext(context))
            {
                // InitializeCommand sits outside the try, so errors while attaching the command
                // still propagate to the caller.
                internalContext.InitializeCommand(sqlCommand);

                try
                {
                    sqlCommand.ExecuteNonQuery();

                }
                catch (Exception e)
                {
                    // Errors during execution are only logged, so a failed cleanup does not stop
                    // the caller.
                    Loggers.Error.Error(e, "Exception while cleaning Orphaned Users");

                }
            }
        }

        #endregion

        #region CreateInternalUser
        
        /// <summary>
        /// Creates and persists an internal subject user for a customer.
        /// </summary>
        public static User CreateInternalUser(int customerId, int subjectId, SqlContext context)
        {
            // A short GUID as username and a fresh GUID string as password give each internal
            // account unique, random credentials; email notifications are turned off.
            var result = new User
            {
                IsInternal = true,
                PrimaryCustomerId = customerId,
                SubjectId = subjectId,
                Username = GuidUtils.ShortGuid(),
                UserType = UserType.Subject,
                Password = Guid.NewGuid().ToString(),
                ReceiveEmailNotifications = false
            };

            // Saved with audit user id 1 and without role updates. Because the entity is new, Save
            // takes the insert branch before the object is returned.
            Save(1, result, false, context);

            return result;
        }

        #endregion

        #region Delete

        public static void Delete(int userId, SqlContext sqlContext = null)
        {
            var command = CreateDeleteCommand(userId);

            // ExecuteTransaction runs the lambda with a context, so the command is attached to
            // that context's connection before it runs.
            SqlContext.ExecuteTransaction(sqlContext, context =>
            {
                context.InitializeCommand(command);
                command.ExecuteNonQuery();
            });
        }

        #endregion

        #region ExpirePassword

        public static void ExpirePassword(int userId, SqlContext sqlContext)
        {
            var command = CreateExpirePasswordCommand(userId);

            // Built before the transaction starts and run inside it, following the same pattern as
            // Delete.
            SqlContext.ExecuteTransaction(sqlContext, context =>
            {
                context.InitializeCommand(command);
                command.ExecuteNonQuery();
            });
        }

        #endregion

        #region Get(int userId, bool includeRoles, SqlContext context = null)

        public static User Get(int userId, bool includeRoles, SqlContext context = null)
        {
            // Wrapping the optional context in one SqlContext lets the user query and the role
            // lookup share a connection and transaction.
            using (var sqlContext = new SqlContext(context))
            {
                using (var dc = GetDataContextForSelect(sqlContext))
                {
                    var result = CompiledQueryExecutor.Execute(dc, LinqQuery.GetByUserId, userId);

                    // Roles are loaded only when a user was found and includeRoles is set;
                    // otherwise RoleAssignments keeps whatever the query produced.
                    if ((result != null) && includeRoles)
                    {
                        // A user with no primary customer is looked up with customer id 0.
                        result.RoleAssignments = UserRoleDAO.GetUserRoles(userId, result.PrimaryCustomerId ?? 0, null, result.UserType, null, null, result.SubjectId, sqlContext);
                    }

                    return result;
                }
            }
        }

        #endregion

        #region Get(string username, bool includeRoles, bool includeInternal, bool includeDeleted)

        public static User Get(string username, bool includeRoles = false, bool includeInternal = false, bool includeDeleted = false)
        {
            // This overload always opens a fresh SqlContext, so it never joins a caller's
            // transaction.
            using (var sqlContext = new SqlContext())
            {
                using (var dc = GetDataContextForSelect(sqlContext))
                {
                    // includeInternal and includeDeleted go straight into the query to widen the
                    // match.
                    var result = CompiledQueryExecutor.Execute(dc, LinqQuery.GetByUsername, username, includeInternal, includeDeleted);

                    if ((result != null) && includeRoles)
                    {
                        result.RoleAssignments = UserRoleDAO.GetUserRoles(result.UserId, result.PrimaryCustomerId ?? 0, null, result.UserType, null, null, result.SubjectId, sqlContext);
                    }

                    return result;
                }
            }
        }

        #endregion

        #region GetAllUsersInSystem

        public static List<User> GetAllUsersInSystem()
        {
            using (var dc = GetDataContextForSelect())
            {
                var intermediateUsers = CompiledQueryExecutor.Execute(dc, LinqQuery.GetAllUsersInSystemQuery);
                // Building the List enumerates the results while the data context is still open,
                // converting each row with ToUser before disposal.
                return new List<User>(intermediateUsers.Select(u => u.ToUser()));
            }
        }
        #endregion

        #region GetBySubjectId

        public static User GetBySubjectId(int subjectId, SqlContext sqlContext)
        {
            using (var dc = GetDataContextForSelect(sqlContext))
            {
                var result = CompiledQueryExecutor.Execute(dc, LinqQuery.GetSubjectUserQuery, subjectId);

                // Returns null when no user matches the subject id.
                return result == null ? null : result.ToUser();
            }
        }

        #endregion

        #region GetPasswordHash

        public static string GetPasswordHash(int userId, SqlContext sqlContext)
        {
            using (var dc = GetDataContextForSelect(sqlContext))
            {
                return CompiledQueryExecutor.Execute(dc, LinqQuery.GetPasswordQuery, userId);
            }
        }

        #endregion

        #region GetProjectUsers

        /// <summary>
        /// ToList reads all rows before the context is disposed; the context has no SqlContext, so
        /// it runs outside any transaction.
        /// </summary>
        public static List<DisplayUser> GetProjectUsers(int projectId)
        {
            using (var dc = GetDataContextForSelect())
            {
                return CompiledQueryExecutor.Execute(dc, LinqQuery.GetProjectUsersQuery, projectId).ToList();
            }
        }

        #endregion

        /// <summary>
        /// Returns the nullable timeout exactly as the query yields it.
        /// </summary>
        public static int? GetSessionTimeoutMinutes(int userId, SqlContext sqlContext)
        {
            using (var dc = GetDataContextForSelect(sqlContext))
            {
                return
                    CompiledQueryExecutor.Execute(dc, LinqQuery.GetSessionTimeoutMinutesQuery,
                                                  userId);
            }
        }

        #region GetSubjectContacts

        public static IList<Contact> GetSubjectContacts(int customerId, int projectId, int subjectId, SqlContext sqlContext)
        {
            using (var dc = GetDataContextForSelect(sqlContext))
            {
                // Only projectId and subjectId reach the query.
                return CompiledQueryExecutor.Execute(dc, LinqQuery.GetSubjectContactsQuery, projectId, subjectId).ToList();
            }
        }

        #endregion

        #region GetUserContacts

        public static IList<Contact> GetUserContacts(int customerId, int projectId, int userId, SqlContext sqlContext)
        {
            using (var dc = GetDataContextForSelect(sqlContext))
            {
                // Customer, project and user ids all filter the compiled contacts query.
                return CompiledQueryExecutor.Execute(dc, LinqQuery.GetUserContactsQuery, customerId, projectId, userId).ToList();
            }
        }

        #endregion

        public static int? GetSubjectIdFromUserId(int userId, SqlContext context)
        {
            using (var dc = GetDataContextForSelect(context))
            {
                var result = CompiledQueryExecutor.Execute(dc, LinqQuery.GetSubjectIdFromUserIdQuery, userId);

                // A subject id is returned only if one exists and EntityIdManager counts it as a
                // persisted-entity id; anything else becomes null.
                return result.HasValue && EntityIdManager.IsIdForPersistedEntity(result) ? result : null;
            }
        }

        public static List<DisplayUser> GetSystemAdminUsers()
        {
            using (var dc = GetDataContextForSelect())
            {
                return CompiledQueryExecutor.Execute(dc, LinqQuery.GetSystemAdminUsersQuery).ToList();
            }
        }

        /// <summary>
        /// Returns the ids that GetIdsByLastLoginDateQuery yields for the primary customer and
        /// login date threshold.
        /// </summary>
        public static IList<int> GetUnlockedByLastLoginDate(int primaryCustomerId, DateTime loginDateThreshold, SqlContext sqlContext)
        {
            using (var dc = GetDataContextForSelect(sqlContext))
            {
                return CompiledQueryExecutor.Execute(dc, LinqQuery.GetIdsByLastLoginDateQuery, primaryCustomerId, loginDateThreshold).ToList();
            }
        }

        #region GetUsers

        public static List<User> GetUsers(int customerId)
        {
            using (var dc = GetDataContextForSelect())
            {
                // Rows are converted with ToUser while the context is still open.
                var intermediateUsers = CompiledQueryExecutor.Execute(dc, LinqQuery.GetUsersForCustomerQuery, customerId);
                return new List<User>(intermediateUsers.Select(u => u.ToUser()));
            }
        }

        public static List<User> GetUsers(int customerId, int projectId)
        {
            using (var dc = GetDataContextForSelect())
            {
                // Only projectId reaches the query.
                var intermediateUsers = CompiledQueryExecutor.Execute(dc, LinqQuery.GetUsersForProjectQuery, projectId);
                return new List<User>(intermediateUsers.Select(u => u.ToUser()));
            }
        }

        #endregion

        #region GetUsersByEmailAddress

        public static List<IUser> GetUsersByEmailAddress(int? projectId, string emailAddress)
        {
            List<IUser> result;

            // With no project the search covers all users by email. With a project it uses the
            // subject-user query scoped to that project.
            if (projectId == null)
            {
                using (var dc = GetDataContextForSelect())
                {
                    result = CompiledQueryExecutor.Execute(dc, LinqQuery.GetUsersByEmailAddressQuery, emailAddress).ToList();
                }
            }
            else
            {
                // Each branch opens its own select context and finishes ToList inside it.
                using (var dc = GetDataContextForSelect())
                {
                    result = CompiledQueryExecutor.Execute(dc, LinqQuery.GetSubjectUsersByEmailAddressQuery, projectId.Value, emailAddress).ToList();
                }
            }

            return result;
        }

        #endregion

        #region GetUsersNotInProject

        public static List<DisplayUser> GetUsersNotInProject(int customerId, int projectId)
        {
            using (var dc = GetDataContextForSelect())
            {
                // Both customer and project ids go to the compiled query, and ToList runs while
                // the context is still open.
                return CompiledQueryExecutor.Execute(dc, LinqQuery.GetUsersNotInProjectQuery, customerId, projectId).ToList();
            }
        }

        #endregion

        #region GetUserIdFromSubjectId

        public static int? GetUserIdFromSubjectId(int subjectId, bool includeInternalAccounts, SqlContext sqlContext)
        {
            using (var dc = GetDataContextForSelect(sqlContext))
            {
                var result = CompiledQueryExecutor.Execute(dc, LinqQuery.GetUserIdFromSubjectIdQuery, subjectId, includeInternalAccounts);
                // The result is kept only if EntityIdManager counts it as a persisted-entity id;
                // otherwise null is returned.
                return EntityIdManager.IsIdForPersistedEntity(result) ? result : (int?)null;
            }
        }

        #endregion

        #region Save

        /// <summary>
        /// Persists a user, choosing insert or update from the entity's own state.
        /// </summary>
        public static bool Save(int lastUpdateUserId, User entity, bool updateRoles, SqlContext context = null)
        {
            // SQL datetime cannot hold values below SqlDateTime.MinValue. A new User whose dates
            // are still default(DateTime) would be rejected, so both dates are raised to that
            // minimum first.
            if (entity.LastPasswordChangeDate < SqlDateTime.MinValue.Value)
            {
                entity.LastPasswordChangeDate = SqlDateTime.MinValue.Value;
            }

            if (entity.LastUpdateDate < SqlDateTime.MinValue.Value)
            {
                entity.LastUpdateDate = SqlDateTime.MinValue.Value;
            }

            if (entity.IsInsert())
            {
                Insert(lastUpdateUserId, entity, context);
            }
            else
            {
                // An existing entity that is not modified sends no command at all.
                if (entity.IsModified)
                {
                    Update(lastUpdateUserId, entity, updateRoles, context);
                }
            }

            // Reset runs in every branch, so the entity's change state is cleared even when
            // nothing was written.
            entity.Reset();

            // Always returns true; failures surface only as exceptions from Insert or Update.
            return true;
        }

        #endregion

        /// <summary>
        /// Records the customer a user has selected, optionally tied to a session.
        /// </summary>
        public static void SetSelectedCustomer(int userId, int? sessionId, int customerId, SqlContext context)
        {
            var command = SqlUtil.CreateSqlCommand("dbo.UserSelectedCustomerUpdate", null, null);
                        
            command.Parameters.Add(
                SqlUtil.CreateIntParam("UserId", userId, false));
            // A null sessionId is passed through as a nullable parameter rather than being
            // replaced with a default.
            command.Parameters.Add(
                SqlUtil.CreateNullableIntParam("SessionId", sessionId, false));
            command.Parameters.Add(
                SqlUtil.CreateIntParam("CustomerId", customerId, false));

            // Run through ExecuteTransaction like Delete, so it joins the given context's
            // transaction when one is supplied.
            SqlContext.ExecuteTransaction(context, sqlContext =>
            {
                sqlContext.InitializeCommand(command);
                command.ExecuteNonQuery();
            });
        }
    }
}
