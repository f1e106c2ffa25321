/*
 * Static facade that sends customer lookups, listing, name-use checks and change-date queries
 * straight to CustomerDAO. Deletion is the only method that does more: it also calls
 * CustomerCache.ClearValue after the DAO delete.
 */
using System;
using System.Collections.Generic;
using CymeVik.Core.Caches;
using CymeVik.Data.Dao;

namespace CymeVik.Business.Customers
{
	public static class CustomerManager
	{
		public static void DeleteCustomer(int customerId)
		{
			// The cache call runs only if this DAO delete returns without throwing, so a failed
			// delete leaves the cache untouched.
			CustomerDAO.DeleteCustomer(customerId);
			CustomerCache.ClearValue(customerId);
		}

        public static Customer GetCustomer(int customerId)
        {
            return CustomerDAO.GetCustomerLegacy(customerId);
        }

        public static IList<Customer> GetCustomers()
        {
            return CustomerDAO.GetCustomersLegacy();
        }

		public static bool IsCustomerNameUsed(string customerName)
		{
			return CustomerDAO.IsCustomerNameUsed(customerName);
		}

		public static DateTime GetSubjectVariableChangeDate(int customerId)
		{
			return CustomerDAO.GetSubjectVariableChangeDate(customerId);
		}
	}
}
