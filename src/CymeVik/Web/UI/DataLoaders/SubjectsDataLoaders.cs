/*
 * Exposes subject loaders as static Function fields and builds a combined data collection summary
 * for subject data entry. Most fields bind a manager method directly. IntervalEncounters and
 * DataCollectionSummary are lambdas that pass null as the last argument of the interval lookup.
 * DataCollectionSummary runs the interval lookup and the variable group lookup with the same
 * customerId, projectId and subjectId, then hands both results to CreateDataCollectionSummary.
 * That method copies their group statuses into a VariableGroupStatusDataSet.
 */
using CymeVik.Business.SubjectsNS;
using CymeVik.Common.Core.FunctionInvoker;
using CymeVik.Common.Core.Security;
using System.Collections.Generic;

namespace CymeVik.Web.UI.DataLoaders
{
    /// <summary>
    /// Loaders for subjects. Two of the fields come from different SubjectManager classes in
    /// different namespaces.
    /// </summary>
    public static class SubjectsDataLoaders
    {
        /// <summary>
        /// The three-input delegate type, two ints and a bool, decides which SelectData overload is
        /// bound here, since SubjectWithProjectData binds a different one.
        /// </summary>
        public static Function<int, int, bool, Subject> Subject = new Function<int, int, bool, Subject>(
            SubjectManager.SelectData
        );

        /// <summary>
        /// Overload of SelectData that also takes the caller's role assignments.
        /// </summary>
        public static Function<int, IList<UserRoleAssignment>, int, bool, Subject> SubjectWithProjectData = new Function<int, IList<UserRoleAssignment>, int,
            bool, Subject>(
            SubjectManager.SelectData
        );

        /// <summary>
        /// Calls Business.Managers.SubjectManager, not the SubjectsNS one imported above.
        /// </summary>
        public static Function<int, List<Business.Subjects.SubjectSearchResult>> GetAllSubjectsInProject =
            new Function<int, List<Business.Subjects.SubjectSearchResult>>(Business.Managers.SubjectManager.GetAllSubjectsInProject);

        /// <summary>
        /// This takes one search parameter object rather than separate ids and returns a list of
        /// search results.
        /// </summary>
        public static Function<Business.Subjects.SubjectSearchParameters, List<Business.Subjects.SubjectSearchResult>> FindSubjects =
            new Function<Business.Subjects.SubjectSearchParameters, List<Business.Subjects.SubjectSearchResult>>(Business.Managers.SubjectManager.FindSubjects);

        /// <summary>
        /// Loads one query by a single int through QueryManager.
        /// </summary>
        public static Function<int, Business.QueryNS.Query> Query =
            new Function<int, Business.QueryNS.Query>(Business.QueryNS.QueryManager.GetQuery);

        /// <summary>
        /// The lambda's parameter names give the argument order: customer, project, subject, then
        /// enrollment status. The fifth argument of the manager call is always null here.
        /// </summary>
        public static Function<int, int, int, Common.Core.Enums.EnrollmentStatus, Business.IntervalsNS.IntervalEncounterCollection> IntervalEncounters =
            new Function<int, int, int, Common.Core.Enums.EnrollmentStatus, Business.IntervalsNS.IntervalEncounterCollection>(
                (customerId, projectId, subjectId, enrollmentStatus) => Business.IntervalsNS.IntervalManager.SelectIntervalEncountersForSubjectDataEntry(customerId, projectId, subjectId, enrollmentStatus, null));

        /// <summary>
        /// This is the same group lookup DataCollectionSummary performs, but on its own, without
        /// interval data.
        /// </summary>
        public static Function<int, int, int, List<Business.Variables.SubjectVariableGroupSummary>> ProjectVariableGroupSummary =
            new Function<int, int, int, List<Business.Variables.SubjectVariableGroupSummary>>(Business.Variables.VariableGroupManager.SelectSubjectAndProjectSubjectVariableGroupsForSubjectDataEntry);

