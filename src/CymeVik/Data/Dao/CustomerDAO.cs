/*
 * Reads and writes customer rows in SQL Server through stored procedures, mapping result columns
 * onto Customer and CustomerValue objects. Public methods that stand alone take a connection from
 * SqlConnectionFactory, open it, run one command and close it in a finally block. The two methods
 * that take a SqlContext let the context set up the command and leave the connection to the
 * caller. Single and list reads share one private path that picks the legacy or current procedure
 * and hands each row to ReadCustomerFromReader, whose isLegacy flag must match the procedure that
 * produced the reader. After the change-date update, the shared change tracker's entry for that
 * customer is cleared.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

using CymeVik.Business.Customers;
using CymeVik.Common.Core.Security;
using CymeVik.Data.Core;
using CymeVik.Core.ChangeTrackers;

namespace CymeVik.Data.Dao
{
    /// <summary>
    /// Holds no state of its own; every method builds a fresh SqlCommand, so calls share only the
    /// connection factory and the change tracker singleton.
    /// </summary>
    public static class CustomerDAO
    {
        #region Methods - Public - Delete

        /// <summary>
        /// The connection is opened before the try, so a failure to open propagates without
        /// reaching Close. Once it is open, the finally closes it whether the command succeeds or
        /// HandleSqlException throws.
        /// </summary>
        public static void DeleteCustomer(int customerId)
        {
            var command = SqlUtil.CreateSqlCommand("dbo.CustomerDelete");
            command.CommandTimeout = 900; // 15 minutes
            command.Parameters.Add(SqlUtil.CreateIntParam("CustomerId", customerId));

            var connection = SqlConnectionFactory.Instance.Connection;
            command.Connection = connection;
            connection.Open();

            try
            {
                command.ExecuteNonQuery();
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                // Only SqlExceptions are routed to SqlUtil.HandleSqlException; other exception
                // types pass through unchanged, and the finally block still closes the connection.
                SqlUtil.HandleSqlException(ex);
            }
            finally
            {
                connection.Close();
            }
        }

        #endregion

        #region Methods - Public - Select

        /// <summary>
        /// Legacy and current single reads differ in the procedure called and in whether the three
        /// count columns are read. Both return null when no row matches.
        /// </summary>
        public static Customer GetCustomerLegacy (int customerId)
        {
            return GetCustomerInternal(customerId, true);
        }

        public static Customer GetCustomer (int customerId)
        {
            return GetCustomerInternal(customerId, false);
        }

        /// <summary>
        /// Passing null rather than an empty list means no filter: GetCustomersInternal skips its
        /// empty-list shortcut and sends a null id table.
        /// </summary>
        public static IList<Customer> GetCustomers ()
        {
            return GetCustomersInternal(null, false);
        }

        /// <summary>
        /// An empty id list returns an empty list without touching the database.
        /// </summary>
        public static IList<Customer> GetCustomers(IList<int> customerIds)
        {
            return GetCustomersInternal(customerIds, false);
        }

        /// <summary>
        /// Returns the concrete List type, unlike the other list readers. The legacy procedure is
        /// called with no parameters, so it cannot be filtered.
        /// </summary>
        public static List<Customer> GetCustomersLegacy ()
        {
            return GetCustomersInternal(null, true);
        }

        /// <summary>
        /// Builds a CustomerValue from the first row of dbo.CustomerValueSelect, or returns null
        /// when the procedure returns no rows. Any further rows are ignored.
        /// </summary>
        public static CustomerValue GetCustomerValue(int customerId)
        {
            var command = SqlUtil.CreateSqlCommand("dbo.CustomerValueSelect");
            command.Parameters.Add(SqlUtil.CreateIntParam("CustomerId", customerId));

            var connection = SqlConnectionFactory.Instance.Connection;
            command.Connection = connection;
            connection.Open();

            try
            {
                using (var reader = command.ExecuteReader())
                {
                    if(reader.Read())
                    {
                        // The password policy columns come from the same row and are wrapped in a
                        // PasswordRules object passed to the CustomerValue constructor.
                        // ReadCustomerFromReader copies the same columns onto Customer properties
                        // directly instead.
                        var passwordRules = new PasswordRules()
                        {
                            DaysIsValid = SqlUtil.ReadIntValue(reader, "DaysPasswordValid"),
                            MinimumLength = SqlUtil.ReadIntValue(reader, "MinPasswordLength"),
                            NonRepeatCount = SqlUtil.ReadIntValue(reader, "PasswordNonRepeatCount"),
                            RequiresLowerCase = SqlUtil.ReadBit(reader, "PasswordRequiresLowerCase"),
                            RequiresUpperCase = SqlUtil.ReadBit(reader, "PasswordRequiresUpperCase"),
                            RequiresNumber = SqlUtil.ReadBit(reader, "PasswordRequiresNumber"),
                            RequiresSymbol = SqlUtil.ReadBit(reader, "PasswordRequiresSymbol"),
                        };

                        return new CustomerValue(passwordRules)
                        {
                            AbVersion = SqlUtil.ReadStringValue(reader, "AbVersion"),
                            AccountInactivityAllowedDays = SqlUtil.ReadNullableIntValue(reader, "AccountInactivityAllowedDays"),
                            CustomerId = SqlUtil.ReadIntValue(reader, "CustomerId"),
                            CustomerName = SqlUtil.ReadStringValue(reader, "CustomerName"),
                            Description = SqlUtil.ReadStringValue(reader, "Description"),
                            DefaultDateFormat = SqlUtil.ReadStringValue(reader, "DefaultDateFormat"),
                            IsActive = SqlUtil.ReadBit(reader, "IsActive"),
                            AllowDateFormatPreference = SqlUtil.ReadBit(reader, "AllowDateFormatPreference"),
                            HideInaccessibleUniversalVariables = SqlUtil.ReadBit(reader, "HideInaccessibleUniversalVariables"),
                            IsReferenceIdEditAllowed = SqlUtil.ReadBit(reader, "IsReferenceIdEditAllowed"),
                            LicenseKey = SqlUtil.ReadStringValue(reader, "LicenseKey"),
                            LicenseType = SqlUtil.ReadStringValue(reader, "LicenseType"),
                            MultiFactorAuthenticationExpirationDays = SqlUtil.ReadIntValue(reader, "MultiFactorAuthenticationExpirationDays"),
                            ReferenceIdGenerationRule = (ReferenceIdGenerationRule)SqlUtil.ReadIntValue(reader, "ReferenceIdGenerationRuleId"),
                            ReferenceIdTemplate = SqlUtil.ReadStringValue(reader, "ReferenceIdTemplate"),
                            SessionTimeoutMinutes = SqlUtil.ReadIntValue(reader, "SessionTimeoutMinutes"),
                            SubjectMultiFactorAuthenticationRequired = SqlUtil.ReadBit(reader, "SubjectMultiFactorAuthenticationRequired"),
                            TangoConfigurationId = SqlUtil.ReadIntValue(reader, "TangoConfigurationId"),
                            TemplatePrefixList = SqlUtil.ReadStringValue(reader, "TemplatePrefixList"),
                            UserMultiFactorAuthenticationRequired = SqlUtil.ReadBit(reader, "UserMultiFactorAuthenticationRequired"),
                        };
                    }

                    return null;
                }
            }
            finally
            {
                // The using block disposes the reader before this Close runs, including on the
                // early returns from inside it.
                connection.Close();
            }
        }

        /// <summary>
        /// Runs on whatever connection and transaction the caller's SqlContext supplies through
        /// InitializeCommand; this method neither opens nor closes anything. The unboxing cast
        /// requires the procedure to return an int in the first column of the first row; a null or
        /// DBNull result throws.
        /// </summary>
        internal static int GetNextSubjectSequence(SqlContext context, int customerId)
        {
            var command = SqlUtil.CreateSqlCommand("dbo.CustomerSubjectSequenceUpdateAndSelect");
            command.Parameters.Add(SqlUtil.CreateIntParam("CustomerId", customerId));
            context.InitializeCommand(command);

            return (int)command.ExecuteScalar();
        }

        /// <summary>
        /// Unlike the other readers, Open is inside the try, so Close also runs when opening fails.
        /// The cast expects a non-null datetime from the procedure.
        /// </summary>
        public static DateTime GetSubjectVariableChangeDate (int customerId)
        {
            var command = SqlUtil.CreateSqlCommand("dbo.CustomerSubjectAndProjectVariableChangeDateSelect");
            command.Parameters.Add(SqlUtil.CreateIntParam("CustomerId", customerId));

            var connection = SqlConnectionFactory.Instance.Connection;
            command.Connection = connection;

            try
            {
                connection.Open();

                return (DateTime)command.ExecuteScalar();
            }
            finally
            {
                connection.Close();
            }
        }

        /// <summary>
        /// The name is sent as a varchar of at most 80 characters. Only a scalar equal to 1 yields
        /// true; 0 or any other integer yields false, and a null result throws on the cast.
        /// </summary>
        public static bool IsCustomerNameUsed (string customerName)
        {
            var command = SqlUtil.CreateSqlCommand("dbo.CustomerIsNameUsedSelect");
            command.Parameters.Add(SqlUtil.CreateVarcharParam("CustomerName", 80, customerName));

            var connection = SqlConnectionFactory.Instance.Connection;
            command.Connection = connection;

            try
            {
                connection.Open();

                return (int)command.ExecuteScalar() == 1;
            }
            finally
            {
                connection.Close();
            }
        }

        #endregion
        
        #region Methods - Public - Update

        /// <summary>
        /// Stamps the customer's subject and project variable change date with the application
        /// server's local time from DateTime.Now. The command runs inside the caller's SqlContext.
        /// </summary>
        public static void UpdateChangeTrackerDate(SqlContext context, int customerId)
        {
            var command = SqlUtil.CreateSqlCommand("dbo.CustomerSubjectAndProjectVariableChangeDateUpdate");
            command.Parameters.Add(SqlUtil.CreateIntParam("CustomerId", customerId));
            command.Parameters.Add(SqlUtil.CreateDateTimeParam("ApplicationServerDateTime", DateTime.Now));
            context.InitializeCommand(command);

            try
            {
                command.ExecuteNonQuery();
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                SqlUtil.HandleSqlException(ex);
            }

            // The tracker entry for this customer is cleared only after the command has run. This
            // line is reached on success, and after a SqlException only if HandleSqlException
            // returns instead of throwing.
            SubjectAndProjectVariableChangeTracker.Instance.ClearValue(customerId);
        }

        #endregion

        #region Methods - Private

        /// <summary>
        /// isLegacy selects both the procedure and the set of columns read back, so the two must
        /// stay in step. Passing true to ReadCustomerFromReader for a dbo.CustomerSelect reader
        /// would ask for the three count columns.
        /// </summary>
        private static Customer GetCustomerInternal (int customerId, bool isLegacy)
        {
            var command = isLegacy ? SqlUtil.CreateSqlCommand("dbo.CustomerLegacySelect") : SqlUtil.CreateSqlCommand("dbo.CustomerSelect");
            command.Parameters.Add(SqlUtil.CreateIntParam("CustomerId", customerId));

            var connection = SqlConnectionFactory.Instance.Connection;
            command.Connection = connection;
            connection.Open();

            try
            {
                using (var reader = command.ExecuteReader())
                {
                    if (reader.Read())
                    {
                        return ReadCustomerFromReader(reader, isLegacy);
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
        /// customerIds has three cases. Null means all customers, an empty list returns at once,
        /// and a non-empty list is passed as the table-valued CustomerIdList parameter. The legacy
        /// branch adds no parameter, so it never filters.
        /// </summary>
        private static List<Customer> GetCustomersInternal(IList<int> customerIds, bool isLegacy)
        {
            if (customerIds != null && !customerIds.Any())
            {
                return new List<Customer>();
            }

            var customer = new List<Customer>();

            var command = isLegacy ? SqlUtil.CreateSqlCommand("dbo.CustomerLegacySelect") : SqlUtil.CreateSqlCommand("dbo.CustomerSelect");
            if (!isLegacy)
            {
                // When called from the parameterless GetCustomers, customerIds is null here and is
                // still passed to CreateDataTableParam.
                command.Parameters.Add(SqlUtil.CreateDataTableParam("CustomerIdList", customerIds));
            }

            var connection = SqlConnectionFactory.Instance.Connection;
            command.Connection = connection;
            connection.Open();

            try
            {
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // Each row becomes a new Customer in reader order. No deduplication is
                        // done, so repeated rows give repeated entries.
                        var i = ReadCustomerFromReader(reader, isLegacy);
                        customer.Add(i);
                    }

                    return customer;
                }
            }
            finally
            {
                connection.Close();
            }
        }

        /// <summary>
        /// Copies the reader's current row onto a new Customer without advancing the reader, so the
        /// caller must already have called Read and got true.
        /// </summary>
        private static Customer ReadCustomerFromReader(SqlDataReader reader, bool isLegacy)
        {
            var customer = new Customer();
            customer.CustomerId = SqlUtil.ReadIntValue(reader, "CustomerId");
            customer.AbVersion = SqlUtil.ReadStringValue(reader, "AbVersion");
            customer.AccountInactivityAllowedDays = SqlUtil.ReadNullableIntValue(reader, "AccountInactivityAllowedDays");
            customer.CustomerName = SqlUtil.ReadStringValue(reader, "CustomerName");
            customer.Description = SqlUtil.ReadStringValue(reader, "Description");
            customer.DefaultDateFormat = SqlUtil.ReadStringValue(reader, "DefaultDateFormat");
            customer.DaysPasswordIsValid = SqlUtil.ReadIntValue(reader, "DaysPasswordValid");
            customer.IsActive = SqlUtil.ReadBit(reader, "IsActive");
            customer.AllowDateFormatPreference = SqlUtil.ReadBit(reader, "AllowDateFormatPreference");
            customer.HideInaccessibleUniversalVariables = SqlUtil.ReadBit(reader, "HideInaccessibleUniversalVariables");
            customer.IsReferenceIdEditAllowed = SqlUtil.ReadBit(reader, "IsReferenceIdEditAllowed");
            customer.LicenseKey = SqlUtil.ReadStringValue(reader, "LicenseKey");
            customer.LicenseType = SqlUtil.ReadStringValue(reader, "LicenseType");
            customer.MinimumPasswordLength = SqlUtil.ReadIntValue(reader, "MinPasswordLength");
            // Only legacy result sets are read for the three count columns; in current reads these
            // properties keep their Customer defaults.
            if (isLegacy)
            {
                customer.NumberOfPrimaryUsers = SqlUtil.ReadIntValue(reader, "NumberOfPrimaryUsers");
                customer.NumberOfProjects = SqlUtil.ReadIntValue(reader, "NumberOfProjects");
                customer.NumberOfUsers = SqlUtil.ReadIntValue(reader, "NumberOfUsers");
            }
            customer.PasswordNonRepeatCount = SqlUtil.ReadIntValue(reader, "PasswordNonRepeatCount");
            customer.PasswordRequiresLowerCase = SqlUtil.ReadBit(reader, "PasswordRequiresLowerCase");
            customer.PasswordRequiresUpperCase = SqlUtil.ReadBit(reader, "PasswordRequiresUpperCase");
            customer.PasswordRequiresNumber = SqlUtil.ReadBit(reader, "PasswordRequiresNumber");
            customer.PasswordRequiresSymbol = SqlUtil.ReadBit(reader, "PasswordRequiresSymbol");
            // The enum cast accepts any integer stored in ReferenceIdGenerationRuleId, including
            // values that have no named member.
            customer.ReferenceIdGenerationRule = (ReferenceIdGenerationRule)SqlUtil.ReadIntValue(reader, "ReferenceIdGenerationRuleId");
            customer.ReferenceIdTemplate = SqlUtil.ReadStringValue(reader, "ReferenceIdTemplate");
            customer.SessionTimeoutMinutes = SqlUtil.ReadIntValue(reader, "SessionTimeoutMinutes");
            customer.MultiFactorAuthenticationExpirationDays = SqlUtil.ReadIntValue(reader, "MultiFactorAuthenticationExpirationDays");
            customer.SubjectMultiFactorAuthenticationRequired = SqlUtil.ReadBit(reader, "SubjectMultiFactorAuthenticationRequired");
            customer.UserMultiFactorAuthenticationRequired = SqlUtil.ReadBit(reader, "UserMultiFactorAuthenticationRequired");
            customer.TangoConfigurationId = SqlUtil.ReadIntValue(reader, "TangoConfigurationId");
            customer.TemplatePrefixList = SqlUtil.ReadStringValue(reader, "TemplatePrefixList");
            customer.ThemeCss = SqlUtil.ReadStringValue(reader, "ThemeCss");
            customer.LastUpdateDate = SqlUtil.ReadDateTimeValue(reader, "LastUpdateDate");

            return customer;
        }

        #endregion
    }
}
