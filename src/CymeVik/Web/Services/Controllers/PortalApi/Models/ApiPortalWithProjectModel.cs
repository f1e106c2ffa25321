/*
 * Adds the portal's project to the data entry model. The base constructor runs first, so the
 * interval mapping and enrollment lookup happen before the project is wrapped.
 */
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.Portals;
using CymeVik.Core.Value;
using CymeVik.Web.Services.Models;
using System.Collections.Generic;

namespace CymeVik.Web.Services.Controllers.PortalApi.Models
{
    public class ApiPortalWithProjectModel : ApiPortalDataEntryModel
    {
        public ApiProjectModel Project { get; set; }

        public ApiPortalWithProjectModel(Portal portal, int sessionTimeoutSeconds, IList<IInterval> creatableNonFixed, ProjectValue project) : base(portal, sessionTimeoutSeconds, creatableNonFixed) {
            this.Project = new ApiProjectModel(project);
        }
    }
}
