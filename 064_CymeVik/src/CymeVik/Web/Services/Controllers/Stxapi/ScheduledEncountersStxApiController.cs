/*
 * Returns the scheduled encounters of one subject to data entry, review and administration roles.
 * The subject's interval encounter collection is fetched once for the customer, project and
 * subject. Each entry of its IntervalEncounterList then becomes a ScheduledEncounterModel built
 * from both the entry and the whole collection.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.Http;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.Services.Controllers.Stxapi.Models;
using CymeVik.Web.Services.Core;

namespace CymeVik.Web.Services.Controllers.Stxapi {
    public class ScheduledEncountersStxApiController : ApiController 
    {
        [CymeVikAuthorize(UserRole.IsolatedDataEntry,
                            UserRole.ProjectAdministrator,
                            UserRole.DataSetAccessAdministrator,
                            UserRole.CentralDataEntry,
                            UserRole.DataRecordReview)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/subjects/{subjectId:int}/encounters/scheduled")]
        public IEnumerable<ScheduledEncounterModel> GetScheduledEncounters(int customerId, int projectId, int subjectId) {
            var intervalEncounterCollection = ServiceLocator<IEncounterServices>.Instance.GetIntervalEncounterCollection(customerId, projectId, subjectId);
            
            // The projection is lazy, so the models are built only when the result is enumerated.
            var models = intervalEncounterCollection.IntervalEncounterList.Select(e => new ScheduledEncounterModel(intervalEncounterCollection, e));
            
            return models;
        }
    }
}
