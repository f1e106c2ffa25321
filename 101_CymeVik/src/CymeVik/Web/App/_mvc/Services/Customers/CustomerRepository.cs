/*
 * Database-backed ICustomerRepository that forwards each call to static CustomerManager and
 * CustomerDAO methods and keeps no state of its own.
 */
#region Imports

using System.Collections.Generic;

using CymeVik.Business.Customers;
using CymeVik.Data.Dao;

#endregion

namespace CymeVik.Web.App._mvc.Services.Customers
{
    public class CustomerRepository : ICustomerRepository
    {
        #region Methods (4) 

        // Public Methods (4) 

        public void Add(Customer customer)
        {
            // Adding goes through UpdateCustomer, the same call Update makes, so both share one
            // save path.
            CustomerManager.UpdateCustomer(customer);
        }

        public void Delete(int customerId)
        {
            CustomerManager.DeleteCustomer(customerId);
        }

        public List<Customer> GetCustomers()
        {
            return CustomerDAO.GetCustomers();
        }

        public void Update(Customer customer)
        {
            CustomerManager.UpdateCustomer(customer);
        }

        #endregion Methods 
    }
}
