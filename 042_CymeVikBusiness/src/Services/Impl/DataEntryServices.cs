/*
 * Loads and saves data-entry content for two scopes: one encounter, and a subject's project-level
 * record. The read methods gather the record, variable definitions, group statuses, hidden
 * variable ids and stored values inside one SqlContext, then pass them to
 * DataEntryServiceUtils.ComposeVariableGroupStatuses after that context is disposed. The save
 * methods rebuild the stored state the same way inside a SqlContext(true) and merge in the posted
 * group statuses. They then write the statuses, the not-collected variable ids, the values, the
 * attached documents and the owning record, and finish with a completion-status update. Exceptions
 * raised inside that write sequence are passed to context.HandleException.
 */
using CymeVik.Business.Data.Dao.DataEntry;
using CymeVik.Business.Data.Dao.Documents;
using CymeVik.Business.Data.Dao.Encounters;
using CymeVik.Business.Data.Dao.Intervals;
using CymeVik.Business.Data.Dao.Subjects;
using CymeVik.Business.Intervals;
using CymeVik.Business.Services.Utils;
using CymeVik.Business.Subjects;
using CymeVik.Business.VariableGroups;
using CymeVik.Data.Core;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CymeVik.Business.Services.Impl
{
    public class DataEntryServices : IDataEntryServices
    {
        /// <summary>
        /// Builds an encounter for the data-entry screen; when isForDoubleDataEntry is set, the
        /// definitions come from the double-entry query, and they are what the group statuses are
        /// composed against.
        /// </summary>
        public DataEntryEncounter GetEncounter(int customerId, int projectId, int subjectId, int encounterId, bool isForDoubleDataEntry)
        {
            DataEntryEncounter encounter;
            HashSet<int> hiddenVariableIds;
            List<DataEntryVariableDefinition> variableDefinitions;
            List<DataEntryVariableValue> variableValues;
            // All reads share one context, which is disposed before any composition work begins.
            using (var context = new SqlContext())
            {
                encounter = EncounterDAO.Get(encounterId, context);
                variableDefinitions = DataEntryVariableDAO.GetVariablesForEncounter(customerId, projectId, encounterId, 
                    isForDoubleDataEntry, context);
                encounter.VariableGroupStatuses = DataEntryVariableGroupStatusDAO.GetVariableGroupStatus
                    (projectId, subjectId, encounterId, context);
                hiddenVariableIds = DataEntryVariableGroupStatusDAO.GetHiddenVariables(encounterId, context);
                variableValues = DataEntryVariableValueDAO.GetVariableValues(encounterId, context);
                // External interval-dependent values are looked up by the loaded encounter's own
                // project, interval and subject, not by the projectId and subjectId parameters.
                encounter.ExternalVariableValues = IntervalDAO.GetExternalIntervalDependentVariableValues(encounter.ProjectId, 
                    encounter.IntervalId, encounter.SubjectId, encounterId, context);
            }
            // Runs only on the in-memory lists; no context is passed, so this step does no
            // database access.
            DataEntryServiceUtils.ComposeVariableGroupStatuses(encounter.VariableGroupStatuses, variableValues, 
                hiddenVariableIds, variableDefinitions);
            return encounter;
        }

        /// <summary>
        /// Subject-level version of GetEncounter that joins the caller's context, so it can run
        /// inside a larger unit of work.
        /// </summary>
        public ProjectSubject GetProjectSubject(int customerId, int projectId, int subjectId, bool includeChildData, SqlContext context)
        {
            ProjectSubject projectSubject;
            HashSet<int> hiddenVariableIds;
            List<DataEntryVariableDefinition> variableDefinitions;
            List<DataEntryVariableValue> variableValues;
            using (var ctxt = new SqlContext(context))
            {
                projectSubject = ProjectSubjectDAO.Get(projectId, subjectId, ctxt);
                // Returns null when the subject is not in the project; when includeChildData is
                // false it returns the bare record without group statuses.
                if (projectSubject == null || !includeChildData) return projectSubject;
                // A null encounter id asks for the project-level group statuses of this subject
                // rather than those of an encounter.
                projectSubject.VariableGroupStatuses = DataEntryVariableGroupStatusDAO.GetVariableGroupStatus
                    (projectId, subjectId, null, context);
                variableDefinitions = DataEntryVariableDAO.GetVariablesForProjectSubject(customerId, projectId, subjectId, ctxt);
                hiddenVariableIds = DataEntryVariableGroupStatusDAO.GetHiddenVariables(projectId, subjectId, ctxt);
                variableValues = DataEntryVariableValueDAO.GetVariableValues(projectId, subjectId, ctxt);
            }
            DataEntryServiceUtils.ComposeVariableGroupStatuses(projectSubject.VariableGroupStatuses, variableValues, 
                hiddenVariableIds, variableDefinitions);
            return projectSubject;
        }

        /// <summary>
        /// Fetches definitions, missing-value rows and pick-list rows with identical filter
        /// arguments, then attaches the last two to the first.
        /// </summary>
        public List<DataEntryVariableDefinition> GetVariableDefinitions(int customerId, int projectId, int intervalId,
            bool isForDoubleDataEntry)
        {
            List<DataEntryVariableDefinition> definitions;
            List<DataEntryVariableMissingValueDefinition> missingValues;
            List<DataEntryVariablePickListDefinition> pickLists;
            using (var context = new SqlContext())
            {
                definitions = DataEntryVariableDAO.GetVariables(customerId, projectId, false, intervalId, 
                    true, isForDoubleDataEntry, context);
                missingValues = DataEntryVariableMissingValueDAO.GetMissingValues(customerId, projectId, false, intervalId, 
                    true, isForDoubleDataEntry, context);
                pickLists = DataEntryVariablePickListDAO.GetPickLists(customerId, projectId, false, intervalId, 
                    true, isForDoubleDataEntry, context);
            }
            // Composition happens after the context closes, so the returned definitions carry
            // their missing values and pick lists.
            DataEntryServiceUtils.ComposeVariableDefinitions(definitions, missingValues, pickLists);
            return definitions;
        }

        /// <summary>
        /// Saves a subject's project-level data. Stored state is rebuilt first, so posted groups
        /// are merged over what is already saved rather than replacing it.
        /// </summary>
        public void Save(int lastUpdateUserId, int customerId, ProjectSubject projectSubject, string changeReason)
        {
            bool isInsert = projectSubject.IsInsert;
            int projectId = projectSubject.ProjectId;
            int subjectId = projectSubject.SubjectId;
            using (var context = new SqlContext(true))
            {
                var variableDefinitions = DataEntryVariableDAO.GetVariablesForProjectSubject
                    (customerId, projectId, subjectId, context);
                // A new record has no stored values, so it skips the query and starts from an
                // empty list.
                var variableValues = isInsert ? new List<DataEntryVariableValue>() : DataEntryVariableValueDAO.GetVariableValues
                    (projectId, subjectId, context);
                // The definition and value reads above sit outside this try, so their exceptions
                // bypass HandleException.
                try
                {
                    var existedVariableGroupStatuses = DataEntryVariableGroupStatusDAO.GetVariableGroupStatus
                        (projectId, subjectId, null, context);

                    // An empty hidden set is used here, unlike the read paths, so the composition
                    // treats none of the variables as hidden.
                    DataEntryServiceUtils.ComposeVariableGroupStatuses(existedVariableGroupStatuses,
                        variableValues, new HashSet<int>(), variableDefinitions);
                    // Posted statuses are merged into the stored ones, which become the single
                    // source for everything written below.
                    DataEntryServiceUtils.MergeWithPostedDataAndCalculateStatuses
                        (existedVariableGroupStatuses, projectSubject.VariableGroupStatuses, variableDefinitions);
                    DataEntryVariableGroupStatusDAO.Save(lastUpdateUserId, existedVariableGroupStatuses, context);
                    var mergedValues = new List<DataEntryVariableValue>();
                    // Each group contributes its values to one combined list, and its
                    // not-collected ids are saved per group.
                    foreach (var existedVariableGroupStatus in existedVariableGroupStatuses)
                    {
                        mergedValues.AddRange(existedVariableGroupStatus.VariableValues);
                        // Only values with Collected false are selected; their variable ids are
                        // saved against the group they belong to.
                        var notCollectedVariables = (from v in existedVariableGroupStatus.VariableValues
                                                     where !v.Collected
                                                     select v.VariableId);
                        DataEntryVariableGroupStatusDAO.SaveNotCollectedVariableIds(existedVariableGroupStatus,
                            notCollectedVariables, context);
                    }
                    // Values are scoped by project and subject with a null encounter id, and are
                    // never marked as double data entry.
                    DataEntryVariableValueDAO.Save(lastUpdateUserId, projectId, subjectId, null, mergedValues, changeReason, false, context);
                    // Documents are saved after the values they belong to, from the same merged
                    // list.
                    SaveDocuments(context, lastUpdateUserId, projectId, subjectId, mergedValues, changeReason);
                    ProjectSubjectDAO.Save(lastUpdateUserId, projectSubject, changeReason, context);
                    // Completion status is recalculated last, after every group, value and
                    // document write in this context.
                    ProjectSubjectDAO.UpdateDataCompletionStatus(projectId, subjectId, context);
                }
                catch (Exception e)
                {
                    context.HandleException(e);
                }
            }
        }

        /// <summary>
        /// Encounter version of the save; isForDoubleDataEntry chooses which definitions are loaded
        /// and is passed on to the value save.
        /// </summary>
        public void Save(int lastUpdateUserId, int customerId, DataEntryEncounter encounter, bool isForDoubleDataEntry,
            string changeReason)
        {
            bool isInsert = encounter.IsInsert;
            using (var context = new SqlContext(true))
            {
                var interval = IntervalDAO.Get(encounter.IntervalId, context);
                // Enrollment status is adjusted from the loaded interval before the encounter is
                // written, so the adjusted status is what gets saved.
                DataEntryServiceUtils.AdjustEnrollmentStatus(encounter, interval);
                var variableDefinitions = DataEntryVariableDAO.GetVariablesForEncounter(customerId, encounter.ProjectId,
                    encounter.EncounterId, isForDoubleDataEntry, context);
                var variableValues = isInsert ? new List<DataEntryVariableValue>() : DataEntryVariableValueDAO.GetVariableValues
                    (encounter.EncounterId, context);
                try
                {
                    // The encounter row is written before its group statuses are read back by
                    // encounter id below.
                    EncounterDAO.Save(lastUpdateUserId, encounter, changeReason, context);
                    var existedVariableGroupStatuses = DataEntryVariableGroupStatusDAO.GetVariableGroupStatus
                        (encounter.ProjectId, encounter.SubjectId, encounter.EncounterId, context);
                    DataEntryServiceUtils.ComposeVariableGroupStatuses(existedVariableGroupStatuses,
                        variableValues, new HashSet<int>(), variableDefinitions);
                    DataEntryServiceUtils.MergeWithPostedDataAndCalculateStatuses
                        (existedVariableGroupStatuses, encounter.VariableGroupStatuses, variableDefinitions);
                    DataEntryVariableGroupStatusDAO.Save(lastUpdateUserId, existedVariableGroupStatuses, context);
                    var mergedValues = new List<DataEntryVariableValue>();
                    foreach (var existedVariableGroupStatus in existedVariableGroupStatuses)
                    {
                        mergedValues.AddRange(existedVariableGroupStatus.VariableValues);
                        var notCollectedVariables = (from v in existedVariableGroupStatus.VariableValues
                                                     where !v.Collected
                                                     select v.VariableId);
                        DataEntryVariableGroupStatusDAO.SaveNotCollectedVariableIds(existedVariableGroupStatus,
                            notCollectedVariables, context);
                    }
                    // Values are scoped by encounter only, with null project and subject ids.
                    DataEntryVariableValueDAO.Save(lastUpdateUserId, null, null, encounter.EncounterId, mergedValues,
                        changeReason, isForDoubleDataEntry, context);
                    SaveDocuments(context, lastUpdateUserId, encounter.EncounterId, mergedValues, changeReason);
                    // Completion status is recalculated last, once all groups, values and
                    // documents are written.
                    EncounterDAO.UpdateDataCompletionStatus(encounter.EncounterId, context);
                }
                catch (Exception e)
                {
                    context.HandleException(e);
                }
            }
        }

        /// <summary>
        /// Links each posted document to its owner by the value's CategoryId. For example, with
        /// projectId 5 and subjectId 9, a category 2 value's document gets ProjectSubjectProjectId
        /// 5 and ProjectSubjectSubjectId 9, plus the value's VariableId, before it is saved.
        /// </summary>
        private static void SaveDocuments(SqlContext context, int userId, int projectId, int subjectId,
            IEnumerable<DataEntryVariableValue> mergedValues, string changeReason)
        {
            foreach (var v in mergedValues)
            {
                if (v.Document == null) continue;
                switch(v.CategoryId)
                {
                    case 1: //subject variables
                        v.Document.SubjectSubjectId = subjectId;
                        break;
                    case 2: //project level variables
                        v.Document.ProjectSubjectProjectId = projectId;
                        v.Document.ProjectSubjectSubjectId = subjectId;
                        break;
                    // Inside the foreach, continue skips to the next value, so documents in any
                    // other category are not saved by this method.
                    default: continue;
                }
                v.Document.VariableId = v.VariableId;
                DocumentDAO.SaveDocument(context, userId, v.Document, changeReason);
            }
        }

        /// <summary>
        /// Encounter-scoped documents are not checked by category: every value with a document is
        /// linked to the encounter and saved.
        /// </summary>
        private static void SaveDocuments(SqlContext context, int userId, int encounterId,
            IEnumerable<DataEntryVariableValue> mergedValues, string changeReason)
        {
            foreach (var v in mergedValues)
            {
                if (v.Document == null) continue;
                v.Document.EncounterId = encounterId;
                v.Document.VariableId = v.VariableId;
                DocumentDAO.SaveDocument(context, userId, v.Document, changeReason);
            }
        }
    }
}
