/*
 * Lists a subject's scheduled follow-up encounters, optionally narrowed by interval and encounter,
 * and creates new encounters for an interval. Each encounter that is kept becomes a model carrying
 * its interval's reports. Callers with a Subject assignment on the project see only encounters
 * they can view, create or edit. The results are lazy LINQ queries, so the service calls run when
 * the response is enumerated.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.Http;
using CymeVik.Business.Config;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.Portals;
using CymeVik.Business.Reports;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Web.Services.Controllers.Api.Models;
using CymeVik.Web.Services.Core;
using CymeVik.Web.UI.Security;

namespace CymeVik.Web.Services.Controllers.Api
{
    [RouteBase("api")]
    [MapAuthorizationParameter(EntityType.SUBJECT, "id")]
    public class ApiScheduledEncountersController : ApiController
    {
        [CymeVikAuthorize(UserRole.Subject)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/subjects/{subjectId:int}/scheduledencounters")]
        [Route("customers/{customerId:int}/projects/{projectId:int}/subjects/{subjectId:int}/intervals/scheduledencounters")]
        [Route("customers/{customerId:int}/projects/{projectId:int}/subjects/{subjectId:int}/intervals/{intervalId:int?}/scheduledencounters/{encounterId:int?}")]
        public IEnumerable<ApiScheduledEncounterModel> Get(int customerId, int projectId, int subjectId,
            int? intervalId = null, int? encounterId = null)
        {
            IEnumerable<ApiScheduledEncounterModel> encounterModels = GetScheduledEncounterModels(customerId, projectId, subjectId, intervalId, encounterId);
            // The check uses the role assignment for this customer and project rather than the
            // bare role, so a caller without that assignment gets the unfiltered list.
            if (CymeVikPrincipal.Current.HasRoleAssignment(UserRole.Subject, customerId, projectId)) {
                encounterModels = encounterModels.Where(v => v.Viewable || v.Creatable || v.Editable);
            }
            return encounterModels;
        }

        [CymeVikAuthorize(UserRole.Subject)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/subjects/{subjectId:int}/scheduledencounters")]
        [Route("customers/{customerId:int}/projects/{projectId:int}/subjects/{subjectId:int}/intervals/{intervalId:int}/scheduledencounters")]
        public ApiNewEntityModel Post(int customerId, int projectId, int subjectId, ApiScheduledEncounterModel model) {
            // The encounter is created for the current user against the interval named in the
            // posted model. The returned id and update date are read through Value, which throws
            // if either is null.
            Encounter encounter = ServiceLocator<IEncounterServices>.Instance.CreateEncounter(
                CymeVikPrincipal.Current.UserId, customerId, projectId, subjectId, model.IntervalId);
            return new ApiNewEntityModel(encounter.EncounterId.Value, encounter.LastUpdateDate.Value);
        }

        /// <summary>
        /// Reports are fetched once per encounter, so listing N encounters makes N report service
        /// calls.
        /// </summary>
        private static List<ApiReportModel> GetReports(IntervalEncounter encounter) {
            return ServiceLocator<IReportServices>.Instance.GetIntervalReports(encounter.ProjectId, encounter.IntervalId, true).
                Select(v => new ApiReportModel(v)).ToList();
        }

        private static IEnumerable<ApiScheduledEncounterModel> GetScheduledEncounterModels(int customerId, int projectId, int subjectId, int? intervalId = null,
            int? encounterId = null) {
            EncounterSchedule schedule = ServiceLocator<ICustomPortalServices>.Instance.GetEncounterSchedule(-1,
                projectId, subjectId);
            // An encounter is kept when it matches the optional interval and encounter filters,
            // where null matches any, and either its interval is fixed or it already has a date.
            return schedule.IntervalEncounterCollection.FollowUpEncounters.Where(
                v => (intervalId == null || v.IntervalId == intervalId) && (encounterId == null || v.EncounterId == encounterId) &&
                     (v.IsIntervalFixed || v.EncounterDate != null)
            ).Select(v => new ApiScheduledEncounterModel(customerId, projectId, subjectId, v, GetReports(v)));
        }
    }
}
