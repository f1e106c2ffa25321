/*
 * Exposes interval lookups as static Function delegates: two bind directly to IntervalManager
 * setup queries, while the new-encounter list is built here by filtering the subject's interval
 * encounters and copying each one that passes into an IntervalValue.
 */
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.IntervalsNS;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.FunctionInvoker;
using CymeVik.Core.Value;

namespace CymeVik.Web.UI.DataLoaders
{
    /// <summary>
    /// ListForNewEncounter forwards all four arguments to SubjectsDataLoaders.IntervalEncounters on
    /// every call and keeps nothing between calls. Because &amp;&amp; short-circuits,
    /// CanCreateEncounter is only consulted for intervals that are not Deceased. When nothing
    /// passes, ToList yields an empty list rather than null. The projection copies each field under
    /// the same name except ReferenceBaselineDate, which becomes BaselineEncounterDate.
    /// </summary>
    public static class IntervalDataLoaders
    {
        /// <summary>
        /// The intervals a new encounter can be created for: the subject's interval encounters for data entry that
        /// CanCreateEncounter allows, leaving out those where the subject is deceased.
        /// </summary>
        public static Function<int, int, int, EnrollmentStatus, List<IntervalValue>> ListForNewEncounter = (customerId, projectId, subjectId, enrollmentStatus) =>
            SubjectsDataLoaders.IntervalEncounters(customerId, projectId, subjectId, enrollmentStatus).IntervalEncounterList
                .Where(i => i.SubjectIntervalStatus != SubjectIntervalStatus.Deceased && IntervalEncounterCollectionHelper.CanCreateEncounter(enrollmentStatus, i))
                .Select(i => new IntervalValue
                {
                    BaselineEncounterDate = i.ReferenceBaselineDate,
                    DeterminesScreeningStatus = i.DeterminesScreeningStatus,
                    EncounterSubjectCreateDays = i.EncounterSubjectCreateDays,
                    EncounterSubjectCreateRuleId = i.EncounterSubjectCreateRuleId,
                    EncounterSubjectEditHours = i.EncounterSubjectEditHours,
                    EncounterSubjectEditRuleId = i.EncounterSubjectEditRuleId,
                    EncounterSubjectViewHours = i.EncounterSubjectViewHours,
                    EncounterSubjectViewRuleId = i.EncounterSubjectViewRuleId,
                    ForAnonymousDataEntry = i.ForAnonymousDataEntry,
                    IntervalId = i.IntervalId,
                    IntervalName = i.IntervalName,
                    IntervalType = i.IntervalType,
                    IntervalUsageType = i.IntervalUsageType,
                    IsActive = i.IsActive,
                    IsBaseline = i.IsBaseline,
                    IncludeInFollowupSchedule = i.IncludeInFollowupSchedule,
                    MaxSecondsBeforeInterval = i.MaxSecondsBeforeInterval,
                    MaxSecondsAfterInterval = i.MaxSecondsAfterInterval,
                    SecondsFromBaseline = i.SecondsFromBaseline,
                    SendEncounterDueNotifications = i.SendEncounterDueNotifications
                }).ToList();

        /// <summary>
        /// Both setup loaders pass their three ints straight to IntervalManager; Add and Update
        /// differ only in which manager query they bind.
        /// </summary>
        public static Function<int, int, int, Interval> SetupDataForAdd = IntervalManager.SelectSetupDataForAdd;
        public static Function<int, int, int, Interval> SetupDataForUpdate = IntervalManager.SelectSetupDataForUpdate;
    }
}
