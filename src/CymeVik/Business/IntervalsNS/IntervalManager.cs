/*
 * Static entry points for interval data that hand work to the DAO and facade classes and keep the
 * project cache in step. Deleting an interval, or inserting one through UpdateData, clears the
 * project's ProjectValueCache entry; ordinary updates leave it. Expression upkeep runs through
 * RecreateIntervalAndScreeningExpression, which reloads an interval and saves it again. Reading
 * user-defined functions calls it first when the stored expressions are flagged for recreation,
 * and RecreateIntervalExpression exposes the two consolidated expressions it produces.
 */
namespace CymeVik.Business.IntervalsNS
{
    using CymeVik.Business.Intervals;
    using CymeVik.Business.Variables;
    using CymeVik.Common.Core;
    using CymeVik.Common.Core.Entities;
    using CymeVik.Common.Core.Enums;
    using CymeVik.Core;
    using CymeVik.Core.Caches;
    using CymeVik.Core.Value;
    using CymeVik.Data.Core;
    using CymeVik.Data.Dao;
    using CymeVik.Data.Facade;
    using CymeVik.Data.Xsd;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;

    public static class IntervalManager
    {
        public static bool DoesBaselineIntervalExist(int projectId)
        {
            return IntervalDAO.DoesBaselineIntervalExist(projectId);
        }
        public static DateTime GetIntervalExpressionChangeDate(int intervalId)
        {
            return IntervalDAO.GetIntervalExpressionChangeDate(intervalId);
        }
        public static List<NameValue> GetIntervalUserDefinedFunctions(int customerId, int intervalId)
        {
            // Recreating before the read means the functions listed come from expressions that
            // have just been saved again.
            bool needToDoRecreate = IntervalDAO.IntervalOrScreeningExpressionNeedsToBeRecreated(intervalId);
            if (needToDoRecreate)
            {
                RecreateIntervalAndScreeningExpression(customerId, intervalId);
            }

            return IntervalDAO.IntervalAllUserDefinedFunctions(intervalId);
        }

        public static IList<UsingEntityWithParent> GetWhereUsed(int intervalId, int variableGroupId)
        {
            return IntervalVariableGroupDAO.GetWhereUsed(intervalId, variableGroupId);
        }

        public static IList<UsingEntityWithParent> GetWhereUsed(int intervalId)
        {
            return IntervalDAO.GetWhereUsed(intervalId);
        }

        public static IntervalDataSet.IntervalDataTable SelectProjectData(int projectId)
        {
            return IntervalDAO.SelectProjectData(projectId, true);
        }
        public static List<int> SelectIntervalsForVariableGroup(int variableGroupId)
        {
            return IntervalVariableGroupDAO.SelectIntervalsForVariableGroup(variableGroupId);
        }
        public static IntervalEncounterCollection SelectIntervalEncountersForSubjectDataEntry(int customerId, int projectId, int subjectId, EnrollmentStatus enrollmentStatus, SqlContext context)
        {
            return IntervalFacade.SelectIntervalEncountersForSubjectDataEntry(customerId, projectId, subjectId, enrollmentStatus, context);
        }

        /// <summary>
        /// Copies the interval's settings from a single database read onto the holder. subjectId
        /// may be null, and context defaults to null.
        /// </summary>
        internal static void PopulateEncounterHolderWithIntervalData(int customerId, int projectId, int? subjectId, int intervalId, EncounterHolder encounterHolder, SqlContext context = null)
        {
            IntervalValue intervalValue = IntervalDAO.GetIntervalDataAndBaselineDate(projectId,
                                                                                     subjectId,
                                                                                     intervalId,
                                                                                     context);

            encounterHolder.IntervalName = intervalValue.IntervalName;
            encounterHolder.IntervalType = intervalValue.IntervalType;
            encounterHolder.IntervalUsageType = intervalValue.IntervalUsageType;
            encounterHolder.DeterminesScreeningStatus = intervalValue.DeterminesScreeningStatus;

            encounterHolder.EncounterSubjectCreateDays = intervalValue.EncounterSubjectCreateDays;
            encounterHolder.EncounterSubjectCreateRuleId = intervalValue.EncounterSubjectCreateRuleId;
            encounterHolder.EncounterSubjectEditHours = intervalValue.EncounterSubjectEditHours;
            encounterHolder.EncounterSubjectEditRuleId = intervalValue.EncounterSubjectEditRuleId;
            encounterHolder.EncounterSubjectViewHours = intervalValue.EncounterSubjectViewHours;
            encounterHolder.EncounterSubjectViewRuleId = intervalValue.EncounterSubjectViewRuleId;

            encounterHolder.ForAnonymousDataEntry = intervalValue.ForAnonymousDataEntry;
            encounterHolder.IsBaseline = intervalValue.IsBaseline;
            encounterHolder.IncludeInFollowupSchedule = intervalValue.IncludeInFollowupSchedule;
            encounterHolder.HasLaterEncounterThatDeterminesScreeningStatus = intervalValue.HasLaterEncounterThatDeterminesScreeningStatus;

            encounterHolder.TargetRange = intervalValue.GetTargetRange();
        }

