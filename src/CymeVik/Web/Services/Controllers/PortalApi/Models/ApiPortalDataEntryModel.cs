/*
 * Extends the legacy portal model with what a data entry client uses: the creatable non-fixed
 * intervals, the anonymous enrollment interval and the session timeout. When the portal allows
 * anonymous entry, construction calls the interval services, so building the model reaches the
 * service layer.
 */
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.Portals;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Web.Services.Models;
using System.Collections.Generic;
using System.Linq;

namespace CymeVik.Web.Services.Controllers.PortalApi.Models
{
    public class ApiPortalDataEntryModel : ApiLegacyPortalModel
    {

        public IList<IntervalModel> CreatableNonFixedIntervals { get; set; }

        /// <summary>
        /// Null unless the portal allows anonymous data entry.
        /// </summary>
        public int? EnrollmentIntervalId { get; set; }

        public int SessionTimeoutSeconds { get; set; }
        public ApiPortalDataEntryModel(Portal portal, int sessionTimeoutSeconds, IList<IInterval> creatableNonFixed) : base(portal)
        {
            // Converted into a list right away, so later changes to the source list do not show in
            // the model.
            this.CreatableNonFixedIntervals = creatableNonFixed.Select(v => new IntervalModel(v)).ToList();

            if (portal.AllowAnonymousDataEntry)
            {
                this.EnrollmentIntervalId = ServiceLocator<IIntervalServices>.Instance.GetAnonymousDataEntryIntervalId(portal.ProjectId);
            }

            this.SessionTimeoutSeconds = sessionTimeoutSeconds;
        }
    }
}
