/*
 * Looks up the default portal of a project: returns null when the project has no default portal
 * id, otherwise loads that portal, passing false and the optional SQL context to Get.
 */
using Newtonsoft.Json.Linq;
using CymeVik.Business.Portals;
using CymeVik.Data.Core;

namespace CymeVik.Business.Services
{
    public static class PortalServicesExtensions
    {
        public static Portal GetDefaultPortal(this IPortalServices services, int projectId, SqlContext context = null)
        {
            var defaultId = services.GetDefaultPortalId(projectId, context);
            if (defaultId == null)
                return null;

            return services.Get(defaultId.Value, false, context);
        }
    }
}