        public static IntervalDataSet.IntervalDataTable SelectIntervalsOrOutputIntervals(int projectId, int? outputIntervalGroupId)
        {
            // Always return just the outputintervals if an OutputIntervalGroupId is passed
            if (outputIntervalGroupId != null)
            {
                return OutputIntervalDAO.SelectListData(outputIntervalGroupId.GetValueOrDefault());
            }

            // Otherwise it returns intervals
            return IntervalDAO.SelectLimitedProjectData(projectId);
        }

        /// <summary>
        /// Builds an unsaved interval for the add screen. When the project has no encounter subject
        /// reports, all such reports count as tied to this interval; otherwise that flag starts
        /// false.
        /// </summary>
        public static Interval SelectSetupDataForAdd(int userId, int customerId, int projectId)
        {
            Interval interval = new Interval(userId, customerId, projectId);

            bool projectHasEncounterReports = SubjectReportTemplateDAO.DoesProjectHaveEncounterSubjectReports(projectId);
            interval.AreAllEncounterReportsTiedToThisInterval = !projectHasEncounterReports;
            interval.ProjectHasEncounterReports = projectHasEncounterReports;
            interval.AreAllSubjectsAtCurrentVersion = true;

            return interval;
        }

        public static Interval SelectSetupDataForUpdate(int userId, int customerId, int intervalId)
        {
            return IntervalFacade.SelectData(userId, customerId, intervalId);
        }

        public static void Delete(int projectId, int intervalId)
        {
            // The cache is cleared only after Delete returns; if Delete throws, the cached project
            // value stays.
            IntervalDAO.Delete(intervalId);
            ProjectValueCache.ClearValue(projectId);
        }

        public static void UpdateData(int userId, int customerId, Interval interval, bool setAllCompletionStatusesToUnknown)
        {
            //Determine if the Expressions changed for an update
            bool hasIntervalExpressionChanged = interval.HasIntervalExpressionChanged || interval.HasScreeningExpressionChanged;
            bool wasInsert = interval.IsInsert;
            // True only for an update of an existing interval whose interval or screening
            // expression changed; an insert always passes false. Both flags are read before
            // AlignValues and the save run.
            bool isUpdateExceptForExpressions = !wasInsert && hasIntervalExpressionChanged;

            interval.AlignValues();

            IntervalFacade.UpdateData(interval, setAllCompletionStatusesToUnknown, isUpdateExceptForExpressions);

            // Only inserts clear the project cache here; updates do not.
            if (wasInsert)
            {
                ProjectValueCache.ClearValue(interval.ProjectId);
            }
        }

        /// <summary>
        /// Both out values are null when the interval is not found.
        /// </summary>
        public static void RecreateIntervalExpression(int customerId, int intervalId, out VariableExpression consolidatedIntervalExpression, out VariableExpression consolidatedScreeningExpression)
        {
            Interval interval = RecreateIntervalAndScreeningExpression(customerId, intervalId);
            if (interval == null)
            {
                consolidatedIntervalExpression = null;
                consolidatedScreeningExpression = null;
            }
            else
            {
                consolidatedIntervalExpression = interval.ConsolidatedIntervalExpression;
                consolidatedScreeningExpression = interval.ConsolidatedScreeningExpression;
            }
        }

        public static Interval RecreateIntervalAndScreeningExpression(int customerId, int intervalId)
        {
            // Loads with -1 as the user id. The saving user is then set to the last updater, or to
            // 0 if none is recorded.
            Interval interval = IntervalFacade.SelectData(-1, customerId, intervalId);

            if (interval == null)
            {
                return null;
            }

            interval.UserId = interval.LastUpdateUserId.GetValueOrDefault();

            // Saves with setAllCompletionStatusesToUnknown and isUpdateExceptForExpressions both
            // false.
            IntervalFacade.UpdateData(interval, false, false);

            return interval;
        }
    }
}
