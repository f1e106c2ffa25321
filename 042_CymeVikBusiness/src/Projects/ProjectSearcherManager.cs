/*
 * Builds the searchers a project screen uses to look up variables, variable groups, intervals and
 * medications, each as a new ProjectSearcherImpl. Each public factory asks GetVariableGroups and
 * GetVariables for the project's groups and variables; these can append system variables taken
 * from static sequences that the static constructor prepares once and that AddSystemVariables
 * filters by the cached project settings. Where the caller needs them, the factory then loads
 * fixed or output intervals with their interval variable groups and passes them all to
 * SetVariablesAndIntervals. Medications and medication groups are set afterwards, and only when
 * the project shows medication info.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using CymeVik.Core.Util;
using CymeVik.Core.Caches;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Util;
using CymeVik.Data.Dao;
using CymeVik.Business.Util;
using CymeVik.Business.Intervals;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.Medications;
using CymeVik.Business.Managers;
using CymeVik.Business.Randomizers;
using CymeVik.Business.Variables;

namespace CymeVik.Business.Projects
{
    /// <summary>
    /// Holds no per-call state: the static fields are set once in the static constructor and only
    /// read afterwards, so every call to a factory works from the same system variable sequences.
    /// </summary>
    public static class ProjectSearcherManager
    {
        /// <summary>
        /// Subject group system variables, wrapped by Cast as a deferred LINQ sequence that is
        /// enumerated again each time AddSystemVariables filters or appends it.
        /// </summary>
        private static readonly IEnumerable<IVariable> SubjectSystemVariables;
        private static readonly IEnumerable<IVariable> ProjectSubjectSystemVariables;
        /// <summary>
        /// Encounter group system variables; they are appended only when interval variable groups
        /// are included.
        /// </summary>
        private static readonly IEnumerable<IVariable> EncounterystemVariables;
        /// <summary>
        /// Randomization and treatment system variable ids, all removed from the project variables
        /// when the project does not use randomization.
        /// </summary>
        private static readonly IList<int> RandomizationSystemVariableIds;
        /// <summary>
        /// Name system variable ids, removed when subject names are hidden or may not be exported.
        /// </summary>
        private static readonly IList<int> NameSystemVariableIds;

        static ProjectSearcherManager()
        {
            RandomizationSystemVariableIds = new List<int>
            {
                SystemVariableEnum.RandomizationId.SystemVariableId,
                SystemVariableEnum.TreatmentCode.SystemVariableId,
                SystemVariableEnum.TreatmentDisplayName.SystemVariableId,
                SystemVariableEnum.TreatmentName.SystemVariableId
            };

            NameSystemVariableIds = new List<int>
            {
                SystemVariableEnum.FirstName.SystemVariableId,
                SystemVariableEnum.MiddleInitial.SystemVariableId,
                SystemVariableEnum.LastName.SystemVariableId
            };

            // Study group variables serve as the project subject variables, without the
            // AllowDoubleDataEntry variable.
            var subjectStateVariables = SystemVariableManager.GetVariableGroup(SystemVariableGroupEnum.Study).Variables;
            var projectSubjectStateVariables = subjectStateVariables.Where(sv => sv.VariableId != SystemVariableEnum.AllowDoubleDataEntry.SystemVariableId);

            SubjectSystemVariables = SystemVariableManager.GetVariableGroup(SystemVariableGroupEnum.Subject).Variables.Cast<IVariable>();
            ProjectSubjectSystemVariables = projectSubjectStateVariables.Cast<IVariable>();
            EncounterystemVariables = SystemVariableManager.GetVariableGroup(SystemVariableGroupEnum.Encounter).Variables.Cast<IVariable>();
        }


        /// <summary>
        /// Returns exportable variables, including interval groups and system variables. Intervals
        /// stay null unless the project has fixed intervals, and medications are set without
        /// intervals.
        /// </summary>
        public static ISearcher DataSetSearcher(int customerId, int projectId, bool hasViewSubjectTreatmentRole)
        {
            var searcher = new ProjectSearcherImpl();

            var varGrps = GetVariableGroups(customerId, projectId, false, true, true);
            var vars = GetVariables(customerId, projectId, false, true, hasViewSubjectTreatmentRole, true, true);

            List<IInterval> intervals = null;
            List<IntervalVariableGroupLimited> intervalVariableGroups = null;
            var fixedIntervals = IntervalManager.GetIntervals(projectId);

            // With no fixed intervals, both intervals and intervalVariableGroups stay null and are
            // passed to the searcher as null.
            if (fixedIntervals.Count > 0)
            {
                intervals = fixedIntervals.Cast<IInterval>().ToList();
                intervalVariableGroups = IntervalManager.GetIntervalVariableGroups(projectId);
            }

            // Both flags are false here, whereas FilterSearcher and CalculatedVariableSearcher
            // pass outputIntervalGroupId.HasValue and true.
            searcher.SetVariablesAndIntervals(vars, varGrps, intervals, intervalVariableGroups, false, false);

            if (ProjectCache.GetValue(projectId).IsMedicationInfoShown)
            {
                var meds = MedicationDAO.GetAllProjectMedications(projectId);
                searcher.SetMedications(meds, null);

                var medGroups = MedicationGroupDAO.GetAllProjectMedicationGroups(projectId);
                searcher.SetMedicationGroups(medGroups, null);
            }

            return searcher;
        }


        /// <summary>
        /// Uses only the customer's universal subject variables and their groups, with no system
        /// variables, intervals or medications.
        /// </summary>
        public static ISearcher UniversalSubjectVariableSearcher(int customerId, int projectId)
        {
            var usvGrps = Managers.VariableGroupManager.GetUniversalSubjectVariableGroups(customerId);
            var usvs = Managers.VariableManager.GetUniversalSubjectVariables(customerId, projectId);

            var searcher = new ProjectSearcherImpl();
            searcher.SetVariablesAndIntervals(usvs, usvGrps, null, null, false, false);

            return searcher;
        }


        /// <summary>
        /// Setting doNotUseIntervals removes interval variable groups, the Encounter system
        /// variables and all intervals at once. If outputIntervalGroupId is given, the intervals
        /// come from that output group, and no interval variable groups are loaded.
        /// </summary>
        public static ISearcher FilterSearcher(int customerId, int projectId, bool hasViewSubjectTreatmentRole, int? outputIntervalGroupId, bool doNotUseIntervals)
        {
            var searcher = new ProjectSearcherImpl();

            var varGrps = GetVariableGroups(customerId, projectId, false, !doNotUseIntervals, true);
            var vars = GetVariables(customerId, projectId, false, true, hasViewSubjectTreatmentRole, !doNotUseIntervals, true);
            // The Site system variable and numeric calculation variables are left out of filters.
            vars.RemoveAll(v => v.VariableId == SystemVariableEnum.Site.IntValue || v.VariableType == VariableType.NUMERIC_CALCULATION);

            List<IInterval> intervals = null;
            List<IntervalVariableGroupLimited> intervalVariableGroups = null;

            if (!doNotUseIntervals)
            {
                var fixedIntervalsOrOutputIntervals = IntervalManager.GetFixedIntervalsOrOutputIntervals(projectId, outputIntervalGroupId);

                if (fixedIntervalsOrOutputIntervals.Count > 0)
                {
                    intervals = fixedIntervalsOrOutputIntervals.Cast<IInterval>().ToList();

                    // Interval variable groups belong to fixed intervals, so none are loaded when
                    // output intervals are in use.
                    if (!outputIntervalGroupId.HasValue)
                    {
                        intervalVariableGroups = IntervalManager.GetIntervalVariableGroups(projectId);
                    }
                }
            }

            searcher.SetVariablesAndIntervals(vars, varGrps, intervals, intervalVariableGroups, outputIntervalGroupId.HasValue, true);

            if (ProjectCache.GetValue(projectId).IsMedicationInfoShown)
            {
                var meds = MedicationDAO.GetAllProjectMedications(projectId);
                // Medications get the same interval list as the variables, and that list is null
                // when intervals are not used.
                searcher.SetMedications(meds, intervals);

                var medGroups = MedicationGroupDAO.GetAllProjectMedicationGroups(projectId);
                searcher.SetMedicationGroups(medGroups, intervals);
            }

            return searcher;
        }

        /// <summary>
        /// Works like FilterSearcher with intervals always on, and puts dataSetIntervalsInterval
        /// ahead of the loaded intervals as an extra first interval.
        /// </summary>
        public static ISearcher CalculatedVariableSearcher(int customerId, int projectId, bool hasViewSubjectTreatmentRole, int? outputIntervalGroupId, Interval dataSetIntervalsInterval)
        {
            var searcher = new ProjectSearcherImpl();

            var varGrps = GetVariableGroups(customerId, projectId, false, true, true);
            var vars = GetVariables(customerId, projectId, false, true, hasViewSubjectTreatmentRole, true, true);
            vars.RemoveAll(v => v.VariableId == SystemVariableEnum.Site.IntValue || v.VariableType == VariableType.NUMERIC_CALCULATION);

            List<IntervalVariableGroupLimited> intervalVariableGroups = null;
            List<IInterval> intervals = null;
            var fixedIntervalsOrOutputIntervals = IntervalManager.GetFixedIntervalsOrOutputIntervals(projectId, outputIntervalGroupId);

            if (fixedIntervalsOrOutputIntervals.Count > 0)
            {
                // Done only when intervals exist, so a project with no fixed or output intervals
                // gets null intervals and no data-set interval. For example, loaded intervals [A,
                // B] become [D, A, B], where D is dataSetIntervalsInterval.
                fixedIntervalsOrOutputIntervals.Insert(0, dataSetIntervalsInterval);
                intervals = fixedIntervalsOrOutputIntervals.Cast<IInterval>().ToList();

                if (!outputIntervalGroupId.HasValue)
                {
                    intervalVariableGroups = IntervalManager.GetIntervalVariableGroups(projectId);

                    // ToList materializes the distinct group ids before the loop, because the loop
                    // inserts into intervalVariableGroups, which the Select reads from. For
                    // example, pairs (A,g1), (B,g1), (A,g2) give ids g1, g2, and after the loop
                    // the list starts with (D,g2), (D,g1), since each pair is inserted at index 0.
                    var enteredIntervalVariableGroupIds = intervalVariableGroups.Select(i => i.VariableGroupId).Distinct().ToList();
                    foreach (var varGrpId in enteredIntervalVariableGroupIds)
                    {
                        intervalVariableGroups.Insert(0, new IntervalVariableGroupLimited(dataSetIntervalsInterval.IntervalId, varGrpId));
                    }
                }
            }

            searcher.SetVariablesAndIntervals(vars, varGrps, intervals, intervalVariableGroups, outputIntervalGroupId.HasValue, true);

            if (ProjectCache.GetValue(projectId).IsMedicationInfoShown)
            {
                var meds = MedicationDAO.GetAllProjectMedications(projectId);
                searcher.SetMedications(meds, intervals);

                var medGroups = MedicationGroupDAO.GetAllProjectMedicationGroups(projectId);
                searcher.SetMedicationGroups(medGroups, intervals);
            }

            return searcher;
        }

        /// <summary>
        /// Uses only active project variables without interval groups or system variables, then
        /// keeps only the categorical ones. The true passed for the treatment role has no effect,
        /// because system variables are not added.
        /// </summary>
        public static ISearcher RandomizationSearcher(int customerId, int projectId)
        {
            var searcher = new ProjectSearcherImpl();

            var varGrps = GetVariableGroups(customerId, projectId, true, false, false);
            var vars = GetVariables(customerId, projectId, true, false, true, false, false);
            vars = vars.Where(v => v.VariableType.IsCategorical()).ToList();

            searcher.SetVariablesAndIntervals(vars, varGrps, null, null, false, false);

            return searcher;
        }

        /// <summary>
        /// Returns a List so that callers can RemoveAll from it. Variables in the Interval category
        /// are dropped unless interval groups are included.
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
                AddSystemVariables(variables, projectId, isExportableOnly, hasViewSubjectTreatmentRole, includeIntervalVariableGroups);
            }

            return variables;
        }

        /// <summary>
        /// Appends to the caller's list in a fixed order: subject variables, then project subject
        /// variables, then Encounter variables.
        /// </summary>
        private static void AddSystemVariables(List<IVariable> variables, int projectId, bool isExportableOnly, bool hasViewSubjectTreatmentRole, bool includeIntervalVariableGroups)
        {
            var projectBean = ProjectCache.GetValue(projectId);

            var subjVars = SubjectSystemVariables;

            // Names are removed when the project hides them, or when only exportable variables are
            // wanted and name export is not allowed.
            if (!projectBean.IsSubjectNameShown || (isExportableOnly && !projectBean.IsSubjectNameExportAllowed))
            {
                subjVars = subjVars.Where(v => !NameSystemVariableIds.Contains(v.VariableId));
            }

            if (isExportableOnly && !projectBean.IsReferenceIdExportAllowed)
            {
                subjVars = subjVars.Where(v => v.VariableId != SystemVariableEnum.ReferenceId.SystemVariableId);
            }

            variables.AddRange(subjVars);

            var projVars = ProjectSubjectSystemVariables;

            if (isExportableOnly && !projectBean.IsProjectSpecificIdExportAllowed)
            {
                projVars = projVars.Where(v => v.VariableId != SystemVariableEnum.ProjectSpecificId.SystemVariableId);
            }

            // With randomization, the randomization id is removed when the subject treatment code
            // is not shown. Treatment name and code are removed only if the caller lacks the role
            // and the project does not show them. TreatmentDisplayName stays in this branch.
            if (projectBean.UseRandomization)
            {
                var variablesToRemove = new List<int>();

                if (!RandomizationManager.ShowSubjectTreatmentCode(projectBean))
                {
                    variablesToRemove.Add(SystemVariableEnum.RandomizationId.SystemVariableId);
                }

                if (!hasViewSubjectTreatmentRole && !RandomizationManager.ShowTreatmentNameOrCode(projectBean))
                {
                    variablesToRemove.Add(SystemVariableEnum.TreatmentName.SystemVariableId);
                    variablesToRemove.Add(SystemVariableEnum.TreatmentCode.SystemVariableId);
                }

                // The extra Where is skipped when nothing is to be removed.
                projVars = variablesToRemove.Count == 0 ? projVars : projVars.Where(v => !variablesToRemove.Contains(v.VariableId));
            }
            else
            {
                // Without randomization, all four randomization ids are removed, including
                // TreatmentDisplayName.
                projVars = projVars.Where(v => !RandomizationSystemVariableIds.Contains(v.VariableId));
            }

            variables.AddRange(projVars);

            if (includeIntervalVariableGroups)
            {
                variables.AddRange(EncounterystemVariables);
            }
        }

        /// <summary>
        /// The system groups are appended after the project's groups as Subject, then Study, then
        /// Encounter. Encounter is added only when interval groups are included, which matches the
        /// variables that AddSystemVariables adds.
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
                variableGroups.Add(SystemVariableManager.GetVariableGroup(SystemVariableGroupEnum.Subject));
                variableGroups.Add(SystemVariableManager.GetVariableGroup(SystemVariableGroupEnum.Study));

                if (includeIntervalVariableGroups)
                {
                    variableGroups.Add(SystemVariableManager.GetVariableGroup(SystemVariableGroupEnum.Encounter));
                }
            }

            return variableGroups;
        }
    }
}
