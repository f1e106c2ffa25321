/*
 * Builds data-entry portal descriptions in two layers. ApiPortalDataEntryModel extends the legacy
 * portal model with the creatable non-fixed intervals, the session timeout and, for
 * anonymous-entry portals, an enrollment interval id. ApiPortalWithProjectModel also nests a short
 * project summary.
 */
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.Portals;
using CymeVik.Core.Value;
using CymeVik.Web.Services.Models;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;

namespace CymeVik.Web.Services.Controllers.Api.Models
{
	public class ApiPortalDataEntryModel : ApiLegacyPortalModel
	{
		public IList<IntervalModel> CreatableNonFixedIntervals { get; set; }

		public int? EnrollmentIntervalId { get; set; }

		public int SessionTimeoutSeconds { get; set; }

		public ApiPortalDataEntryModel(Portal portal, int sessionTimeoutSeconds, List<IInterval> creatableNonFixed)
			: base(portal)
		{
			// creatableNonFixed must not be null, and each interval is wrapped in an IntervalModel
			// in its original order.
			this.CreatableNonFixedIntervals = creatableNonFixed.Select(v => new IntervalModel(v)).ToList();

			// EnrollmentIntervalId stays null unless the portal allows anonymous data entry; only
			// then is the interval service queried.
			if (portal.AllowAnonymousDataEntry)
			{
				this.EnrollmentIntervalId = ServiceLocator<IIntervalServices>.Instance.GetAnonymousDataEntryIntervalId(portal.ProjectId);
			}

			this.SessionTimeoutSeconds = sessionTimeoutSeconds;
		}
	}

	public class ApiPortalWithProjectModel : ApiPortalDataEntryModel
	{
		public ApiProjectModel Project { get; set; }

		public ApiPortalWithProjectModel(Portal portal, int sessionTimeoutSeconds, List<IInterval> creatableNonFixed, ProjectValue project)
			: base(portal, sessionTimeoutSeconds, creatableNonFixed)
		{
			this.Project = new ApiProjectModel(project);
		}
	}
}
