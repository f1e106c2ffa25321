/*
 * Loads and saves interval data through the DAO layer and builds business objects from the rows it
 * reads. The subject data-entry path reads encounters, variable group summaries, a death date and
 * a discontinuation date in one shared context. It then attaches each encounter's groups in memory
 * and wraps everything in an IntervalEncounterCollection. SelectData fills an IntervalDataSet and
 * its alias tables on one connection and builds an Interval once the connection is closed.
 * UpdateData saves the interval row first, copies the interval id onto new child rows, and then
 * saves aliases, variable groups, settings and reconciliation records in one context.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using CymeVik.Business.Data.Dao.Intervals;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.Intervals;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Core;
using CymeVik.Data.Dao;
using CymeVik.Data.Xsd;
using Interval = CymeVik.Business.IntervalsNS.Interval;
using IntervalEncounter = CymeVik.Business.IntervalsNS.IntervalEncounter;
using IntervalEncounterCollection = CymeVik.Business.IntervalsNS.IntervalEncounterCollection;
using IntervalVariableGroupDAO = CymeVik.Data.Dao.IntervalVariableGroupDAO;
using IntervalDAO = CymeVik.Data.Dao.IntervalDAO;

namespace CymeVik.Data.Facade
{
    public static class IntervalFacade
    {
        public static IntervalEncounterCollection SelectIntervalEncountersForSubjectDataEntry(int customerId, int projectId, int subjectId, EnrollmentStatus enrollmentStatus, SqlContext context)
        {
            // Unscheduled intervals are filtered out only for enrolled subjects; every other
            // status passes false. Both the encounter query and the group query get the same
            // filter.
            bool excludeUnscheduled = enrollmentStatus == EnrollmentStatus.Enrolled;

            List<IntervalEncounter> intervalEncounters;
            IList<SubjectIntervalVariableGroupSummary> intervalVariableGroups;
            DateTime? deathDate;
            DateTime? discontinuationDate;

            // The inner context is built from the caller's context and is disposed once all four
            // reads are done; the collection is then built only from values already in memory.
            using (SqlContext innerContext = new SqlContext(context))
            {
                intervalEncounters = IntervalDAO.SelectIntervalEncountersForSubjectDataEntry(innerContext.Connection, projectId, subjectId, excludeUnscheduled);
                intervalVariableGroups = IntervalVariableGroupDAO.SelectIntervalVariableGroupsForSubjectDataEntry(innerContext.Connection, projectId, subjectId, excludeUnscheduled);
                deathDate = SubjectDAO.SelectDeathDate(innerContext, customerId, subjectId);
                discontinuationDate = ProjectSubjectDAO.SelectDiscontinuationDate(innerContext, customerId, projectId, subjectId);
            }

            return CreateIntervalEncounterCollectionForSubjectDataEntry(intervalVariableGroups, intervalEncounters, enrollmentStatus, deathDate, discontinuationDate);
        }

        private static IntervalEncounterCollection CreateIntervalEncounterCollectionForSubjectDataEntry(IList<SubjectIntervalVariableGroupSummary> intervalVariableGroups, List<IntervalEncounter> intervalEncounters, EnrollmentStatus enrollmentStatus, DateTime? deathDate, DateTime? discontinuationDate)
        {
            // The same summaries are grouped twice, once by IntervalId and once by the nullable
            // EncounterId. Indexing an ILookup with a key it lacks yields an empty sequence rather
            // than throwing, so an encounter can end up with no groups.
            ILookup<int, SubjectIntervalVariableGroupSummary> intervalVariableGroupLookup = intervalVariableGroups.ToLookup(ivg => ivg.IntervalId);
            ILookup<int?, SubjectIntervalVariableGroupSummary> encounterVariableGroupLookup = intervalVariableGroups.ToLookup(ivg => ivg.EncounterId);

            foreach (IntervalEncounter intervalEncounter in intervalEncounters)
            {
                // Note - there may be no encounter variable groups associated with an encounter if the user doesn't have permission to see any of them
                IEnumerable<SubjectIntervalVariableGroupSummary> variableGroups = intervalEncounter.EncounterId != null ? encounterVariableGroupLookup[intervalEncounter.EncounterId] : intervalVariableGroupLookup[intervalEncounter.IntervalId];
                // An encounter with an EncounterId takes only the summaries for that encounter,
                // and one without takes every summary for its interval. For example, EncounterId 7
                // picks the summaries whose EncounterId is 7, while a null EncounterId with
                // IntervalId 3 picks all summaries whose IntervalId is 3.
                intervalEncounter.AddIntervalVariableGroups(variableGroups);
            }

            return new IntervalEncounterCollection(enrollmentStatus, intervalEncounters, deathDate, discontinuationDate);
        }

        /// <summary>
        /// Every read shares one factory connection, which the finally block closes even if a DAO
        /// throws; the Interval is constructed afterwards from the in-memory results.
        /// </summary>
        public static Interval SelectData(int userId, int customerId, int intervalId)
        {
            IntervalDataSet dataSet;
            VariableGroupLinkDataSet.VariableGroupDataTable intervalVariableGroups;
            IList<IntervalCustomEntityDefinition> reconciliationInfo;
            IList<IntervalVariableSetting> variableSettings;

            SqlConnection connection = SqlConnectionFactory.Instance.Connection;
            connection.Open();
            try
            {
                dataSet = IntervalDAO.SelectData(connection, intervalId);
                // Both alias readers fill tables of the dataset returned just above, so they must
                // run after IntervalDAO.SelectData.
                IntervalExpressionAliasDAO.SelectListData(connection, intervalId, dataSet);
                ScreeningExpressionAliasDAO.SelectListData(connection, intervalId, dataSet);

                intervalVariableGroups = IntervalVariableGroupDAO.SelectData(connection, intervalId);

                variableSettings = IntervalVariableSettingDAO.GetList(intervalId, new SqlContext(connection));

                // Reconciliation records are loaded only when exactly one interval row came back
                // and its type is custom entity. Zero rows, several rows or another type all give
                // an empty list, so the Interval never receives null here.
                if (dataSet.Interval.Count == 1 && dataSet.Interval[0].IntervalTypeId == (int)IntervalType.CustomEntity)
                {
                    // only fetch these if the interval is the custom entity type interval
                    reconciliationInfo = IntervalCustomEntityDefinitionDAO.GetList(intervalId, true, new SqlContext(connection));
                }
                else
                {
                    reconciliationInfo = new List<IntervalCustomEntityDefinition>();
                }
            }
            finally
            {
                connection.Close();
            }

            Interval interval = new Interval(userId, customerId, intervalId, dataSet, intervalVariableGroups, reconciliationInfo, variableSettings);

            return interval;
        }

        public static void UpdateData(Interval interval, bool setAllCompletionStatusesToUnknown, bool updateChangeTrackerDate)
        {
            // Alias tables are reset and checked before any database work starts, so an invalid
            // alias substitution throws before anything has been written.
            interval.ResetExpressionAliasTables();
            interval.ThrowExceptionIfHasInvalidAliasSubstitutions();

            // Get a copy of all the variable group Ids up front, because if we delete the interval then we won't be able to get a list of the variable groups afterwards.
            List<int> variableGroupIds = setAllCompletionStatusesToUnknown ? interval.GetAllDependentVariableGroupIds().ToList() : null;

            // Runs before IntervalDAO.UpdateData so that whatever it marks on the interval is
            // included in the save below.
            interval.SetIntervalAsModifiedIfChildChanged();

            // Every DAO call below gets this context's one Connection and Transaction pair, and
            // any exception is passed to context.HandleException.
            using (SqlContext context = new SqlContext(true))
            {
                try
                {
                    // The interval row is saved first, because the child saves that follow rely on
                    // the interval id that this save gives a new interval.
                    IntervalDAO.UpdateData(context.Connection, context.Transaction, interval.DataSet);

                    // We need to have the interval id set on any child records added, because
                    // we get an error trying to save the child record without a parent id.
                    // It's safe to call this after saving the interval - the IntervalId of new records
                    // will be updated with the new actual IntervalId.
                    SetIntervalIdOnAddedRows(interval);

                    IntervalExpressionAliasDAO.UpdateData(context.Connection, context.Transaction, interval.DataSet);
                    ScreeningExpressionAliasDAO.UpdateData(context.Connection, context.Transaction, interval.DataSet);
                    IntervalVariableGroupDAO.UpdateData(context.Connection, context.Transaction, interval.IntervalVariableGroupSet.DataTable, setAllCompletionStatusesToUnknown);

                    IntervalVariableSettingDAO.Delete(interval.IntervalVariableSettingsDeleted, context);
                    IntervalVariableSettingDAO.Save(interval.IntervalVariableSettings, context);

                    if (interval.IntervalType == IntervalType.CustomEntity)
                    {
                        // For a custom entity interval the stored definitions are replaced as a
                        // whole: everything for the interval is deleted, then the full
                        // ReconciliationList is saved again.
                        IntervalCustomEntityDefinitionDAO.Delete(interval.IntervalId, context);
                        IntervalCustomEntityDefinitionDAO.Save(interval.ReconciliationList, context);
                    }
                    else if (interval.ReconciliationList.Any())
                    {
                        // An interval of any type other than the custom entity type should have no reconciliation info.
                        // If it does then it means that the interval type switched from custom entity type to something else.
                        // Therefore delete the reconciliation information.
                        IntervalCustomEntityDefinitionDAO.Delete(interval.IntervalId, context);
                    }

                    // variableGroupIds is null when the flag is false. The flag is tested first,
                    // so Any only runs on the list captured before the save, and an empty list
                    // skips the reset.
                    if (setAllCompletionStatusesToUnknown && variableGroupIds.Any())
                    {
                        IntervalDAO.SetAllEncountersToCompletionStatusesUnknown(context.Connection, context.Transaction, interval.IntervalId, variableGroupIds);
                    }

                    if (updateChangeTrackerDate)
                    {
                        IntervalDAO.UpdateChangeTrackerDate(context, interval.IntervalId);
                    }
                }
                catch (Exception e)
                {
                    context.HandleException(e);
                }
            }
        }

        /// <summary>
        /// Child rows are stamped with the interval id before they are saved. Alias rows and
        /// variable group rows change only when their RowState is Added, and every variable setting
        /// is overwritten whatever its state. A reconciliation record changes only when
        /// EntityIdManager does not treat its id as persisted.
        /// </summary>
        private static void SetIntervalIdOnAddedRows(Interval interval)
        {
            int intervalId = interval.IntervalId;

            foreach (IntervalCustomEntityDefinition rec in interval.ReconciliationList)
            {
                // In a custom entity interval the record's CustomEntityDefinitionId takes the
                // interval id; for any other type the record's IntervalId does.
                if (interval.IntervalType == IntervalType.CustomEntity)
                {
                    if (!EntityIdManager.IsIdForPersistedEntity(rec.CustomEntityDefinitionId))
                    {
                        rec.CustomEntityDefinitionId = interval.IntervalId;
                    }
                }
                else
                {
                    if (!EntityIdManager.IsIdForPersistedEntity(rec.IntervalId))
                    {
                        rec.IntervalId = interval.IntervalId;
                    }
                }
            }

            foreach (IntervalVariableSetting variableSetting in interval.IntervalVariableSettings)
            {
                variableSetting.IntervalId = interval.IntervalId;
            }

            foreach (IntervalDataSet.IntervalExpressionAliasRow expressionAlias in interval.DataSet.IntervalExpressionAlias)
            {
                if (expressionAlias.RowState == DataRowState.Added)
                {
                    expressionAlias.IntervalId = intervalId;
                }
            }

            foreach (IntervalDataSet.ScreeningExpressionAliasRow expressionAlias in interval.DataSet.ScreeningExpressionAlias)
            {
                if (expressionAlias.RowState == DataRowState.Added)
                {
                    expressionAlias.IntervalId = intervalId;
                }
            }

            foreach (VariableGroupLinkDataSet.VariableGroupRow variableGroup in interval.IntervalVariableGroupSet.DataTable)
            {
                if (variableGroup.RowState == DataRowState.Added)
                {
                    variableGroup.IntervalId = intervalId;
                }
            }
        }
    }
}
