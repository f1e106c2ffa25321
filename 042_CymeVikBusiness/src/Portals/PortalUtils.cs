using System.Collections.Generic;
using System.Linq;

namespace CymeVik.Business.Portals
{
    /// <summary>
    /// Picks which portal serves a participant's site, falling back to the project's default
    /// portal.
    /// </summary>
    public static class PortalUtils
    {
        /// <summary>
        /// Gets the project portal whose site id matches the given site id.
        /// If none match the site id, the portal that is flagged default is returned.
        /// </summary>
        /// <param name="projectPortals"></param>
        /// <param name="siteId"></param>
        /// <returns></returns>
        public static Portal GetForSiteOrDefault(List<Portal> projectPortals, int siteId)
        {
            // A null or empty list gives null without querying.
            if (projectPortals == null || projectPortals.Count == 0) return null;

            // SingleOrDefault throws if two portals share the site id, or if two are flagged
            // default below.
            var portal = projectPortals.SingleOrDefault(p => p.SiteId == siteId);
            if (portal == null)
            {
                portal = projectPortals.SingleOrDefault(p => p.IsDefault);
            }

            // Null when no portal matches the site and none is default.
            return portal;
        }
    }
}
