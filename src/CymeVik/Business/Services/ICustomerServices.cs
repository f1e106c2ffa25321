using System.Collections.Generic;
using System.Data.SqlClient;
using CymeVik.Business.Customers;
using CymeVik.Common.Core.Entities;
using CymeVik.Data.Core;

namespace CymeVik.Business.Services
{
    /// <summary>
    /// Customer maintenance, reading and access lookups.
    /// </summary>
    public interface ICustomerServices
    {
        /// <summary>
        /// Removing a customer may affect its projects; the effect is not shown here.
        /// </summary>
        void Delete(int customerId);

        Customer GetCustomer(int customerId);

        /// <summary>
        /// A null id list returns every customer.
        /// </summary>
        IList<Customer> GetCustomers(IList<int> customerIds = null);

        /// <summary>
        ///     Get a list of customers for for a user. This will return all customers if the user has a system level login or
        ///     customer level login for a specific customer. This will return a list of only the customers that user has project
        ///     level permission for.
        /// </summary>
        /// <param name="userId">Id of user.</param>
        ///
        /// <returns>List<![CDATA[<Customer']]>/></returns>
        IList<IEntity> GetCustomers(int userId, SqlContext sqlContext = null);

        /// <summary>
        /// The same value type that ICacheServices returns.
        /// </summary>
        CustomerValue GetCustomerValue(int customerId);

        /// <summary>
        /// Returns ids of the entries using the given AbVersion on the supplied open connection.
        /// </summary>
        IList<int> HasAbVersion(string abVersion, SqlConnection connection);

        /// <summary>
        /// Reports whether the customer has any project with anonymous data entry.
        /// </summary>
        bool HasAnonymousDataEntryProject(int customerId, SqlContext sqlContext = null);

        /// <summary>
        /// Updates customer.   The variable groups are persisted.
        /// </summary>
        /// <param name="updateUserId"></param>
        /// <param name="customer"></param>
        /// <param name="addTemplateVariableGroups">the customer editor passes in true so the
        /// project templates are added automatically; other code may pass false</param>
        void Update(int updateUserId, Customer customer, bool addTemplateVariableGroups);
    }
}
