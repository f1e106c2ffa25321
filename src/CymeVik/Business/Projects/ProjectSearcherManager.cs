/*
 * Builds ISearcher objects for several screens from a project's variable groups and variables,
 * pruned by caller flags and project settings. Each public factory fetches groups through
 * GetVariableGroups and variables through GetVariables, which can append system variables from
 * static sequences loaded once for the class. It then removes entries with RemoveAll and passes
 * the lists, plus any intervals and interval-to-group links, to
 * ProjectSearcherImpl.SetVariablesAndIntervals. DataSetSearcher, FilterSearcher and
 * CalculatedVariableSearcher also load medications and medication groups when the project shows
 * medication info. All pruning is done on the lists before they are handed to the searcher.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.Managers;
using CymeVik.Business.Randomizers;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Enums;
using CymeVik.Core.Caches;
using CymeVik.Data.Dao;

namespace CymeVik.Business.Projects
{
    public static class ProjectSearcherManager
    {
        /// <summary>
        /// These static sequences are built once, when the class is first used, so every searcher
        /// draws from the same sets and they are enumerated again each time they are added to a
        /// list.
        /// </summary>
        private static readonly IEnumerable<IVariable> SubjectSystemVariables = SystemVariableManager.GetVariableGroup(SystemVariableGroupEnum.SubjectVariables).Variables;
        /// <summary>
        /// This is a deferred Where, so the AllowDoubleDataEntry exclusion runs again on every
        /// enumeration rather than once.
        /// </summary>
        private static readonly IEnumerable<IVariable> ProjectSubjectSystemVariables = SystemVariableManager.GetVariableGroup(SystemVariableGroupEnum.ProjectSubjectVariables).Variables
                                                                                           .Where(sv => sv.VariableId != SystemVariableEnum.AllowDoubleDataEntry.SystemVariableId);
        private static readonly IEnumerable<IVariable> EncounterSystemVariables = SystemVariableManager.GetVariableGroup(SystemVariableGroupEnum.EncounterVariables).Variables;
        /// <summary>
        /// AddSystemVariables removes all four of these from the project-subject variables when the
        /// project does not use randomization.
        /// </summary>
        private static readonly IList<int> RandomizationSystemVariableIds = new List<int> { SystemVariableEnum.RandomizationId.SystemVariableId,
                                                                                        SystemVariableEnum.TreatmentCode.SystemVariableId,
                                                                                        SystemVariableEnum.TreatmentDisplayName.SystemVariableId,
                                                                                        SystemVariableEnum.TreatmentName.SystemVariableId };
        /// <summary>
        /// AddSystemVariables removes these name variables when names are hidden, or when only
        /// exportable variables are wanted and name export is not allowed.
        /// </summary>
        private static readonly IList<int> NameSystemVariableIds = new List<int> { SystemVariableEnum.FirstName.SystemVariableId,
                                                                                    SystemVariableEnum.MiddleInitial.SystemVariableId,
                                                                                    SystemVariableEnum.LastName.SystemVariableId };
        /// <summary>
        /// These derived encounter variables are removed when a project has intervals but none of
        /// them is Fixed.
        /// </summary>
        private static readonly IList<int> DerivedEncounterSystemVariableIds = new List<int> {  SystemVariableEnum.Delta.SystemVariableId,
                                                                                                  SystemVariableEnum.EncounterExpectedDate.SystemVariableId,
                                                                                                  SystemVariableEnum.IntervalStatusId.SystemVariableId,
                                                                                                  SystemVariableEnum.IntervalStatusName.SystemVariableId };

        /// <summary>
        /// Inactive and interval groups are included but system variables are not, and numeric
        /// calculation variables are dropped. When copying into another project, only groups with
        /// AllowOtherProjectsToCopy are kept.
        /// </summary>
        public static ISearcher CopyVariableSearcher(int customerId, int projectId, bool isForCurrentProject)
        {
            var searcher = new ProjectSearcherImpl();
            var variableGroups = ProjectSearcherManager.GetVariableGroups(customerId, projectId, isActiveOnly: false, includeIntervalVariableGroups: true, includeSystemVariableGroups: false);
            if (!isForCurrentProject)
            {
                // This works because GetVariableGroups returns a List, so it can be filtered in
                // place.
                variableGroups.RemoveAll(vg => !vg.AllowOtherProjectsToCopy);
            }
            var variables = ProjectSearcherManager.GetVariables(customerId, projectId, isActiveOnly: false, isExportableOnly: false, hasViewSubjectTreatmentRole: false, includeIntervalVariableGroups: true, includeSystemVariables: false);
            variables.RemoveAll(v => v.VariableType == VariableType.NumericCalculation);
            searcher.SetVariablesAndIntervals(variables, variableGroups);
            return searcher;
        }

        /// <summary>
        /// Takes exportable variables, including system and interval ones, then removes the reward
        /// and screening variables the project does not use. It adds intervals only when the
        /// project has any.
        /// </summary>
        public static ISearcher DataSetSearcher(int customerId, int projectId, bool hasViewSubjectTreatmentRole)
        {
            var projectValue = ProjectValueCache.GetValue(projectId);

            var searcher = new ProjectSearcherImpl();
            var variableGroups = ProjectSearcherManager.GetVariableGroups(customerId, projectId, isActiveOnly: false, includeIntervalVariableGroups: true, includeSystemVariableGroups: true);
            var variables = ProjectSearcherManager.GetVariables(customerId, projectId, isActiveOnly: false, isExportableOnly: true, hasViewSubjectTreatmentRole: hasViewSubjectTreatmentRole, includeIntervalVariableGroups: true, includeSystemVariables: true);
            ProjectSearcherManager.RemoveSystemVariablesBasedOnProject(projectValue, variables);

            // Both stay null when the project has no intervals, and null is then passed to the
            // searcher.
            IList<IntervalsNS.IInterval> intervals = null;
            IList<Intervals.IntervalVariableGroup> iVGs = null;
            var dsIntervals = IntervalManager.GetIntervals(projectId);

            if (dsIntervals.Count > 0)
            {
                // Example: two intervals that are both non-Fixed make All true, so Delta, the
                // expected date and the interval status variables are removed. If even one
                // interval is Fixed, they are kept. With no intervals at all, this block is
                // skipped and they stay.
                if (dsIntervals.All(i => i.IntervalType != IntervalType.Fixed))
                    variables.RemoveAll(v => (v.IsSystemVariable && (v.Category == VariableGroupCategory.Interval) && (DerivedEncounterSystemVariableIds.Contains(v.VariableId))));
                intervals = dsIntervals.Cast<IntervalsNS.IInterval>().ToList();
                iVGs = IntervalManager.GetIntervalVariableGroups(projectId);
            }

            // Both trailing flags are false here, while FilterSearcher and
            // CalculatedVariableSearcher pass whether an output interval group was given and true.
            searcher.SetVariablesAndIntervals(variables, variableGroups, intervals, iVGs, false, false);

            if (projectValue.IsMedicationInfoShown)
            {
                var meds = MedicationDAO.GetAllProjectMedications(projectId);
                // Unlike the filter searchers, medications are set here without any intervals.
                searcher.SetMedications(meds, null);
                var medGroups = MedicationGroupDAO.GetAllProjectMedicationGroups(projectId);
                searcher.SetMedicationGroups(medGroups, null);
            }

            return searcher;
        }

        /// <summary>
        /// Uses the universal subject groups and variables for the customer directly, without
        /// system variables, intervals or any pruning.
        /// </summary>
        public static ISearcher UniversalSubjectVariableSearcher(int customerId, int projectId)
        {
            var variableGroups = Managers.VariableGroupManager.GetUniversalSubjectVariableGroups(customerId);
            var variables = Managers.VariableManager.GetUniversalSubjectVariables(customerId, projectId);

            var searcher = new ProjectSearcherImpl();
            searcher.SetVariablesAndIntervals(variables, variableGroups);
            return searcher;
        }

        /// <summary>
        /// doNotUseIntervals turns off both interval groups and interval variables. Completion
        /// status variables and the project-dependent system variables are always removed here.
        /// </summary>
        public static ISearcher FilterSearcher(int customerId, int projectId, bool hasViewSubjectTreatmentRole, int? outputIntervalGroupId, bool doNotUseIntervals)
        {
            var projectValue = ProjectValueCache.GetValue(projectId);

            var searcher = new ProjectSearcherImpl();
            var variableGroups = ProjectSearcherManager.GetVariableGroups(customerId, projectId, isActiveOnly: false, includeIntervalVariableGroups: !doNotUseIntervals, includeSystemVariableGroups: true);
            var variables = ProjectSearcherManager.GetVariables(customerId, projectId, isActiveOnly: false, isExportableOnly: true, hasViewSubjectTreatmentRole: hasViewSubjectTreatmentRole, includeIntervalVariableGroups: !doNotUseIntervals, includeSystemVariables: true);
            ProjectSearcherManager.RemoveDataCompletionStatusVariable(variables);
            ProjectSearcherManager.RemoveSystemVariablesBasedOnProject(projectValue, variables);

            IList<IntervalsNS.IInterval> intervals = null;
            IList<Intervals.IntervalVariableGroup> iVGs = null;

            // Without intervals, only the Site variable and numeric calculation variables need
            // removing.
            if (doNotUseIntervals)
            {
                variables.RemoveAll(v => (v.VariableId == SystemVariableEnum.Site.IntValue) || (v.VariableType == VariableType.NumericCalculation));
            }
            else
            {
                // With intervals, every interval-category system variable except EncounterDate is
                // removed, along with Site and numeric calculations. This happens even when the
                // lookup below returns no intervals.
                var dsIntervals = IntervalManager.GetIntervalsOrOutputIntervals(projectId, true, outputIntervalGroupId);
                variables.RemoveAll(v => (v.IsSystemVariable && (v.Category == VariableGroupCategory.Interval) && (v.VariableId != SystemVariableEnum.EncounterDate.IntValue)) || (v.VariableId == SystemVariableEnum.Site.IntValue) || (v.VariableType == VariableType.NumericCalculation));

                if (dsIntervals.Count > 0)
                {
                    intervals = dsIntervals.Cast<IntervalsNS.IInterval>().ToList();

                    // Interval-to-group links are loaded only when no output interval group is
                    // given. With an output group, iVGs stays null.
                    if (!outputIntervalGroupId.HasValue)
                        iVGs = IntervalManager.GetIntervalVariableGroups(projectId);
                }
            }
            // The fifth argument is true exactly when an output interval group ID was supplied.
            searcher.SetVariablesAndIntervals(variables, variableGroups, intervals, iVGs, outputIntervalGroupId != null, true);

            if (projectValue.IsMedicationInfoShown)
            {
                var meds = MedicationDAO.GetAllProjectMedications(projectId);
                // intervals is null here when doNotUseIntervals is set or when no intervals were
                // found.
                searcher.SetMedications(meds, intervals);
                var medGroups = MedicationGroupDAO.GetAllProjectMedicationGroups(projectId);
                searcher.SetMedicationGroups(medGroups, intervals);
            }

            return searcher;
        }

        /// <summary>
        /// Works like FilterSearcher, but keeps only Fixed intervals and puts the caller's
        /// dataSetIntervalsInterval in front of them. When no output group is given, it also links
        /// that interval to every variable group found in the interval links.
        /// </summary>
        public static ISearcher CalculatedVariableSearcher(int customerId, int projectId, bool hasViewSubjectTreatmentRole, int? outputIntervalGroupId, Intervals.Interval dataSetIntervalsInterval)
        {
            var projectValue = ProjectValueCache.GetValue(projectId);

            var searcher = new ProjectSearcherImpl();
            var variableGroups = ProjectSearcherManager.GetVariableGroups(customerId, projectId, isActiveOnly: false, includeIntervalVariableGroups: true, includeSystemVariableGroups: true);
            var variables = ProjectSearcherManager.GetVariables(customerId, projectId, isActiveOnly: false, isExportableOnly: true, hasViewSubjectTreatmentRole: hasViewSubjectTreatmentRole, includeIntervalVariableGroups: true, includeSystemVariables: true);
            variables.RemoveAll(v => (v.VariableId == SystemVariableEnum.Site.IntValue) || (v.VariableType == VariableType.NumericCalculation));
            ProjectSearcherManager.RemoveSystemVariablesBasedOnProject(projectValue, variables);

            IList<Intervals.IntervalVariableGroup> iVGs = null;
            IList<IntervalsNS.IInterval> intervals = null;
            var dsIntervals = IntervalManager.GetIntervalsOrOutputIntervals(projectId, false, outputIntervalGroupId);

            if (dsIntervals.Count > 0)
            {
                // Only Fixed intervals are kept, so this list can be empty even when dsIntervals
                // is not.
                intervals = dsIntervals.Where(i => i.IntervalType == IntervalType.Fixed).Cast<IntervalsNS.IInterval>().ToList();

                // Because the list already holds only Fixed intervals, this is true exactly when
                // it is empty, since All is true for an empty list. Example: three non-Fixed
                // intervals give an empty list, and the derived encounter variables are removed.
                if (intervals.All(i => i.IntervalType != IntervalType.Fixed))
                    variables.RemoveAll(v => (v.IsSystemVariable && (v.Category == VariableGroupCategory.Interval) && (DerivedEncounterSystemVariableIds.Contains(v.VariableId))));

                // The insertion comes after the check above, so the extra interval does not affect
                // it. It is added even when no Fixed interval exists, but not when dsIntervals was
                // empty.
                intervals.Insert(0, dataSetIntervalsInterval);

                if (!outputIntervalGroupId.HasValue)
                {
                    iVGs = IntervalManager.GetIntervalVariableGroups(projectId);

                    // ToList takes a snapshot of the IDs, because iVGs is changed inside the loop.
                    // Example: links (I1,G5), (I2,G5) and (I1,G7) give IDs 5 and 7. Inserting each
                    // at index 0 leaves (D,G7) and (D,G5) at the front, where D is the data set
                    // interval.
                    foreach (var uniqueGroupId in iVGs.Select(i => i.VariableGroupId).Distinct().ToList())
                    {
                        var uniqueGroupIdRow = new Intervals.IntervalVariableGroup { IntervalId = dataSetIntervalsInterval.IntervalId, VariableGroupId = uniqueGroupId };
                        iVGs.Insert(0, uniqueGroupIdRow);
                    }
                }
            }

            searcher.SetVariablesAndIntervals(variables, variableGroups, intervals, iVGs, outputIntervalGroupId != null, true);

            if (projectValue.IsMedicationInfoShown)
            {
                var meds = MedicationDAO.GetAllProjectMedications(projectId);
                searcher.SetMedications(meds, intervals);
                var medGroups = MedicationGroupDAO.GetAllProjectMedicationGroups(projectId);
                searcher.SetMedicationGroups(medGroups, intervals);
            }

            return searcher;
        }

        /// <summary>
        /// Uses active, non-interval, non-system variables only, so the treatment role argument has
        /// no effect. The variable groups are not narrowed to match the variables.
        /// </summary>
        public static ISearcher RandomizationSearcher(int customerId, int projectId)
        {
            var searcher = new ProjectSearcherImpl();
            var variableGroups = ProjectSearcherManager.GetVariableGroups(customerId, projectId, isActiveOnly: true, includeIntervalVariableGroups: false, includeSystemVariableGroups: false);
            var variables = ProjectSearcherManager.GetVariables(customerId, projectId, isActiveOnly: true, isExportableOnly: false, hasViewSubjectTreatmentRole: true, includeIntervalVariableGroups: false, includeSystemVariables: false);
            // Only categorical variables remain, and the result is a new list assigned back to
            // variables.
            variables = variables.Where(v => v.VariableType.IsCategorical()).ToList();

            searcher.SetVariablesAndIntervals(variables, variableGroups);
            return searcher;
        }

        /// <summary>
        /// Returns a mutable List, so callers can prune it further with RemoveAll.
        /// </summary>
        private static List<IVariable> GetVariables(int customerId, int projectId, bool isActiveOnly, bool isExportableOnly, bool hasViewSubjectTreatmentRole, bool includeIntervalVariableGroups, bool includeSystemVariables)
        {
            var variables = Variables.VariableManager.GetAllVariablesInProject(customerId, projectId, false, isActiveOnly, isExportableOnly);
            if (!includeIntervalVariableGroups)
            {
                variables = variables.Where(v => v.Category != VariableGroupCategory.Interval).ToList();
            }

            if (includeSystemVariables)
            {
                // AddSystemVariables appends to this same list in place.
                AddSystemVariables(variables, projectId, isExportableOnly, hasViewSubjectTreatmentRole, includeIntervalVariableGroups);
            }
            return variables;
        }

        /// <summary>
        /// Appends the subject, project-subject and, when interval groups are wanted, encounter
        /// system variables. Each set is first filtered by the project's display, export and
        /// randomization settings.
        /// </summary>
        private static void AddSystemVariables(List<IVariable> variables, int projectId, bool isExportableOnly, bool hasViewSubjectTreatmentRole, bool includeIntervalVariableGroups)
        {
            var project = ProjectValueCache.GetValue(projectId);

            var subjectVariables = ProjectSearcherManager.SubjectSystemVariables;

            // Names are dropped when they are not shown at all, or when building an export list
            // and the project forbids name export.
            if (!project.IsSubjectNameShown || (isExportableOnly && !project.IsSubjectNameExportAllowed))
            {
                subjectVariables = subjectVariables.Where(v => !ProjectSearcherManager.NameSystemVariableIds.Contains(v.VariableId));
            }

            // ReferenceId is removed only in the export case, and is kept otherwise.
            if (isExportableOnly && !project.IsReferenceIdExportAllowed)
            {
                subjectVariables = subjectVariables.Where(v => v.VariableId != SystemVariableEnum.ReferenceId.SystemVariableId);
            }

            variables.AddRange(subjectVariables);

            var projectSubjectVariables = ProjectSearcherManager.ProjectSubjectSystemVariables;

            if (isExportableOnly && !project.IsProjectSpecificIdExportAllowed)
            {
                projectSubjectVariables = projectSubjectVariables.Where(v => v.VariableId != SystemVariableEnum.ProjectSpecificId.SystemVariableId);
            }

            // For randomized projects, RandomizationId is hidden when RandomizationManager says
            // so. Treatment name and code are hidden only when the user lacks the treatment role
            // and the manager also hides them. TreatmentDisplayName is never removed in this
            // branch.
            if (project.UseRandomization)
            {
                var variablesToRemove = new List<int>();
                var showRandomizationId = RandomizationManager.ShowRandomizationId(project);
                if (!showRandomizationId)
                {
                    variablesToRemove.Add(SystemVariableEnum.RandomizationId.SystemVariableId);
                }

                if (!hasViewSubjectTreatmentRole && !RandomizationManager.ShowTreatmentNameOrCode(project))
                {
                    variablesToRemove.Add(SystemVariableEnum.TreatmentName.SystemVariableId);
                    variablesToRemove.Add(SystemVariableEnum.TreatmentCode.SystemVariableId);
                }

                // The Where closure captures variablesToRemove and is skipped when the list is
                // empty.
                projectSubjectVariables = variablesToRemove.Count == 0 ? projectSubjectVariables : projectSubjectVariables.Where(v => !variablesToRemove.Contains(v.VariableId));
            }
            else
            {
                // Without randomization, all four randomization-related variables are removed.
                projectSubjectVariables = projectSubjectVariables.Where(v => !ProjectSearcherManager.RandomizationSystemVariableIds.Contains(v.VariableId));
            }

            variables.AddRange(projectSubjectVariables);

            // This follows GetVariableGroups, which adds the encounter group under the same
            // condition.
            if (includeIntervalVariableGroups)
            {
                var systemVariablesEncounterGroup = ProjectSearcherManager.EncounterSystemVariables;
                variables.AddRange(systemVariablesEncounterGroup);
            }
        }

        /// <summary>
        /// Mirrors GetVariables for groups: it loads the project groups, optionally drops interval
        /// ones, then appends the system groups.
        /// </summary>
        private static List<IVariableGroup> GetVariableGroups(int customerId, int projectId, bool isActiveOnly, bool includeIntervalVariableGroups, bool includeSystemVariableGroups)
        {
            var variableGroups = Variables.VariableGroupManager.GetAllVariableGroupsInProject(customerId, projectId, false, isActiveOnly);
            if (!includeIntervalVariableGroups)
            {
                variableGroups = variableGroups.Where(vg => vg.Category != VariableGroupCategory.Interval).ToList();
            }
            if (includeSystemVariableGroups)
            {
                // The system groups are appended on every call and are not checked for duplicates.
                variableGroups.Add(SystemVariableManager.GetVariableGroup(SystemVariableGroupEnum.SubjectVariables));
                variableGroups.Add(SystemVariableManager.GetVariableGroup(SystemVariableGroupEnum.ProjectSubjectVariables));

                if (includeIntervalVariableGroups)
                {
                    variableGroups.Add(SystemVariableManager.GetVariableGroup(SystemVariableGroupEnum.EncounterVariables));
                }
            }
            return variableGroups;
        }

        /// <summary>
        /// Removes the ID and name completion status variables for both project and encounter data.
        /// FilterSearcher is the only caller in this file.
        /// </summary>
        private static void RemoveDataCompletionStatusVariable(List<IVariable> variables)
        {
            variables.RemoveAll(v => v.VariableId == SystemVariableEnum.ProjectVariablesCompletionStatusId.IntValue || v.VariableId == SystemVariableEnum.ProjectVariablesCompletionStatusName.IntValue || v.VariableId == SystemVariableEnum.EncounterVariablesCompletionStatusId.IntValue || v.VariableId == SystemVariableEnum.EncounterVariablesCompletionStatusName.IntValue);
        }

        /// <summary>
        /// Example: with rewards off, both reward point variables go. With screening and enrollment
        /// dates shown but subjects not screened, only ScreeningDate is removed and EnrollmentDate
        /// stays.
        /// </summary>
        private static void RemoveSystemVariablesBasedOnProject(CymeVik.Core.Value.ProjectValue project, List<IVariable> variables)
        {
            if (!project.UseRewards)
            {
                variables.RemoveAll(v => v.VariableId == SystemVariableEnum.EncounterRewardPoints.IntValue || v.VariableId == SystemVariableEnum.RewardPoints.IntValue);
            }
            if (!project.ShowScreeningAndEnrollmentDate)
            {
                variables.RemoveAll(v => v.VariableId == SystemVariableEnum.EnrollmentDate.IntValue || v.VariableId == SystemVariableEnum.ScreeningDate.IntValue);
            }
            else
            {
                if (!project.AreSubjectsScreened)
                {
                    variables.RemoveAll(v => v.VariableId == SystemVariableEnum.ScreeningDate.IntValue);
                }
            }
        }
    }
}
