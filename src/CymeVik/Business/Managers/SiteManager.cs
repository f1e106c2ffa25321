/*
 * Returns a project's site ids by passing the call to SiteDAO.GetSiteIds, with null as its second
 * argument.
 */
using System.Collections.Generic;
using CymeVik.Business.Data.Dao.Security;


namespace CymeVik.Business.Managers
{
    public static class SiteManager
    {
        public static IList<int> GetSiteIdsForProject(int projectId)
        {
            return SiteDAO.GetSiteIds(projectId, null);
        }
    }
}
