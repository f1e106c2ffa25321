/*
 * Looks up a project's default portal in two steps: it reads the default portal id, then loads
 * that portal, passing the same optional database context to both calls.
 */
namespace CymeVik.Business.Services
{
    using CymeVik.Business.Portals;
    using CymeVik.Data.Core;

    /// <summary>
    /// Portal Service extensions.
    /// </summary>
    public static class PortalServicesExtensions
    {
        public static Portal GetDefaultPortal(this IPortalServices services, int projectId, SqlContext context = null)
        {
            // Get the Default Portal ID
            var defaultPortalId = services.GetDefaultPortalId(projectId: projectId, context: context);
            // A project without a default portal id yields null rather than an exception.
            if (defaultPortalId.HasValue == false)
            {
                return null;
            }

            // Return the Portal
            return services.Get(portalId: defaultPortalId.Value, portalContext: false, context: context);
        }
    }
}
