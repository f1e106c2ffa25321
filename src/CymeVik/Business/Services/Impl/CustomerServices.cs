/*
 * Handles customer reads and maintenance through two DAOs that share a class name, aliased as
 * CustomerDAO and CustomerDataDAO. Reads go straight to one DAO or the other. Update writes the
 * customer and, for a new one, grants the acting user a SystemSetup role, both inside one
 * SqlContext opened with true. For an existing customer it then clears that customer's cache
 * entry.
 */
using System.Collections.Generic;
using CymeVik.Business.Customers;
using CymeVik.Business.Data.Dao.Security;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Security;
using CymeVik.Core.Caches;
using CymeVik.Data.Core;
using CymeVik.Data.Dao;
using CustomerManager = CymeVik.Business.Customers.CustomerManager;
using CustomerDAO = CymeVik.Data.Dao.CustomerDAO;
using CustomerDataDAO = CymeVik.Business.Data.Dao.Customers.CustomerDAO;
using UserRoleDAO = CymeVik.Business.Data.Dao.Security.UserRoleDAO;

namespace CymeVik.Business.Services.Impl
{
    public class CustomerServices : ICustomerServices
    {
        public void Delete(int customerId)
        {
            CustomerManager.DeleteCustomer(customerId);
        }

        public Customer GetCustomer(int customerId)
        {
            return CustomerDAO.GetCustomer(customerId);
        }

        public IList<Customer> GetCustomers(IList<int> customerIds = null)
        {
            return CustomerDAO.GetCustomers(customerIds);
        }

        /// <summary>
        /// An overload that lists customers for a user and returns them as IEntity. The context is
        /// optional.
        /// </summary>
        public IList<IEntity> GetCustomers(int userId, SqlContext sqlContext = null)
        {
            return CustomerDataDAO.GetCustomers(userId, sqlContext);
        }

        public CustomerValue GetCustomerValue(int customerId)
        {
            return CustomerDAO.GetCustomerValue(customerId);
        }

        public bool HasAnonymousDataEntryProject(int customerId, SqlContext sqlContext)
        {
            return CustomerDataDAO.HasAnonymousDataEntryProject(customerId, sqlContext);
        }

        /// <summary>
        /// Takes a raw SqlConnection instead of a SqlContext and returns a list of integers from
        /// CustomerDataDAO.
        /// </summary>
        public IList<int> HasAbVersion(string abVersion, System.Data.SqlClient.SqlConnection connection)
        {
            return CustomerDataDAO.HasAbVersion(abVersion, connection);
        }

        public void Update(
            int updateUserId,
            Customer customer,
            bool addTemplateVariableGroups)
        {
            // This is evaluated before the write. The role assignment below reads
            // customer.CustomerId after the write, so for a new customer the write must leave its
            // persisted ID in that property.
            var isNew = !EntityIdManager.IsIdForPersistedEntity(customer.CustomerId);

            using (var sqlContext = new SqlContext(true))
            {
                try
                {
                    CustomerDataDAO.Update(updateUserId, customer, addTemplateVariableGroups, sqlContext);

                    if (isNew)
                    {
                        // Grants the creating user SystemSetup on the new customer, with the same
                        // user also recorded as the editor. It runs in the same context as the
                        // customer write.
                        UserRoleDAO.Add(
                            updateUserId,
                            updateUserId,
                            new []
                            {
                                new UserRoleAssignment(
                                    CymeVik.Common.Core.Enums.UserRole.SystemSetup,
                                    customer.CustomerId)
                            },
                            sqlContext);
                    }
                }
                catch (System.Exception exception)
                {
                    sqlContext.HandleException(exception);
                }
            }

            // Runs only for existing customers, and only after the context has been disposed.
            if (!isNew)
            {
                CustomerCache.ClearValue(customer.CustomerId);
            }
        }
    }
}
