/*
 * Contract returning cached customer and project values by id, with a bulk lookup for several
 * project ids.
 */
using System.Collections.Generic;
using CymeVik.Business.Customers;
using CymeVik.Core.Value;

namespace CymeVik.Business.Services
{
    public interface ICacheServices
    {
       CustomerValue GetCustomerValue(int customerId);
       IEnumerable<ProjectValue> GetProjectValues(IEnumerable<int> projectIds);
       ProjectValue GetProjectValue(int projectId);
    }
}
