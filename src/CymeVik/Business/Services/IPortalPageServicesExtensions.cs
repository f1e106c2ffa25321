/*
 * Resolves the page path used when a portal session times out, falling back to the portal's login
 * page path when the session-timeout path is null or empty.
 */
using CymeVik.Business.Portals;

namespace CymeVik.Business.Services
{
    public static class IPortalPageServicesExtensions
    {
        public static string GetSessionTimeoutPath(this IPortalPageServices services, int portalId)
        {
            string result = services.GetPath(portalId, PortalPageType.SessionTimeout);
            if (string.IsNullOrEmpty(result))
                result = services.GetPath(portalId, PortalPageType.Login);
            return result;
        }
    }
}
