/*
 * Holds a project's medications, medication groups, variables and variable groups as in-memory
 * search entries, and answers id lookups and text-filter queries against them. The internal
 * setters build the entries. Each medication or medication group gets one exposure entry, plus one
 * dose entry per interval or a single dose entry when there are no intervals. Variables in
 * interval-category groups can be expanded into one entry per interval. Interval state is set by
 * the first setter call that passes a non-null interval list and is kept after that. When a
 * backing list is unset, finders return null, a shared empty list or the stored list, depending on
 * the method.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.MedicationsNS;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Text;
using CymeVik.Common.Core.Utils;
using CymeVik.Business.Intervals;

namespace CymeVik.Business.Projects
{
    public class ProjectSearcherImpl : ISearcher
    {
        /// <summary>
        /// Shared by every instance and returned whenever a backing list is unset, so callers of
        /// those finders receive the same list object each time.
        /// </summary>
        private static readonly List<ISearcherEntity> EmptySearchEntityList = new List<ISearcherEntity>();
        private static readonly List<IInterval> EmptyIntervalList = new List<IInterval>();
        private static readonly List<IVariableGroup> EmptyVariableGroupList = new List<IVariableGroup>();

        /// <summary>
        /// Keyed by IntervalId and built from the same list as Intervals; it stays null when that
        /// list was null or empty.
        /// </summary>
        public Dictionary<int, IInterval> IntervalDictionary { get; private set; }
        public IList<IInterval> Intervals { get; private set; }
        public IList<IntervalVariableGroup> IntervalVariableGroups { get; private set; }
        /// <summary>
        /// Dose lists hold one entry per medication (group) per interval; exposure lists hold one
        /// entry per medication (group).
        /// </summary>
        public List<ISearcherEntity> MedicationGroupsDose { get; internal set; }
        public List<ISearcherEntity> MedicationGroupsExposure { get; internal set; }
        public List<ISearcherEntity> MedicationsDose { get; internal set; }
        public List<ISearcherEntity> MedicationsExposure { get; internal set; }
        public List<IVariableGroup> VariableGroups { get; set; }
        /// <summary>
        /// A single variable can appear here several times, once per interval, when the setter was
        /// asked to expand interval variables.
        /// </summary>
        public List<ISearcherEntity> Variables { get; set; }


        public List<IVariableGroup> FindAllVariableGroups()
        {
            return VariableGroups;
        }

        public List<ISearcherEntity> FindAllVariables()
        {
            return Variables;
        }

        /// <summary>
        /// Returns "" when no intervals were ever set, but null when intervals exist and the id is
        /// not among them.
        /// </summary>
        public string FindIntervalName(int intervalId)
        {
            if (IntervalDictionary == null) return "";
            IInterval interval;
            return IntervalDictionary.TryGetValue(intervalId, out interval) ? interval.IntervalName : null;
        }


        /// <summary>
        /// SingleOrDefault throws InvalidOperationException if more than one exposure entry shares
        /// the id.
        /// </summary>
        public ISearcherEntity FindMedicationGroupExposure(int medicationGroupId)
        {
            if (MedicationGroupsExposure != null)
            {
                return MedicationGroupsExposure.SingleOrDefault(
                    m => m.EntityId == medicationGroupId);
            }
            return null;
        }

        /// <summary>
        /// Returns the stored list itself, or null if unset, unlike the filtering overload, which
        /// returns a new list or the shared empty one.
        /// </summary>
        public List<ISearcherEntity> FindMedicationGroupExposures()
        {
            return MedicationGroupsExposure;
        }

        /// <summary>
        /// TextSearcher checks each entry's Name, Description and Code; isAndFilter is passed
        /// straight through to it.
        /// </summary>
        public List<ISearcherEntity> FindMedicationGroupExposures(string filter, bool isAndFilter)
        {
            if (MedicationGroupsExposure == null) return EmptySearchEntityList;
            var ts = new TextSearcher(filter, isAndFilter);
            return MedicationGroupsExposure.Where(mg => ts.IsMatch(mg.Name, mg.Description, mg.Code)).ToList();
        }

        /// <summary>
        /// Both ids are needed because each medication group has one dose entry per interval, all
        /// carrying the same EntityId.
        /// </summary>
        public ISearcherEntity FindMedicationGroupDose(int medicationGroupId, int intervalId)
        {
            if (MedicationGroupsDose != null)
            {
                return MedicationGroupsDose.SingleOrDefault(
                    m => m.EntityId == medicationGroupId && m.IntervalId == intervalId);
            }
            return null;
        }

        public List<ISearcherEntity> FindMedicationGroupDoses()
        {
            return MedicationGroupsDose;
        }

        public List<ISearcherEntity> FindMedicationGroupDoses(string filter, bool isAndFilter)
        {
            if (MedicationGroupsDose == null) return EmptySearchEntityList;
            var ts = new TextSearcher(filter, isAndFilter);
            return MedicationGroupsDose.Where(mg => ts.IsMatch(mg.Name, mg.Description, mg.Code)).ToList();
        }

        /// <summary>
        /// Same pairing as group doses: the medication id alone is not unique across the
        /// per-interval dose entries.
        /// </summary>
        public ISearcherEntity FindMedicationDose(int medicationId, int intervalId)
        {
            if (MedicationsDose != null)
            {
                return MedicationsDose.SingleOrDefault(
                    m => m.EntityId == medicationId && m.IntervalId == intervalId);
            }
            return null;
        }

        public List<ISearcherEntity> FindMedicationDoses()
        {
            return MedicationsDose;
        }

        public List<ISearcherEntity> FindMedicationDoses(string filter, bool isAndFilter)
        {
            if (MedicationsDose == null) return EmptySearchEntityList;
            var ts = new TextSearcher(filter, isAndFilter);
            return MedicationsDose.Where(m => ts.IsMatch(m.Name, m.Description, m.Code)).ToList();
        }

        public ISearcherEntity FindMedicationExposure(int medicationId)
        {
            if (MedicationsExposure != null)
            {
                return MedicationsExposure.SingleOrDefault(
                    m => m.EntityId == medicationId);
            }
            return null;
        }

        public List<ISearcherEntity> FindMedicationExposures()
        {
            return MedicationsExposure;
        }

        public List<ISearcherEntity> FindMedicationExposures(string filter, bool isAndFilter)
        {
            if (MedicationsExposure == null) return EmptySearchEntityList;
            var ts = new TextSearcher(filter, isAndFilter);
            return MedicationsExposure.Where(m => ts.IsMatch(m.Name, m.Description, m.Code)).ToList();
        }

        /// <summary>
        /// A null intervalId means any interval matches.
        /// </summary>
        public ISearcherEntity FindVariable(int variableId, int? intervalId)
        {
            if (Variables != null)
            {
                // Interval-expanded variables share the same EntityId, so without an interval id
                // the first matching entry is returned.
                return Variables.FirstOrDefault(
                    v => v.EntityId == variableId &&
                         (!intervalId.HasValue || v.IntervalId == intervalId.Value));
            }
            return null;
        }

        public IVariableGroup FindVariableGroup(int variableGroupId)
        {
            if (VariableGroups != null)
            {
                return VariableGroups.SingleOrDefault(
                    vg => vg.VariableGroupId == variableGroupId);
            }
            return null;
        }

        /// <summary>
        /// Unlike the text-filter overload, this returns null rather than an empty list when no
        /// groups are set; matches are sorted by DisplayOrder.
        /// </summary>
        public List<IVariableGroup> FindVariableGroups(VariableGroupCategory category)
        {
            if (VariableGroups != null)
            {
                return VariableGroups.Where(vg => vg.Category == category).OrderBy(vg => vg.DisplayOrder).ToList();
            }
            return null;
        }

        /// <summary>
        /// Groups are matched on name and description only, since groups have no code passed to the
        /// searcher.
        /// </summary>
        public List<IVariableGroup> FindVariableGroups(string filter, bool isAndFilter)
        {
            if (VariableGroups == null) return EmptyVariableGroupList;
            var ts = new TextSearcher(filter, isAndFilter);
            return VariableGroups.Where(vg => ts.IsMatch(vg.VariableGroupName, vg.Description)).OrderBy(
                    vg => vg.DisplayOrder).ToList();
        }

        /// <summary>
        /// With a group id, the entries are those whose ParentEntityId equals it, already sorted,
        /// and an empty list comes back when Variables is unset. Without one, null comes back when
        /// Variables is unset.
        /// </summary>
        public List<ISearcherEntity> FindVariables(int? variableGroupId, string filter, bool isAndFilter)
        {
            var list = variableGroupId.HasValue ? FindVariablesByVariableGroupId(variableGroupId.Value) : Variables;
            return list == null ? null : FindVariables(list, filter, isAndFilter);
        }

        /// <summary>
        /// Requires Variables to be set, since Where is called on it directly.
        /// </summary>
        public List<ISearcherEntity> FindVariablesByCategory(VariableGroupCategory category, string filter, bool isAndFilter)
        {
            return FindVariables(Variables.Where(v => v.Category == category).ToList(), filter, isAndFilter);
        }

        /// <summary>
        /// A null or negative group id yields every known interval id, which requires
        /// IntervalDictionary to be set. Otherwise, ids come from the interval-group mapping and
        /// are evaluated lazily. For example, a mapping with (group 5, interval 2) and (group 5,
        /// interval 7) yields 2 and 7 for group 5.
        /// </summary>
        public IEnumerable<int> GetIntervalIds(int? variableGroupId)
        {
            return !variableGroupId.HasValue || variableGroupId < 0
                            ? IntervalDictionary.Keys
                            : IntervalVariableGroups.Where(ivg => ivg.VariableGroupId == variableGroupId.Value).Select(
                                ivg => ivg.IntervalId);
        }

        /// <summary>
        /// Example: 2 groups and 3 intervals give exposure entries numbered 1 and 2 and dose
        /// entries numbered 1 to 6, with each group's dose entries tied to one of the intervals in
        /// order. With no intervals, each group gets a single dose entry without interval data.
        /// </summary>
        internal void SetMedicationGroups(IList<IMedicationGroup> medicationGroups, IList<IInterval> intervals)
        {
            // Intervals and IntervalIds are optional
            SetIntervalPropertiesIfNull(intervals);

            // iIdCounter numbers dose entries across all groups and mIdCounter numbers exposure
            // entries, so the two sequences are independent.
            var iIdCounter = 1;
            var mIdCounter = 1;
            var dose = new List<ISearcherEntity>();
            var exposure = new List<ISearcherEntity>();

            foreach (var med in medicationGroups)
            {
                var e = new SearcherEntityImpl(med, mIdCounter++, VariableType.Numeric, false, VariableGroupCategory.Subject,0,0);
                exposure.Add(e);

                // Branches on the intervals argument, not on the Intervals property, so passing no
                // intervals here gives interval-less dose entries even if Intervals was set
                // earlier.
                if (intervals == null || intervals.Count == 0)
                {
                    var d = new SearcherEntityImpl(med, iIdCounter++, VariableType.Numeric, false, VariableGroupCategory.Interval, 0, 0);
                    dose.Add(d);
                    continue;
                }

                foreach (var interval in intervals)
                {
                    // Only intervals whose id counts as persisted get a duration in days converted
                    // from their target and time unit; the others carry int.MinValue instead.
                    var duration = EntityIdManager.IsIdForPersistedEntity(interval.IntervalId)
                        ? TimeUnitUtils.ConvertToDays(interval.Target, interval.TargetTimeUnit)
                        : int.MinValue;
                    var d = new SearcherEntityImpl(med, iIdCounter++, VariableType.Numeric, false, VariableGroupCategory.Interval, 0, 0, "",
                                                   interval.IntervalId, interval.IntervalName, duration);
                    dose.Add(d);
                }
            }

            MedicationGroupsDose = dose;
            MedicationGroupsExposure = exposure;
        }

        /// <summary>
        /// Builds the same exposure and dose layout as SetMedicationGroups, for individual
        /// medications.
        /// </summary>
        internal void SetMedications(List<IMedication> medications, IList<IInterval> intervals)
        {
            // Intervals and IntervalIds are optional
            SetIntervalPropertiesIfNull(intervals);

            var iIdCounter = 1;
            var mIdCounter = 1;
            var dose = new List<ISearcherEntity>();
            var exposure = new List<ISearcherEntity>();

            foreach (var med in medications)
            {
                var e = new SearcherEntityImpl(med, mIdCounter++, VariableType.Numeric, false, VariableGroupCategory.Subject, 0,
                                               0);
                exposure.Add(e);

                if (intervals == null || intervals.Count == 0)
                {
                    var d = new SearcherEntityImpl(med, iIdCounter++, VariableType.Numeric, false, VariableGroupCategory.Interval, 0, 0);
                    dose.Add(d);
                    continue;
                }

                foreach (var interval in intervals)
                {
                    var duration = EntityIdManager.IsIdForPersistedEntity(interval.IntervalId)
                        ? TimeUnitUtils.ConvertToDays(interval.Target, interval.TargetTimeUnit)
                        : int.MinValue;
                    var d = new SearcherEntityImpl(med, iIdCounter++, VariableType.Numeric, false, VariableGroupCategory.Interval, 0, 0, "",
                                                   interval.IntervalId, interval.IntervalName, duration);
                    dose.Add(d);
                }
            }

            MedicationsDose = dose;
            MedicationsExposure = exposure;
        }

        internal void SetVariablesAndIntervals(List<IVariable> variables, List<IVariableGroup> variableGroups,
                                               IList<IInterval> intervals, 
                                               IList<IntervalVariableGroup> intervalVariableGroups, 
                                               bool usesOutputIntervals, 
                                               bool addIntervalsToEachVariable) 
        {
            // Without output intervals, the mapping is the only way to know which intervals belong
            // to which variable group, so a non-empty interval list needs it.
            if (intervals != null && intervals.Count > 0 && !usesOutputIntervals && intervalVariableGroups == null)
                throw new Exception(
                    "If not using Output Intervals and have a list of intervals, must provide Interval Variable Groups");

            // Intervals are optional - used only for analysis stuff
            SetIntervalPropertiesIfNull(intervals);
            IntervalVariableGroups = intervalVariableGroups;
            // A copy is taken because interval groups without intervals are removed below, and
            // that must not change the caller's list.
            VariableGroups = new List<IVariableGroup>(variableGroups);
            var searcherVariables = new List<ISearcherEntity>();
            // Caches the interval list per variable group id so that GetIntervalsForVariableGroup
            // runs once per group rather than once per variable.
            var dictionary = new Dictionary<int, IList<IInterval>>();

            foreach (var variable in variables)
            {
                var variableGroupId = variable.VariableGroupId;
                // Every variable's group id must be present in variableGroups: a missing group
                // leaves this null, and it is dereferenced below.
                var variableGroup = variableGroups.FirstOrDefault(vg => vg.VariableGroupId == variableGroupId);
                IList<IInterval> intvls;

                if (!dictionary.TryGetValue(variableGroupId, out intvls))
                {
                    intvls = GetIntervalsForVariableGroup(variableGroup, usesOutputIntervals);
                    dictionary.Add(variableGroupId, intvls);
                }

                // The group is dropped from VariableGroups along with all of its variables. Later
                // variables of the same group repeat the Remove, which then finds nothing to
                // remove.
                if (variableGroup.Category == VariableGroupCategory.Interval && intvls.Count == 0)
                {
                    // Some interval-based variable groups have variables, but no intervals - skip it
                    VariableGroups.Remove(variableGroup);
                    continue;
                }

                // Example: an interval-group variable with 3 intervals yields 3 entries that share
                // the variable's data but carry different interval ids, names and durations.
                if (addIntervalsToEachVariable && variableGroup.Category == VariableGroupCategory.Interval)
                {
                    foreach (var interval in intvls)
                    {
                        var duration = EntityIdManager.IsIdForPersistedEntity(interval.IntervalId)
                            ? TimeUnitUtils.ConvertToDays(interval.Target, interval.TargetTimeUnit)
                            : int.MinValue;

                        var v = new SearcherEntityImpl(variable, variable.DisplayOrder, variable.VariableType,
                                                       variable.IsSystemVariable, variableGroup.Category,
                                                       variableGroup.VariableGroupId,
                                                       variableGroup.DisplayOrder, variableGroup.VariableGroupName,
                                                       interval.IntervalId, interval.IntervalName, duration);
                        searcherVariables.Add(v);
                    }
                }
                else
                {
                    // Non-interval variables, and interval variables when expansion is off, get a
                    // single entry with a null interval id and a zero duration.
                    var v = new SearcherEntityImpl(variable, variable.DisplayOrder, variable.VariableType,
                                                   variable.IsSystemVariable, variableGroup.Category,
                                                   variableGroup.VariableGroupId,
                                                   variableGroup.DisplayOrder, variableGroup.VariableGroupName, null, "",
                                                   0);
                    searcherVariables.Add(v);
                }
            }

            Variables = searcherVariables;
        }

        /// <summary>
        /// Leaves all interval state untouched, and silently skips variables whose group is not in
        /// the list instead of failing.
        /// </summary>
        internal void SetVariablesAndIntervals(IEnumerable<IVariable> variables, List<IVariableGroup> variableGroups)
        {
            VariableGroups = new List<IVariableGroup>(variableGroups);
            var searcherVariables = new List<ISearcherEntity>();

            foreach (var variable in variables)
            {
                var variableGroupId = variable.VariableGroupId;
                var variableGroup = variableGroups.FirstOrDefault(vg => vg.VariableGroupId == variableGroupId);

                if (variableGroup != null)
                {
                    var v = new SearcherEntityImpl(variable, variable.DisplayOrder, variable.VariableType, variable.IsSystemVariable,
                                    variableGroup.Category, variableGroup.VariableGroupId,
                                    variableGroup.DisplayOrder, variableGroup.VariableGroupName, null, "", 0);
                    searcherVariables.Add(v);
                }
            }

            Variables = searcherVariables;
        }


        /// <summary>
        /// An empty or null filter returns the input list itself in its existing order; a non-empty
        /// filter returns a new list sorted by DisplayOrder.
        /// </summary>
        private static List<ISearcherEntity> FindVariables(List<ISearcherEntity> variables, string filter, bool isAndFilter)
        {
            if (variables == null) return EmptySearchEntityList;
            if (String.IsNullOrEmpty(filter)) return variables;

            var ts = new TextSearcher(filter, isAndFilter);
            return
                variables.Where(v => ts.IsMatch(v.Name, v.Description, v.Code)).OrderBy(v => v.DisplayOrder).
                    ToList();
        }

        private List<ISearcherEntity> FindVariablesByVariableGroupId(int variableGroupId)
        {
            return Variables != null
                    ? Variables.Where(v => v.ParentEntityId == variableGroupId).OrderBy(v => v.DisplayOrder).ToList()
                    : EmptySearchEntityList;
        }

        /// <summary>
        /// Returns empty for non-interval groups or when no intervals are set, and returns all
        /// intervals for output-interval projects or system groups. Otherwise, it follows the
        /// mapping. For example, with the mapping giving intervals 1 and 4 for the group and the
        /// dictionary holding 1, 2 and 3, only interval 1 is returned.
        /// </summary>
        private IList<IInterval> GetIntervalsForVariableGroup(IVariableGroup variableGroup, bool usesOutputIntervals)
        {
            if (variableGroup.Category != VariableGroupCategory.Interval)
                return EmptyIntervalList;

            if (Intervals == null || Intervals.Count == 0)
                return EmptyIntervalList;

            var variableGroupId = variableGroup.VariableGroupId;
            // Returns the shared Intervals list itself rather than a copy.
            if (usesOutputIntervals || VariableUtils.IsSystemVariableGroup(variableGroupId)) return Intervals;

            var list = new List<IInterval>();

            foreach (var ivg in IntervalVariableGroups.Where(ivg => ivg.VariableGroupId == variableGroupId))
            {
                var intervalId = ivg.IntervalId;
                IInterval interval;
                // Mapped interval ids that are not in the dictionary are skipped rather than
                // treated as errors.
                if (IntervalDictionary.TryGetValue(intervalId, out interval))
                {
                    list.Add(interval);
                }
            }

            return list;
        }

        /// <summary>
        /// Once Intervals is non-null, interval lists passed to later setter calls are ignored
        /// here. A null first call leaves Intervals unset, so a later call can still set it.
        /// </summary>
        private void SetIntervalPropertiesIfNull(IList<IInterval> intervals)
        {
            if (Intervals != null) return;

            Intervals = intervals;
            IntervalDictionary = intervals == null || intervals.Count == 0
                                     ? null
                                     : intervals.ToDictionary(i => i.IntervalId);
        }
    }


}
