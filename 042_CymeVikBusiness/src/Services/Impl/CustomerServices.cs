/*
 * Implements ICustomerServices by delegating to the data layer: writes go through CustomerManager
 * and reads come from CustomerDAO.
 */
using System.Collections.Generic;
using CymeVik.Business.Customers;
using CymeVik.Business.Services;
using CymeVik.Data.Dao;

namespace CymeVik.Business.Services.Impl {
	public class CustomerServices : ICustomerServices {

		public void Add(Customer customer) {
			// Add uses the same CustomerManager.UpdateCustomer call as Update, so any difference
			// between a new and an existing customer is decided inside that method.
			CustomerManager.UpdateCustomer(customer);
		}

		public void Delete(int customerId) {
			CustomerManager.DeleteCustomer(customerId);
		}

		public List<Customer> GetCustomers() {
			return CustomerDAO.GetCustomers();
		}

		public void Update(Customer customer) {
			CustomerManager.UpdateCustomer(customer);
		}
	}
}
