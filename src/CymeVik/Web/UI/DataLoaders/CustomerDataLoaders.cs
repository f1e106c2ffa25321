/*
 * Exposes the data layer's customer lookups as static Function delegates, one taking an int and
 * returning a Customer, one returning a customer list.
 */
#region

using System.Collections.Generic;
using CymeVik.Business.Customers;
using CymeVik.Common.Core.FunctionInvoker;
using CymeVik.Data.Dao;

#endregion

namespace CymeVik.Web.UI.DataLoaders
{
    public static class CustomerDataLoaders
    {
        public static Function<int, Customer> Customer = CustomerDAO.GetCustomer;
        public static Function<List<Customer>> CustomerList = CustomerDAO.GetCustomersLegacy;
    }
}
