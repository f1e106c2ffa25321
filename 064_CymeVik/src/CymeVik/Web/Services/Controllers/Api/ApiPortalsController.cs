/*
 * Looks up a portal by its code and returns it as a legacy portal model, together with the
 * project's creatable non-fixed intervals and the database timeout setting, adding the project
 * value when the caller asks for it.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Web.Http;
using CymeVik.Business.Config;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.Portals;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Http;
using CymeVik.Core.Value;
using CymeVik.Web.Services.Controllers.Api.Models;
using CymeVik.Web.Services.Core;


namespace CymeVik.Web.Services.Controllers.Api
{
    [RouteBase("api")]
    public class ApiPortalsController : ApiController
    {
        [CymeVikAuthorize(secure: false)]
        [Route("portals/{code}")]
        public ApiLegacyPortalModel Get(string code, bool includeProject = false) {
            Portal portal = ServiceLocator<IPortalServices>.Instance.GetByCode(code);
            // An unknown code ends the request with the legacy resource-not-found error instead of
            // returning a null body.
            if (portal == null) { throw new WebApiException(ErrorDefinition.Legacy.ResourceNotFound.ToError()); }
            List<IInterval> intervals = ServiceLocator<ICustomPortalServices>.Instance.GetCreatableNonFixedIntervals(portal.ProjectId);

            // The intervals are fetched before this branch, so both model shapes carry the same
            // list and only the project value is extra.
            if (includeProject) {
                ProjectValue project = ServiceLocator<ICacheServices>.Instance.GetProjectValue(portal.ProjectId);
                return new ApiPortalWithProjectModel(portal, ApplicationContext.CymeVikDbSettings.TimeoutSeconds, intervals, project);
            }
            return new ApiPortalDataEntryModel(portal, ApplicationContext.CymeVikDbSettings.TimeoutSeconds, intervals);
        }
    }
}
