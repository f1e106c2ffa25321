/*
 * Keeps customers in a private list per instance and can stand in for the database-backed
 * repository; nothing outlives the instance.
 */
#region Imports

using System.Collections.Generic;

using CymeVik.Business.Customers;

#endregion

namespace CymeVik.Web.App._mvc.Services.Customers
{
    public class CustomerRepositoryInMemory : ICustomerRepository
    {
        #region Fields (1) 

        private List<Customer> _customers = new List<Customer>();

        #endregion Fields 

        #region Methods (4) 

        // Public Methods (4) 

        public void Add(Customer customer)
        {
            _customers.Add(customer);
        }

        public void Delete(int customerId)
        {
            // Removes every customer with the id, duplicates included; an unknown id leaves the
            // list unchanged.
            _customers.RemoveAll(c => c.CustomerId == customerId);
        }

        public List<Customer> GetCustomers()
        {
            // Returns the backing list itself, so changes a caller makes to it alter the
            // repository's contents.
            return _customers;
        }

        public void Update(Customer customer)
        {
        }

        #endregion Methods 
    }
}
