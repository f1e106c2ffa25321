/*
 * Looks up a portal by its code and returns its data-entry model. The model includes the creatable
 * non-fixed intervals and a session timeout in seconds, and optionally the cached project. An
 * unknown code throws ResourceNotFound before any other lookup.
 */
using System.Web.Http;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.Portals;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Errors;
using CymeVik.Web.Services.Controllers.PortalApi.Models;
using CymeVik.Web.Services.Core;

namespace CymeVik.Web.Services.Controllers.PortalApi
{
    [RouteBase("api")]
    public class ApiPortalsController : ApiController
    {
        [CymeVikAuthorize(AuthorizeThread = false, Secure = false, Validate = false)]
        [Route("portals/{code}")]
        public ApiLegacyPortalModel Get(string code, bool includeProject = false)
        {
            var portal = ServiceLocator<IPortalServices>.Instance.GetByCode(code);
            if (portal == null)
            {
                throw new WebApiException(ErrorDefinition.Legacy.ResourceNotFound.ToError());
            }
            var availableNewIntervalValues = ServiceLocator<ICustomPortalServices>.Instance.GetCreatableNonFixedIntervals(portal.ProjectId);
            var project = ServiceLocator<ICacheServices>.Instance.GetProjectValue(portal.ProjectId);
            // The customer's timeout in minutes is multiplied by 60. A missing customer or a null
            // timeout falls back to 30 minutes. For example, 20 minutes gives 1200 seconds, and
            // the fallback gives 1800.
            var timeoutSeconds = ((ServiceLocator<ICacheServices>.Instance.GetCustomerValue(project.CustomerId)?.SessionTimeoutMinutes) ?? 30) * 60;

            // includeProject chooses the model type that also carries the project. Both branches
            // are returned through the ApiLegacyPortalModel return type.
            if (includeProject)
            {
                return new ApiPortalWithProjectModel(portal, timeoutSeconds, availableNewIntervalValues, project);
            }
            return new ApiPortalDataEntryModel(portal, timeoutSeconds, availableNewIntervalValues);
        }

    }
}