        /// <summary>
        /// Both lookups get identical ids, so the encounters and the group rows in the summary
        /// describe the same subject.
        /// </summary>
        public static Function<int, int, int, Common.Core.Enums.EnrollmentStatus, Business.Variables.DataCollectionSummary> DataCollectionSummary =
            new Function<int, int, int, Common.Core.Enums.EnrollmentStatus, Business.Variables.DataCollectionSummary>(
                (customerId, projectId, subjectId, enrollmentStatus) => CreateDataCollectionSummary(
                    Business.IntervalsNS.IntervalManager.SelectIntervalEncountersForSubjectDataEntry(customerId, projectId, subjectId, enrollmentStatus, null),
                    Business.Variables.VariableGroupManager.SelectSubjectAndProjectSubjectVariableGroupsForSubjectDataEntry(customerId, projectId, subjectId)));

        /// <summary>
        /// The summary over the subject's visits: the subject and project-subject groups with their
        /// statuses, and the groups of each visit that has an encounter, keyed by that encounter.
        /// </summary>
        public static Business.Variables.DataCollectionSummary CreateDataCollectionSummary(Business.IntervalsNS.IntervalEncounterCollection intervalEncounters,
                                                                                           IEnumerable<Business.Variables.SubjectVariableGroupSummary> variableGroups)
        {
            // A new data set is built on each call, so no rows carry over between summaries.
            var statusDataSet = new Data.Xsd.VariableGroupStatusDataSet();
            foreach (Business.Variables.SubjectVariableGroupSummary variableGroup in variableGroups)
            {
                // NewRow gives a row with the table's schema but does not attach it; Rows.Add
                // below attaches it.
                var row = (Data.Xsd.VariableGroupStatusDataSet.ProjectSubjectVariableGroupRow)statusDataSet.ProjectSubjectVariableGroup.NewRow();
                row.VariableGroupId = variableGroup.VariableGroupId;
                // Name, category and display order are written through the column-name indexer,
                // while the id, status and signed flag use typed properties.
                row["VariableGroupName"] = variableGroup.VariableGroupName;
                // Enum values are stored as their underlying ints, the same way as
                // DataCompletionStatus below.
                row["CategoryId"] = (int)variableGroup.Category;
                row["DisplayOrder"] = variableGroup.DisplayOrder;
                row.DataCompletionStatusId = (int)variableGroup.DataCompletionStatus;
                row.IsSigned = variableGroup.IsSigned;
                statusDataSet.ProjectSubjectVariableGroup.Rows.Add(row);
            }
            foreach (Business.IntervalsNS.IntervalEncounter intervalEncounter in intervalEncounters.IntervalEncounterList)
            {
                // A visit with no encounter has no key for an encounter row, so its groups are
                // left out of the status table.
                if (intervalEncounter.EncounterId == null)
                {
                    continue;
                }
                foreach (Business.IntervalsNS.SubjectIntervalVariableGroupSummary variableGroup in intervalEncounter.IntervalVariableGroups)
                {
                    var row = (Data.Xsd.VariableGroupStatusDataSet.EncounterVariableGroupRow)statusDataSet.EncounterVariableGroup.NewRow();
                    // Reading Value cannot throw here, because null ids were skipped above.
                    row.EncounterId = intervalEncounter.EncounterId.Value;
                    row.VariableGroupId = variableGroup.VariableGroupId;
                    row["VariableGroupName"] = variableGroup.VariableGroupName;
                    row["DisplayOrder"] = variableGroup.DisplayOrder;
                    row.DataCompletionStatusId = (int)variableGroup.DataCompletionStatus;
                    row.IsSigned = variableGroup.IsSigned;
                    statusDataSet.EncounterVariableGroup.Rows.Add(row);
                }
            }
            // The summary receives the unfiltered encounter collection, including visits skipped
            // above, together with the filled status data set.
            return new Business.Variables.DataCollectionSummary(intervalEncounters, statusDataSet);
        }
    }
}
