using System.Collections.Generic;
using CymeVik.Business.Customers;
using CymeVik.Common.Core.FunctionInvoker;
using CymeVik.Data.Xsd;

namespace CymeVik.Web.UI.DataLoaders
{
    /// <summary>
    /// All customer loaders for the presentation layer.
    /// </summary>
    public static class CustomerDataLoaders
    {
        #region CustomerList
        /// <summary>
        /// The customer list function.
        /// </summary>
        public static Function<List<CustomerValue>> CustomerList = new Function<List<CustomerValue>>(CustomerManager.GetCustomers);
        #endregion

        #region Customer
        /// <summary>
        /// The customer function.
        /// </summary>
        public static Function<int, CustomerValue> Customer = new Function<int, CustomerValue>(CustomerManager.GetCustomer);
        #endregion
    }
}
