/*
 * Stores customers in a list owned by each instance, with no persistence: Add appends, Delete
 * removes by id and GetCustomers returns the stored list.
 */
using System.Collections.Generic;
using CymeVik.Business.Customers;

namespace CymeVik.Business.Services.Customers {
	public class CustomerServicesInMemory : ICustomerServices {

		private List<Customer> _customers = new List<Customer>();

		public void Add(Customer customer) {
			// No duplicate check is made, so adding the same customer twice stores it twice.
			_customers.Add(customer);
		}

		public void Delete(int customerId) {
			// Removes every entry with this id; an id that is not present changes nothing.
			_customers.RemoveAll(c => c.CustomerId == customerId);
		}

		public List<Customer> GetCustomers() {
			// Hands back the live list itself, so changes a caller makes to it alter the stored
			// customers.
			return _customers;
		}

		public void Update(Customer customer) {
			
		}
	}
}
