/*
 * Provides an extension on the portal page services that picks the page path to use when a portal
 * session times out.
 */
namespace CymeVik.Business.Services
{
    using CymeVik.Business.Portals;
    using CymeVik.Common.Core.Entities;
    using CymeVik.Common.Core.Exceptions;
    using CymeVik.Data.Core;

    /// <summary>
    /// Portal Page Service extensions
    /// </summary>
    public static class IPortalPageServicesExtensions
    {
        public static string GetSessionTimeoutPath(this IPortalPageServices services, int portalId)
        {
            var path = services.GetPath(portalId, PortalPageType.SessionTimeout);
            // A null or empty path means no session-timeout page is set, so the login page path is
            // used instead.
            if (string.IsNullOrEmpty(path))
            {
                path = services.GetPath(portalId, PortalPageType.Login);
            }

            return path;
        }

    }
}
