/*
 * Declares reading and clearing cached customer and project values, one at a time by id or in
 * batches from a sequence of ids.
 */
using System.Collections.Generic;
using CymeVik.Business.Customers;
using CymeVik.Core.Value;

namespace CymeVik.Business.Services
{
    public interface ICacheServices
    {
        void ClearProjectValue(int projectId);

        void ClearCustomerValue(int customerId);

        CustomerValue GetCustomerValue(int customerId);

        IEnumerable<CustomerValue> GetCustomerValues(IEnumerable<int> customerIds);

        IEnumerable<ProjectValue> GetProjectValues(IEnumerable<int> projectIds);

        ProjectValue GetProjectValue(int projectId);
    }
}
