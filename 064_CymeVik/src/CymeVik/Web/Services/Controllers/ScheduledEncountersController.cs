/*
 * Lists and creates scheduled follow-up encounters for one subject. Get builds models from the
 * subject's encounter schedule, optionally narrowed to one interval or encounter. Callers holding
 * a portal user assignment in the project then see only the encounters they may view, create or
 * edit. Post creates an encounter for the given interval on behalf of the current user and returns
 * its id and last update date.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.Http;
using System.Web.Http.Description;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Web.Services.Controllers.Api.Models;
using CymeVik.Web.Services.Controllers.Stxapi.Models;
using CymeVik.Web.Services.Core;
using CymeVik.Web.Services.Models;
using CymeVik.Web.UI.Security;

namespace CymeVik.Web.Services.Controllers
{
    [MapAuthorizationParameter(EntityType.Subject, "id")]
    public class ScheduledEncountersController : ApiController
    {
        [CymeVikAuthorize(UserRole.PortalUser)]
        public IEnumerable<ApiScheduledEncounterModel> Get(int customerId, int projectId, int subjectId, int? intervalId = null, int? id = null)
        {
            var models = GetScheduledEncounterModels(customerId, projectId, subjectId, intervalId, id);
            // The narrowing applies only when the role assignment matches this customer and
            // project, and other callers get every model. The query stays lazy until the result is
            // enumerated.
            if (CymeVikPrincipal.Current.HasRoleAssignment(UserRole.PortalUser, customerId, projectId)) {
                models = models.Where(v => v.Viewable || v.Creatable || v.Editable);
            }
            return models;
        }

        [CymeVikAuthorize(UserRole.PortalUser)]
        public NewEntityModel Post(int customerId, int projectId, int subjectId, ScheduledEncounterModel model)
        {
            var encounter = ServiceLocator<IEncounterServices>.Instance.CreateEncounter(CymeVikPrincipal.Current.UserId, customerId, projectId, subjectId, model.IntervalId);

            return new NewEntityModel(encounter.EncounterId.Value, encounter.LastUpdateDate.Value);
        }

        /// <summary>
        /// The reports depend only on the encounter's project and interval, with true passed as the
        /// third argument, and not on the encounter itself.
        /// </summary>
        private static List<ApiReportModel> GetReports(IntervalEncounter encounter)
        {
            return ServiceLocator<IReportServices>.Instance.GetIntervalReports(encounter.ProjectId, encounter.IntervalId, true).Select(v => new ApiReportModel(v)).ToList();
        }

        private static IEnumerable<ApiScheduledEncounterModel> GetScheduledEncounterModels(int customerId, int projectId, int subjectId, int? intervalId = null, int? encounterId = null) 
        {
            var schedule = ServiceLocator<ICustomPortalServices>.Instance.GetEncounterSchedule(-1, projectId, subjectId);
            // Both filters are optional, and a null value matches everything, so intervalId 3 with
            // encounterId null keeps every interval-3 encounter. An encounter is also kept only
            // when its interval is fixed or it already has a date. GetReports runs once per kept
            // encounter as the sequence is enumerated.
            return schedule.IntervalEncounterCollection.FollowUpEncounters.Where(v => ((intervalId.HasValue == false || v.IntervalId == intervalId) && (encounterId.HasValue == false || v.EncounterId == encounterId)) &&    (v.IsIntervalFixed || v.EncounterDate.HasValue == true)).Select(v => new ApiScheduledEncounterModel(customerId, projectId, subjectId, v, GetReports(v)));
        }
    }
}
