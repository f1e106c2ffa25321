/*
 * Saves a customer record through stored procedures, inserting it when its id is not yet persisted
 * and updating it otherwise. Update is the only public entry point; it picks InsertCustomer or
 * UpdateCustomer and both of them call AddCommonParmeters for the fields they share. Each path
 * runs its command on a SqlContext built from the caller's context and then writes the values the
 * procedure returns back onto the same Customer object. So after a successful Update the caller's
 * instance holds the current CustomerId and LastUpdateDate without needing a reload.
 */
using System;

using CymeVik.Common.Core.Entities;
using System.Data.SqlClient;
using CymeVik.Business.Data.Core;
using CymeVik.Business.Data.DataContexts;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Data.Core;


namespace CymeVik.Business.Data.Dao.Customers
{
    public static class CustomerDAO
    {
        #region IO public Methods

        /// <summary>
        /// Saves the customer and mutates it in place with the database-assigned values;
        /// addTemplateVariableGroups is only passed on when a new customer is inserted and is
        /// ignored on update.
        /// </summary>
        public static void Update(int updateUserId, Business.Customers.Customer customer, bool addTemplateVariableGroups, SqlContext sqlContext)
        {
            // EntityIdManager decides from the id alone, so a new customer must carry an id it
            // reports as not persisted, or the update path will run against a row that does not
            // exist.
            bool exists = EntityIdManager.IsIdForPersistedEntity(customer.CustomerId);
            using (SqlContext context = new SqlContext(sqlContext))
            {
                try
                {
                    if (exists)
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
                    // Any failure from either path goes to the context's HandleException; whether
                    // the error then reaches the caller is up to that method, not to this code.
                    context.HandleException(ex);
                }
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Runs the insert procedure and copies the new CustomerId and LastUpdateDate from its
        /// parameters onto the customer, which makes later calls to Update take the update path.
        /// </summary>
        static private void InsertCustomer(int updateUserId, Business.Customers.Customer customer, bool addTemplateVariableGroups, SqlContext context)
        {
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.A_CustomerInsert");
            command.Parameters.Add(SqlUtil.CreateIntParam("CustomerId", true));
            command.Parameters.Add(SqlUtil.CreateNullableDateTimeParam("LastUpdateDate", null, true));
            // Passes the application server's local clock so the procedure can receive the server
            // time alongside the row data.
            command.Parameters.Add(SqlUtil.CreateDateTimeParam("ApplicationServerDateTime", DateTime.Now));
            command.Parameters.Add(SqlUtil.CreateBitParam("AddTemplateVariableGroups", addTemplateVariableGroups));
            AddCommonParmeters(updateUserId, command, customer);
            context.IntializeCommand(command);
            command.ExecuteNonQuery();
            // These reads happen only after ExecuteNonQuery, because output values are filled in
            // only once the command has run.
            customer.CustomerId = SqlUtil.GetIntFromOutputParameter(command, "CustomerId");
            customer.LastUpdateDate = SqlUtil.GetDateTimeFromOutputParameter(command, "LastUpdateDate");
        }

        /// <summary>
        /// Sends the customer's current LastUpdateDate and replaces it with the value the procedure
        /// returns, so a second save on the same instance sends the fresh date.
        /// </summary>
        static private void UpdateCustomer(int updateUserId, Business.Customers.Customer customer, SqlContext context)
        {
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.CustomerUpdate");
            command.Parameters.Add(SqlUtil.CreateIntParam("CustomerId", customer.CustomerId));
            command.Parameters.Add(SqlUtil.CreateDateTimeParam("LastUpdateDate", customer.LastUpdateDate, true));
            AddCommonParmeters(updateUserId, command, customer);
            context.IntializeCommand(command);
            command.ExecuteNonQuery();
            customer.LastUpdateDate = SqlUtil.GetDateTimeFromOutputParameter(command, "LastUpdateDate");
        }

        /// <summary>
        /// Adds the parameters that insert and update share; the varchar lengths given here (80,
        /// 500, 10, 256) must agree with the procedures' declarations.
        /// </summary>
        static private void AddCommonParmeters(int updateUserId, SqlCommand command, Business.Customers.Customer customer)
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
            // The enum goes over as its integer value, so the enum's numbers must match the ids
            // the database stores.
            command.Parameters.Add(SqlUtil.CreateIntParam("ReferenceIdGenerationRuleId", (int)customer.ReferenceIdGenerationRule));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("DefaultDateFormat", 10, customer.DefaultDateFormat));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("ReferenceIdTemplate", 256, customer.ReferenceIdTemplate));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("TemplatePrefixList", 256, customer.TemplatePrefixList));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("LicenseKey", 256, customer.LicenseKey));
            command.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId", updateUserId));
      }

        #endregion
    }
}
