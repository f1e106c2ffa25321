/*
 * Defines reusable LINQ expression queries over SecurityDataContext, and the write operations that
 * run stored procedures for user records. Lock, Unlock and VerifyEmail first build their command
 * with a UserId parameter. They then hand SqlContext.Execute a delegate that initializes the
 * command against the supplied context and runs it. Insert and Update wrap the caller's context in
 * a new SqlContext and run the command built for the entity. They copy server-generated output
 * values back onto the entity, then write role assignments through UserRoleDAO on that same
 * wrapped context. Any exception is routed to the wrapped context's HandleException.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using CymeVik.Business.Data.DataContexts;
using CymeVik.Business.Security;
using CymeVik.Business.UserNS;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Core;

namespace CymeVik.Business.Data.Dao.Security;
using User = CymeVik.Business.Security.User;

public static partial class UsersDAO
{
    #region LinqQuery

    private static partial class LinqQuery
    {
        #region Queries

        /// <summary>
        /// Only a result of exactly 1 counts as permission. The role argument is always the
        /// SubjectManagement role id, so callers cannot check contact rights for any other role
        /// through this query.
        /// </summary>
        internal static readonly
            System.Linq.Expressions.Expression<
                Func<SecurityDataContext,
                    int, int, bool>> CanContactQuery =
            (context, loginUserId, userIdToContact) => context.CanContactUser(loginUserId, userIdToContact, CymeVik.Common.Core.Enums.UserRole.SubjectManagement.RoleId) == 1;

        internal static readonly
            System.Linq.Expressions.Expression<Func<SecurityDataContext, int, int, int, bool>>
            CanSubjectGetUserPhotoQuery =
                (context, customerId, subjectId, userId) =>
                    context.CanSubjectGetUserPhoto(customerId, subjectId, userId);

        /// <summary>
        /// SingleOrDefault yields null when no row comes back and throws if the user lookup returns
        /// more than one row.
        /// </summary>
        internal static readonly
            System.Linq.Expressions.Expression<Func<SecurityDataContext, int, User>> GetByUserId = (
                context, userId) => context.GetUser(userId).SingleOrDefault();

        /// <summary>
        /// Unlike GetByUserId, this uses FirstOrDefault, so several matching rows do not throw; the
        /// first row returned wins and the rest are ignored.
        /// </summary>
        internal static readonly
            System.Linq.Expressions.Expression<Func<SecurityDataContext, string, bool, bool, User>> GetByUsername = (
                context, username, isEmailEnabled, isCustomerUniqueInEmail) =>
                context.GetUserByUsername(username, isEmailEnabled, isCustomerUniqueInEmail).FirstOrDefault();

        internal static readonly
            System.Linq.Expressions.Expression<Func<SecurityDataContext, int, string>> GetPasswordQuery = (
                context, userId) => context.GetUserPassword(userId);

        internal static readonly
            System.Linq.Expressions.Expression<Func<SecurityDataContext, int, int?>> GetSessionTimeoutMinutesQuery = (
                context, userId) => context.GetUserSessionTimeoutMinutes(userId);

        internal static readonly
            System.Linq.Expressions.Expression<Func<SecurityDataContext, int,
                IQueryable<DisplayUser>>> GetProjectUsersQuery = (
                context,
                projectId) => context.GetProjectUsers(projectId);

        internal static readonly
            System.Linq.Expressions.Expression<Func<SecurityDataContext, string,
                IQueryable<IUser>>> GetUsersByEmailAddressQuery = (context,
                emailAddress) => context.GetUsersByEmailAddress(emailAddress);

        internal static readonly
            System.Linq.Expressions.Expression<Func<SecurityDataContext, int, string,
                IQueryable<IUser>>> GetSubjectUsersByEmailAddressQuery = (context, customerId,
                emailAddress) => context.GetSubjectUsersByEmailAddress(customerId, emailAddress);

        internal static readonly
            System.Linq.Expressions.Expression<Func<SecurityDataContext,
                IQueryable<DisplayUser>>> GetSystemAdminUsersQuery = (context) => context.GetUsers();

        internal static readonly
            System.Linq.Expressions.Expression<Func<SecurityDataContext, int, int,
                IQueryable<DisplayUser>>> GetUsersNotInProjectQuery = (context,
                projectId,
                customerId) => context.GetUsersNotInProject(projectId, customerId);

        internal static readonly
            System.Linq.Expressions.Expression<Func<SecurityDataContext,
                IQueryable<IntermediateUser>>> GetAllUsersInSystemQuery =
            (context) => context.GetAllUsers();

        /// <summary>
        /// The nullable return lets a user with no linked subject come back as null instead of a
        /// default number.
        /// </summary>
        internal static readonly
            System.Linq.Expressions.Expression<Func<SecurityDataContext, int,
                int?>> GetSubjectIdFromUserIdQuery =
            (context, userId) => context.GetSubjectIdFromUserId(userId);

        /// <summary>
        /// fallbackToPrimary is passed straight through to the data context call, which decides
        /// what the flag changes.
        /// </summary>
        internal static readonly
            System.Linq.Expressions.Expression<Func<SecurityDataContext, int, bool,
                int>> GetUserIdFromSubjectIdQuery =
            (context, subjectId, fallbackToPrimary) => context.GetUserIdFromSubjectId(subjectId, fallbackToPrimary);

        internal static readonly
            System.Linq.Expressions.Expression<Func<SecurityDataContext, int,
                IntermediateUser>> GetSubjectUserQuery =
            (context, userId) => context.GetSubjectUser(userId).SingleOrDefault();

        internal static readonly
            System.Linq.Expressions.Expression<Func<SecurityDataContext, int,
                IQueryable<IntermediateUser>>> GetUsersForCustomerQuery =
            (context, userId) => context.GetUsersForCustomer(userId);

        internal static readonly
            System.Linq.Expressions.Expression<Func<SecurityDataContext, int, int,
                IQueryable<Contact>>> GetSubjectContactsQuery =
            (context, userId, subjectId) => context.GetSubjectContacts(userId, subjectId);

        internal static readonly
            System.Linq.Expressions.Expression<Func<SecurityDataContext, int, int, int,
                IQueryable<Contact>>> GetUserContactsQuery = (context, loginUserId,
                customerId,
                userId) => context.GetUserContacts(loginUserId, customerId, userId);

        /// <summary>
        /// Projects each row down to its UserId, so callers get a bare sequence of ids rather than
        /// full rows.
        /// </summary>
        internal static readonly
            System.Linq.Expressions.Expression<Func<SecurityDataContext, int, DateTime,
                IQueryable<int>>> GetIdsByLastLoginDateQuery = (context, customerId,
                cutoffValue) => context.GetUserIdsByLastLoginDate(customerId, cutoffValue).Select(r => r.UserId);

        internal static readonly
            System.Linq.Expressions.Expression<Func<SecurityDataContext, int,
                IQueryable<IntermediateUser>>> GetUsersForProjectQuery =
            (context, userId) => context.GetUsersForProject(userId);

        #endregion
    }

    #endregion

    /// <summary>
    /// The command is built before Execute, and the delegate only attaches it to whichever context
    /// Execute provides. InitializeCommand must come before ExecuteNonQuery so the command runs on
    /// that context.
    /// </summary>
    public static void Lock(int userId, SqlContext context)
    {
        SqlCommand cmd = SqlUtil.CreateSqlCommand("dbo.UserLock", null, null);
        cmd.Parameters.Add(SqlUtil.CreateIntParam("UserId", userId, false));
        SqlContext.Execute(context, sqlContext =>
        {
            sqlContext.InitializeCommand(cmd);
            cmd.ExecuteNonQuery();
        });
    }

    /// <summary>
    /// Follows the same build-then-execute pattern as Lock, calling dbo.UserUnlock with only the
    /// user id.
    /// </summary>
    public static void Unlock(int userId, SqlContext sqlContext)
    {
        SqlCommand sqlCmd =
            SqlUtil.CreateSqlCommand("dbo.UserUnlock", null, null);
        sqlCmd.Parameters.Add(SqlUtil.CreateIntParam("UserId", userId, false));
        SqlContext.Execute(sqlContext, context =>
        {
            context.InitializeCommand(sqlCmd);
            sqlCmd.ExecuteNonQuery();
        });
    }

    /// <summary>
    /// Follows the same pattern as Lock and Unlock, calling dbo.UserVerifyEmail for the given user.
    /// </summary>
    public static void VerifyEmail(int userId, SqlContext sqlContext)
    {
        SqlCommand sqlCmd =
            SqlUtil.CreateSqlCommand("dbo.UserVerifyEmail", null, null);
        sqlCmd.Parameters.Add(SqlUtil.CreateIntParam("UserId", userId, false));
        SqlContext.Execute(sqlContext, context =>
        {
            context.InitializeCommand(sqlCmd);
            sqlCmd.ExecuteNonQuery();
        });
    }

    /// <summary>
    /// Returns the same context that selects use, so callers of this method share that setup.
    /// </summary>
    internal static SecurityDataContext GetDataContext(SqlContext sqlContext) => GetDataContextForSelect(sqlContext);

    /// <summary>
    /// Only builds the command and does not run it, so the caller must initialize it on a context
    /// before executing. The password parameter is declared as varchar of length 80, and
    /// LastUpdateUserId records who made the change.
    /// </summary>
    private static SqlCommand CreateChangePasswordCommand(
        int lastUpdateUserId, int userId, string password)
    {
        SqlCommand cmd =
            SqlUtil.CreateSqlCommand("dbo.UserChangePassword", null, null);

        cmd.Parameters.Add(SqlUtil.CreateIntParam("UserId", userId, false));
        cmd.Parameters.Add(SqlUtil.CreateVarcharParam("Password", 80, password, false));
        cmd.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId", lastUpdateUserId, false));

        return cmd;
    }

    /// <summary>
    /// Takes no acting-user id, unlike the change-password builder, and only sends the target
    /// user's id.
    /// </summary>
    private static SqlCommand CreateExpirePasswordCommand(int userId)
    {
        SqlCommand cmd =
            SqlUtil.CreateSqlCommand("dbo.UserExpirePassword", null, null);

        cmd.Parameters.Add(SqlUtil.CreateIntParam("UserId", userId, false));

        return cmd;
    }

    private static void Insert(int lastUpdateUserId, User entity, SqlContext context)
    {
        // The command is built before the wrapped context exists, so building it never touches the
        // database.
        SqlCommand cmd = CreateInsertCommand(lastUpdateUserId, entity);
        using SqlContext sqlContext = new(context, true);
        try
        {
            sqlContext.InitializeCommand(cmd);
            cmd.ExecuteNonQuery();

            // Output parameters hold values only after ExecuteNonQuery has run, so these reads
            // must stay after it. They also rely on CreateInsertCommand defining UserId,
            // LastPasswordChangeDate and LastUpdateDate as output parameters.
            entity.UserId = SqlUtil.GetIntFromOutputParameter(cmd, "UserId");
            entity.LastPasswordChangeDate = SqlUtil.GetDateTimeFromOutputParameter(cmd, "LastPasswordChangeDate");
            entity.LastUpdateDate = SqlUtil.GetDateTimeFromOutputParameter(cmd, "LastUpdateDate");

            // Role rows are added only for Normal users, and other user types are inserted without
            // roles. The role insert uses the new UserId read just above, so it cannot move before
            // the output reads.
            if (entity.UserType == UserType.Normal)
            {
                UserRoleDAO.Add(lastUpdateUserId, entity.UserId, entity.RoleAssignments, sqlContext);
            }
        }
        catch (Exception ex)
        {
            // The exception is not rethrown here, so whether the caller sees a failure depends on
            // HandleException.
            sqlContext.HandleException(ex);
        }
    }

    private static void Update(int lastUpdateUserId, User entity, bool updateRoles, SqlContext context)
    {
        // As in Insert, the command is created from the entity before any database work starts.
        SqlCommand cmd = CreateUpdateCommand(lastUpdateUserId, entity);

        using SqlContext sqlContext = new(context, true);
        try
        {
            sqlContext.InitializeCommand(cmd);
            cmd.ExecuteNonQuery();

            // Only LastUpdateDate is refreshed. UserId and LastPasswordChangeDate on the entity
            // stay as they were.
            entity.LastUpdateDate = SqlUtil.GetDateTimeFromOutputParameter(cmd, "LastUpdateDate");

            // When updateRoles is false, existing role assignments are left untouched even for
            // Normal users.
            if (updateRoles && entity.UserType == UserType.Normal)
            {
                // A null PrimaryCustomerId becomes 0 through GetValueOrDefault. For example, a
                // Normal user with no primary customer saves roles with customer id 0.
                UserRoleDAO.Save(lastUpdateUserId, entity.PrimaryCustomerId.GetValueOrDefault(), entity.UserId,
                    entity.RoleAssignments, sqlContext);
            }
        }
        catch (Exception ex)
        {
            // Mirrors Insert: failures from the update or the role save both reach
            // HandleException, because both run inside the same try on the same wrapped context.
            sqlContext.HandleException(ex);
        }
    }
}
