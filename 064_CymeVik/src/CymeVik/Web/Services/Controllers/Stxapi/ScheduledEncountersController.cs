/*
 * Web API endpoints that return scheduled-encounter data for one subject: a single encounter
 * within an interval, or the full list. Both endpoints load the subject's interval-encounter
 * collection from IEncounterServices. They tell the service whether the caller is a subject-portal
 * user, meaning their security context carries a subject id. For portal callers they keep only
 * entries that have variable groups and at least one subject view, create or edit right. Each
 * entry that remains is wrapped, together with the collection's enrollment status, in a
 * ScheduledEncounterModel.
 */
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Data.Core;
using CymeVik.Web.Services.Controllers.Stxapi.Models;
using CymeVik.Web.Services.Core;
using CymeVik.Web.UI.Security;
using System.Collections.Generic;
using System.Linq;
using System.Web.Http;

namespace CymeVik.Web.Services.Controllers.Stxapi
{
    public class ScheduledEncountersController : ApiController
    {
        /// <summary>
        /// Returns one encounter of the given interval, or null when nothing matches; encounterId
        /// is required only when the interval is scheduled and its first entry has an encounter.
        /// </summary>
        [CymeVikAuthorize(UserPermission.ArtifactNavigation, UserPermission.Encounters,
            UserPermission.SubjectNavigation, UserPermission.SubjectNavigationRead,
            UserPermission.EncountersPending, UserPermission.EncountersSource)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/subjects/{subjectId:int}/encounters/{intervalId:int}/scheduled")]
        [Route("customers/{customerId:int}/projects/{projectId:int}/subjects/{subjectId:int}/encounters/{intervalId:int}/{encounterId:int}/scheduled")]
        public ScheduledEncounterModel Get(
            int customerId, int projectId, int subjectId, int intervalId, int? encounterId = null)
        {
            // The same flag goes to the service call and to the portal filter below, so both agree
            // on who the caller is.
            bool hasSubjectPortalSecurityContext =
                CymeVikPrincipal.Current.SecurityContext.SubjectId.HasValue;
            var collection = ServiceLocator<IEncounterServices>.Instance.GetIntervalEncounterCollection(
                customerId, projectId, subjectId, hasSubjectPortalSecurityContext);
            // An interval can hold several entries, one per encounter, so this is a list rather
            // than a single lookup.
            var intervalEncounters = collection.IntervalEncounterList
                .Where(i => i.IntervalId == intervalId).ToList();
            if (hasSubjectPortalSecurityContext)
            {
                // Portal callers only see intervals that carry at least one variable group and some
                // subject view, create or edit right, so any other interval returns null for them.
                intervalEncounters = intervalEncounters.Where(ie => ie.IntervalVariableGroups.Any() &&
                    (ie.SubjectViewable || ie.SubjectCreatable || ie.SubjectEditable)).ToList();
            }
            if (intervalEncounters.Count == 0)
            {
                return null;
            }
            // Only the first entry decides this case, and the first entry is what gets returned.
            // For example, if interval 7 is unscheduled, a request carrying encounterId 12 still
            // gets that first entry, and the encounter id is ignored.
            if (intervalEncounters[0].IntervalType == IntervalType.Unscheduled || !intervalEncounters[0].HasEncounter)
            {
                return new ScheduledEncounterModel(collection.EnrollmentStatus, intervalEncounters[0]);
            }

            // A scheduled interval that has encounters cannot be resolved without an id, so the
            // call fails with RequiredParameterMissing naming "encounterId".
            if (!encounterId.HasValue)
            {
                throw new WebApiException(ErrorDefinition.General.RequiredParameterMissing.ToError("encounterId"));
            }
            // SingleOrDefault gives null when no entry has this id and throws if two entries share
            // it.
            var encounter = intervalEncounters.SingleOrDefault(e => e.EncounterId == encounterId);
            if (encounter != null)
            {
                return new ScheduledEncounterModel(collection.EnrollmentStatus, encounter);
            }
            return null;
        }

        /// <summary>
        /// Lists every interval encounter of the subject across all intervals, with no check on
        /// whether an entry has an encounter.
        /// </summary>
        [CymeVikAuthorize(UserPermission.ArtifactNavigation, UserPermission.Encounters,
            UserPermission.SubjectNavigation, UserPermission.SubjectNavigationRead,
            UserPermission.EncountersPending, UserPermission.EncountersSource)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/subjects/{subjectId:int}/encounters/scheduled")]
        public IEnumerable<ScheduledEncounterModel> GetList(int customerId, int projectId, int subjectId)
        {
            bool hasSubjectPortalSecurityContext =
                CymeVikPrincipal.Current.SecurityContext.SubjectId.HasValue;
            var collection = ServiceLocator<IEncounterServices>.Instance.GetIntervalEncounterCollection(customerId, projectId, subjectId, hasSubjectPortalSecurityContext);
            IEnumerable<IntervalEncounter> intervalEncounters = collection.IntervalEncounterList;
            if (hasSubjectPortalSecurityContext)
            {
                // Portal callers also need some subject view, create or edit right on the
                // encounter, as the single-item Get also checks.
                intervalEncounters = intervalEncounters.Where(ie => ie.IntervalVariableGroups.Any() &&
                    (ie.SubjectViewable || ie.SubjectCreatable || ie.SubjectEditable));
            }
            // The Select is deferred, so the models are built only when the result is enumerated
            // for the response.
            return intervalEncounters.Select(e => new ScheduledEncounterModel(collection.EnrollmentStatus, e));
        }
    }
}
