/*
 * Picks the portal for a site: the one whose SiteId matches, otherwise the one flagged IsDefault,
 * otherwise null; a null or empty list gives null. SingleOrDefault throws if more than one portal
 * matches either test.
 */
using System.Collections.Generic;
using System.Linq;

namespace CymeVik.Business.Portals
{
    public static class PortalUtils
    {
        public static Portal GetForSiteOrDefault(List<Portal> projectPortals, int siteId)
        {
            if (projectPortals == null || projectPortals.Count == 0)
            {
                return null;
            }

            var portal = projectPortals.SingleOrDefault(p => p.SiteId == siteId);
            if (portal == null)
            {
                portal = projectPortals.SingleOrDefault(p => p.IsDefault);
            }

            return portal;
        }
    }
}
