/*
 * Customer operations that callers resolve through the repository factory, implemented against the
 * database by CustomerRepository and in memory by CustomerRepositoryInMemory.
 */
#region Imports

using System.Collections.Generic;

using CymeVik.Business.Customers;

#endregion

namespace CymeVik.Web.App._mvc.Services.Customers
{
    public interface ICustomerRepository
    {
        #region Methods (4) 

        // Public Methods (4) 

        void Add(Customer customer);

        void Delete(int customerId);

        List<Customer> GetCustomers();

        void Update(Customer customer);

        #endregion Methods 
    }
}
