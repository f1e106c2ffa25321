/*
 * Reads and saves customer records. Read queries run LINQ-to-SQL expression queries through
 * CompiledQueryExecutor on a SecurityDataContext with object tracking off. The context is built
 * from the caller's SqlContext connection and transaction when one is given. Saves go through
 * Update, which decides between the insert and update stored procedures. Both procedures share one
 * parameter list and write values from their output parameters back onto the Customer.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using CymeVik.Business.Customers;
using CymeVik.Business.Data.Core;
using CymeVik.Business.Data.DataContexts;
using CymeVik.Common.Core.Entities;
using CymeVik.Data.Core;

namespace CymeVik.Business.Data.Dao.Customers
{
    public static class CustomerDAO
    {
        /// <summary>
        /// Returns the customers the user can reach through any route in GetUserCustomersQuery, as
        /// id/name entities sorted by customer name.
        /// </summary>
        public static IList<IEntity> GetCustomers(int userId, SqlContext sqlContext)
        {
            using (var db = GetDataContextForSelect(sqlContext))
            {
                var result = CompiledQueryExecutor.Execute(db, LinqQuery.GetUserCustomersQuery, userId);
                // Materializes the rows before the using block disposes db.
                return result.ToList();
            }
        }

        /// <summary>
        /// True when the customer has at least one project flagged for anonymous data entry.
        /// </summary>
        public static bool HasAnonymousDataEntryProject(int customerId, SqlContext sqlContext)
        {
            using (var db = GetDataContextForSelect(sqlContext))
            {
                return CompiledQueryExecutor.Execute(db, LinqQuery.HasAnonymousDataEntryProjectQuery, customerId);
            }
        }

        /// <summary>
        /// Returns the ids of every customer whose AbVersion contains abVersion as a substring, so
        /// "1" matches both "1.0" and "2.1". Runs on the given connection with no transaction.
        /// </summary>
        public static IList<int> HasAbVersion(string abVersion, SqlConnection connection)
        {
            using (var db = GetDataContextForSelect(connection, null))
            {
                var result = CompiledQueryExecutor.Execute(db, LinqQuery.HasAbVersionQuery, abVersion);
                return result.ToList();
            }
        }        

        /// <summary>
        /// Wraps the caller's SqlContext in a nested SqlContext and hands any exception to that
        /// context's HandleException instead of letting it propagate here. The customer object is
        /// updated in place with its new id and timestamp.
        /// </summary>
        public static void Update(int updateUserId, Customer customer, bool addTemplateVariableGroups, SqlContext sqlContext)
        {
            var checkNewCustomer = EntityIdManager.IsIdForPersistedEntity(customer.CustomerId);
            using (var context = new SqlContext(sqlContext))
            {
                try
                {
                    // When the id belongs to a persisted entity the existing row is updated;
                    // otherwise a new row is inserted.
                    if (checkNewCustomer)
                    {
                        UpdateCustomer(updateUserId, customer, context);
                    }
                    else
                    {
                        InsertCustomer(updateUserId, customer, addTemplateVariableGroups, context);
                    }
                }
                catch (Exception ex)
                {
                    context.HandleException(ex);
                }
            }
        }

        /// <summary>
        /// Runs dbo.A_CustomerInsert. The database assigns CustomerId and LastUpdateDate, and both
        /// are copied back onto the customer after execution.
        /// </summary>
        private static void InsertCustomer(int updateUserId, Customer customer, bool addTemplateVariableGroups, SqlContext context)
        {
            var command = SqlUtil.CreateSqlCommand("dbo.A_CustomerInsert");

            command.Parameters.Add(SqlUtil.CreateIntParam("CustomerId", true));
            command.Parameters.Add(SqlUtil.CreateNullableDateTimeParam("LastUpdateDate", null, true));
            // Passes the application server's local clock, not a database time.
            command.Parameters.Add(SqlUtil.CreateDateTimeParam("ApplicationServerDateTime", DateTime.Now, false));
            command.Parameters.Add(SqlUtil.CreateBitParam("AddTemplateVariableGroups", addTemplateVariableGroups));
            AddCommonParameters(updateUserId, command, customer);

            // The command needs the context's connection and transaction before ExecuteNonQuery
            // can run.
            context.InitializeCommand(command);
            command.ExecuteNonQuery();

            customer.CustomerId = SqlUtil.GetIntFromOutputParameter(command, "CustomerId");
            customer.LastUpdateDate = SqlUtil.GetDateTimeFromOutputParameter(command, "LastUpdateDate");
        }

        /// <summary>
        /// Runs dbo.CustomerUpdate, sending the customer's current LastUpdateDate. The value
        /// returned in that same parameter then replaces the customer's timestamp.
        /// </summary>
        private static void UpdateCustomer(int updateUserId, Customer customer, SqlContext context)
        {
            var command = SqlUtil.CreateSqlCommand("dbo.CustomerUpdate");

            command.Parameters.Add(SqlUtil.CreateIntParam("CustomerId", customer.CustomerId));
            command.Parameters.Add(SqlUtil.CreateDateTimeParam("LastUpdateDate", customer.LastUpdateDate, true));
            AddCommonParameters(updateUserId, command, customer);

            context.InitializeCommand(command);
            command.ExecuteNonQuery();

            customer.LastUpdateDate = SqlUtil.GetDateTimeFromOutputParameter(command, "LastUpdateDate");
        }

        /// <summary>
        /// Adds the parameters shared by insert and update after each procedure's own parameters.
        /// The numbers passed to the varchar helpers are the declared sizes, for example 80 for
        /// CustomerName and 500 for Description.
        /// </summary>
        private static void AddCommonParameters(int updateUserId, SqlCommand command, Customer customer)
        {
            command.Parameters.Add(SqlUtil.CreateVarcharParam("AbVersion", 80, customer.AbVersion));
            command.Parameters.Add(SqlUtil.CreateNullableIntParam("AccountInactivityAllowedDays", customer.AccountInactivityAllowedDays));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("CustomerName", 80, customer.CustomerName));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("Description", 500, customer.Description));
            command.Parameters.Add(SqlUtil.CreateIntParam("SessionTimeoutMinutes", customer.SessionTimeoutMinutes));
            command.Parameters.Add(SqlUtil.CreateIntParam("DaysPasswordValid", customer.DaysPasswordIsValid));
            command.Parameters.Add(SqlUtil.CreateIntParam("MinPasswordLength", customer.MinimumPasswordLength));
            command.Parameters.Add(SqlUtil.CreateIntParam("PasswordNonRepeatCount", customer.PasswordNonRepeatCount));
            command.Parameters.Add(SqlUtil.CreateBitParam("PasswordRequiresLowerCase", customer.PasswordRequiresLowerCase));
            command.Parameters.Add(SqlUtil.CreateBitParam("PasswordRequiresUpperCase", customer.PasswordRequiresUpperCase));
            command.Parameters.Add(SqlUtil.CreateBitParam("PasswordRequiresNumber", customer.PasswordRequiresNumber));
            command.Parameters.Add(SqlUtil.CreateBitParam("PasswordRequiresSymbol", customer.PasswordRequiresSymbol));
            command.Parameters.Add(SqlUtil.CreateBitParam("IsActive", customer.IsActive));
            command.Parameters.Add(SqlUtil.CreateBitParam("AllowDateFormatPreference", customer.AllowDateFormatPreference));
            command.Parameters.Add(SqlUtil.CreateBitParam("HideInaccessibleUniversalVariables", customer.HideInaccessibleUniversalVariables));
            command.Parameters.Add(SqlUtil.CreateBitParam("IsReferenceIdEditAllowed", customer.IsReferenceIdEditAllowed));
            // The rule is sent as its integer value.
            command.Parameters.Add(SqlUtil.CreateIntParam("ReferenceIdGenerationRuleId", (int)customer.ReferenceIdGenerationRule));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("DefaultDateFormat", 10, customer.DefaultDateFormat));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("ReferenceIdTemplate", 256, customer.ReferenceIdTemplate));
            command.Parameters.Add(SqlUtil.CreateIntParam("MultiFactorAuthenticationExpirationDays", customer.MultiFactorAuthenticationExpirationDays));
            command.Parameters.Add(SqlUtil.CreateBitParam("SubjectMultiFactorAuthenticationRequired", customer.SubjectMultiFactorAuthenticationRequired));
            command.Parameters.Add(SqlUtil.CreateBitParam("UserMultiFactorAuthenticationRequired", customer.UserMultiFactorAuthenticationRequired));
            command.Parameters.Add(SqlUtil.CreateIntParam("TangoConfigurationId", customer.TangoConfigurationId));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("TemplatePrefixList", 256, customer.TemplatePrefixList));
            command.Parameters.Add(SqlUtil.CreateVarCharMaxParam("ThemeCss", customer.ThemeCss));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("LicenseKey", 256, customer.LicenseKey));
            // The saving user's id is recorded as the last updater on both insert and update.
            command.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId", updateUserId));
        }

        /// <summary>
        /// Builds a read-only context whose connection comes from SecurityDataContext's
        /// parameterless constructor. Object tracking is disabled because these contexts only run
        /// selects.
        /// </summary>
        private static SecurityDataContext GetDataContextForSelect()
        {
            return new SecurityDataContext { ObjectTrackingEnabled = false };
        }

        /// <summary>
        /// A null sqlContext falls back to the parameterless context. Otherwise queries share the
        /// caller's connection and transaction, so they can see uncommitted changes made in that
        /// transaction.
        /// </summary>
        private static SecurityDataContext GetDataContextForSelect(SqlContext sqlContext)
        {
            return sqlContext != null
                ? GetDataContextForSelect(sqlContext.Connection, sqlContext.Transaction)
                : GetDataContextForSelect();
        }

        private static SecurityDataContext GetDataContextForSelect(SqlConnection connection, SqlTransaction transaction)
        {
            return new SecurityDataContext(connection) { Transaction = transaction, ObjectTrackingEnabled = false };
        }
        
        private static class LinqQuery
        {
            /// <summary>
            /// Matches on substring containment of AbVersion, not equality.
            /// </summary>
            internal static readonly System.Linq.Expressions.Expression<Func<SecurityDataContext, string, IQueryable<int>>> HasAbVersionQuery = 
                (db, abVersion) => from c in db.Customer where c.AbVersion.Contains(abVersion) select c.CustomerId;
            /// <summary>
            /// Joins the customer row with that customer's projects. If the customer id has no
            /// Customer row, the result is false even when matching projects exist.
            /// </summary>
            internal static readonly System.Linq.Expressions.Expression<Func<SecurityDataContext, int, bool>> HasAnonymousDataEntryProjectQuery = 
                (db, customerId) => (from cp in (from c in db.Customer from p in db.Project where c.CustomerId == customerId && p.CustomerId == customerId select new { c, p }) where cp.p.AnonymousDataEntry == true select cp ).Any();
            /// <summary>
            /// A customer is included if any of five conditions holds. It may be the user's primary
            /// customer. The user may hold a customer role, project role or project-site role tied
            /// to it, or belong to a workspace owned by it. A role counts when its ExpirationDate
            /// is null or strictly later than now, so a role expiring exactly now is excluded.
            /// Workspace membership has no expiration check. A customer reached by several routes
            /// still appears once, because each Customer row is tested a single time.
            /// </summary>
            internal static readonly System.Linq.Expressions.Expression<Func<SecurityDataContext, int, IQueryable<IEntity>>> GetUserCustomersQuery =
                (db, userId) =>
                (from c in db.Customer
                 let myDate = DateTime.Now
                 where db.User.Any(u => u.UserId == userId && u.PrimaryCustomerId == c.CustomerId) ||
                       db.UserCustomerRole.Any(r => r.UserId == userId && r.CustomerId == c.CustomerId
                                                    && (r.ExpirationDate == null || r.ExpirationDate > myDate)) ||
                       db.UserProjectRole.Any(r => r.UserId == userId && (r.ExpirationDate == null || r.ExpirationDate > myDate)
                                                   && db.Project.Any(p => p.ProjectId == r.ProjectId && p.CustomerId == c.CustomerId)) ||
                       db.UserProjectSiteRole.Any(r => r.UserId == userId && (r.ExpirationDate == null || r.ExpirationDate > myDate)
                                                       && db.Project.Any(p => p.ProjectId == r.ProjectId && p.CustomerId == c.CustomerId)) ||
                       db.WorkspaceUser.Any(wu => wu.UserId == userId
                                                  && db.Workspace.Any(w => w.WorkspaceId == wu.WorkspaceId && w.CustomerId == c.CustomerId))
                 orderby c.CustomerName
                 select new EntityImpl(c.CustomerId, c.CustomerName));
        }
    }
}
