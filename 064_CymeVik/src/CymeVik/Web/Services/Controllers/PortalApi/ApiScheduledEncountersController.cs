/*
 * Lists a subject's scheduled follow-up encounters and creates new encounters. Get builds models
 * lazily from the subject's encounter schedule. It drops informational intervals and can narrow
 * the list by interval id and encounter id. Each model carries the reports for its interval. When
 * the caller holds ViewSubjectData at project level, the list is further limited to encounters
 * flagged viewable, creatable or editable. Post creates an encounter as the current user for the
 * interval in the request body and returns the new id with its last update date. The class maps
 * the route's "id" value to a subject entity for authorization.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.Http;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.Services.Controllers.PortalApi.Models;
using CymeVik.Web.Services.Core;
using CymeVik.Web.UI.Security;

namespace CymeVik.Web.Services.Controllers.PortalApi
{
    [RouteBase("api")]
    [MapAuthorizationParameter(EntityType.Subject, "id")]
    public class ApiScheduledEncountersController : ApiController
    {
        [CymeVikAuthorize(UserPermission.ViewSubjectData)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/subjects/{subjectId:int}/scheduledencounters")]
        [Route("customers/{customerId:int}/projects/{projectId:int}/subjects/{subjectId:int}/intervals/scheduledencounters")]
        [Route("customers/{customerId:int}/projects/{projectId:int}/subjects/{subjectId:int}/intervals/{intervalId:int?}/scheduledencounters/{encounterId:int?}")]
        public IEnumerable<ApiScheduledEncounterModel> Get(int customerId, int projectId, int subjectId, int? intervalId = null, int? encounterId = null)
        {
            // The sequence is lazy: the schedule lookup and the per-encounter report queries run
            // only when the result is enumerated, after the filter below has been attached.
            var encounters = GetScheduledEncounterModels(customerId, projectId, subjectId, intervalId, encounterId);
            if (CymeVikPrincipal.Current.SecurityContext.HasPermissions(customerId, projectId, null,
                UserPermission.ViewSubjectData))
            {
                // This filter is attached only when the customer and project permission check
                // succeeds. Otherwise every non-informational encounter that matches the route is
                // returned.
                encounters = encounters.Where(v => v.Viewable || v.Creatable || v.Editable);
            }
            return encounters;
        }
        
        [CymeVikAuthorize(UserPermission.ViewSubjectData)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/subjects/{subjectId:int}/scheduledencounters")]
        [Route("customers/{customerId:int}/projects/{projectId:int}/subjects/{subjectId:int}/intervals/{intervalId:int}/scheduledencounters")]
        public ApiNewEntityModel Post(int customerId, int projectId, int subjectId, ApiScheduledEncounterModel model)
        {
            // The interval comes from model.IntervalId in the request body. The encounter is
            // created on behalf of the current principal's user id.
            var encounter = ServiceLocator<IEncounterServices>.Instance.CreateEncounter(CymeVikPrincipal.Current.UserId, customerId, projectId, 
                                                                                subjectId, model.IntervalId);

            // Both values are read with .Value, so an encounter returned with an unset EncounterId
            // or LastUpdateDate throws InvalidOperationException here.
            return new ApiNewEntityModel(encounter.EncounterId.Value, encounter.LastUpdateDate.Value);
        }

        private static List<ApiReportModel> GetReports(IntervalEncounter encounter)
        {
            // This runs once for every encounter that survives the filter, so a schedule with N
            // matching encounters costs N report-service calls during enumeration.
            return ServiceLocator<IReportServices>.Instance.GetIntervalReports(encounter.ProjectId, encounter.IntervalId, true)
                .Select(v => new ApiReportModel(v)).ToList();
        }
        
        private static IEnumerable<ApiScheduledEncounterModel> GetScheduledEncounterModels(int customerId, int projectId, int subjectId, int? intervalId = null, int? encounterId = null)
        {
            // For example, intervalId 5 with a null encounterId keeps only the non-informational
            // follow-up encounters in interval 5. With both ids null, every non-informational
            // follow-up encounter is kept.
            return ServiceLocator<ICustomPortalServices>.Instance.GetEncounterSchedule(projectId, subjectId).IntervalEncounterCollection.FollowUpEncounters
                                                            .Where(v => v.IntervalType != IntervalType.Informational &&
                                                                        (!intervalId.HasValue || v.IntervalId == intervalId.Value) &&
                                                                        (!encounterId.HasValue || v.EncounterId == encounterId.Value))
                                                            .Select(v => new ApiScheduledEncounterModel(customerId, projectId, subjectId, v, GetReports(v)));
        }


    }
}
