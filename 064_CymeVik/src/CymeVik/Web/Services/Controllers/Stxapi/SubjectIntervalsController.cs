/*
 * Lists a subject's intervals, one model per interval id, each carrying the collection's
 * enrollment status. The data comes from the limited interval-encounter collection, asked for only
 * encounters that have variable groups.
 */
using MoreLinq;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.Services.Core;
using CymeVik.Web.Services.Models;
using System.Collections.Generic;
using System.Linq;
using System.Web.Http;

namespace CymeVik.Web.Services.Controllers.Stxapi
{
    public class SubjectIntervalsController : ApiController
    {
        [CymeVikAuthorize(
            UserPermission.ArtifactNavigation,
            UserPermission.SubjectNavigation,
            UserPermission.SubjectNavigationRead,
            UserPermission.EncountersPending,
            UserPermission.ArtifactNavigation)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/subjects/{subjectId:int}/intervals")]
        public IEnumerable<SubjectIntervalModel> GetList(int customerId, int projectId, int subjectId)
        {
            var collection = ServiceLocator<IEncounterServices>.Instance.GetIntervalEncounterCollectionLimited(
                customerId, projectId, subjectId, hasEncountersWithVariableGroups: true);
            // DistinctBy from MoreLinq keeps the first entry for each interval id. For example,
            // entries for intervals 3, 3 and 5 yield two models: the first 3 and then 5.
            return collection.IntervalEncounterList
                .DistinctBy(e => e.IntervalId)
                .Select(e => new SubjectIntervalModel(collection.EnrollmentStatus, e));
        }
    }
}
