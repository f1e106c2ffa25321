/*
 * Declares customer operations: add, delete by id, list all, and update.
 */
using System.Collections.Generic;
using CymeVik.Business.Customers;

namespace CymeVik.Business.Services {
	public interface ICustomerServices {
		void Add(Customer customer);
		void Delete(int customerId);
		List<Customer> GetCustomers();
		void Update(Customer customer);
	}
}
