/*
 * Serves customer and project values for ICacheServices by handing each lookup to the static
 * CustomerCache or ProjectValueCache.
 */
using CymeVik.Business.Customers;
using CymeVik.Business.Portals;
using CymeVik.Business.Security;
using CymeVik.Core.Caches;
using CymeVik.Core.Value;
using System.Collections.Generic;

namespace CymeVik.Business.Services.Impl
{
    public class CacheServices : ICacheServices
    {
        public CustomerValue GetCustomerValue( int customerId )
        {
            return CustomerCache.GetValue( customerId );
        }

        public ProjectValue GetProjectValue( int projectId )
        {
            return ProjectValueCache.GetValue( projectId );
        }

        /// <summary>
        /// Passes the whole id sequence to ProjectValueCache in one call instead of looking up each
        /// id separately.
        /// </summary>
        public IEnumerable<ProjectValue> GetProjectValues( IEnumerable<int> projecdIds )
        {
            return ProjectValueCache.GetValueList( projecdIds );
        }
    }
}
