/*
 * Wraps the static ProjectValueCache and CustomerCache. Callers can read customer and project
 * values one at a time or by a list of IDs, and can remove a single entry by its ID.
 */
using System.Collections.Generic;
using CymeVik.Business.Customers;
using CymeVik.Core.Caches;
using CymeVik.Core.Value;

namespace CymeVik.Business.Services.Impl
{
    public class CacheServices : ICacheServices
    {
        /// <summary>
        /// Clears only the given project's entry.
        /// </summary>
        public void ClearProjectValue(int projectId)
        {
            ProjectValueCache.ClearValue(projectId);
        }

        public void ClearCustomerValue(int customerId)
        {
            CustomerCache.ClearValue(customerId);
        }

        public CustomerValue GetCustomerValue(int customerId)
        {
            return CustomerCache.GetValue(customerId);
        }

        public IEnumerable<CustomerValue> GetCustomerValues(IEnumerable<int> customerIds)
        {
            return CustomerCache.GetValueList(customerIds);
        }

        public ProjectValue GetProjectValue(int projectId)
        {
            return ProjectValueCache.GetValue(projectId);
        }

        public IEnumerable<ProjectValue> GetProjectValues(IEnumerable<int> projectIds)
        {
            return ProjectValueCache.GetValueList(projectIds);
        }
    }
}
