/*
 * Holds a project's intervals, variable groups, variables and medication entities in memory, and
 * answers id lookups and text-filtered searches over them. The internal Set methods fill the lists
 * by wrapping source records in SearcherEntityImpl objects. Dose entries, and survey-question
 * variables when requested, are expanded once per interval. Intervals and IntervalDictionary are
 * shared state, fixed by whichever Set method runs first. The Find methods only read the lists: id
 * lookups return null when a list is unset, while most filter searches return a shared empty list.
 */
using System;
using System.CodeDom;
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.Medications;
using CymeVik.Business.Intervals;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.Projects {
	public class ProjectSearcherImpl : ISearcher {

		/// <summary>
		/// These empty lists are shared by every instance and returned directly by several methods,
		/// so callers must not add to them.
		/// </summary>
		private static readonly List<IInterval> EmptyIntervalList = new List<IInterval>();
		private static readonly List<ISearcherEntity> EmptySearchEntityList = new List<ISearcherEntity>();
		private static readonly List<IVariableGroup> EmptyVariableGroupList = new List<IVariableGroup>();

		/// <summary>
		/// Keyed by IntervalId, and null when no intervals were supplied. GetIntervalIds reads its
		/// Keys when called without a group id, so it must be set in that case.
		/// </summary>
		public Dictionary<int, IInterval> IntervalDictionary { get; private set; }
		public List<IInterval> Intervals { get; private set; }
		/// <summary>
		/// Links interval ids to variable group ids. It is consulted only when output intervals are
		/// not in use and the group is not a system group.
		/// </summary>
		public List<IntervalVariableGroupLimited> IntervalVariableGroups { get; private set; }
		public List<ISearcherEntity> MedicationGroupsDose { get; internal set; }
		public List<ISearcherEntity> MedicationGroupsExposure { get; internal set; }
		public List<ISearcherEntity> MedicationsDose { get; internal set; }
		public List<ISearcherEntity> MedicationsExposure { get; internal set; }
		public List<IVariableGroup> VariableGroups { get; set; }
		public List<ISearcherEntity> Variables { get; set; }


		public List<IVariableGroup> FindAllVariableGroups() {
			return VariableGroups;
		}

		public List<ISearcherEntity> FindAllVariables() {
			return Variables;
		}

		/// <summary>
		/// An interval-less project gives an empty string, while an unknown id in a project that
		/// has intervals gives null, so the two cases differ.
		/// </summary>
		public string FindIntervalName(int intervalId) {
			if (IntervalDictionary == null) {
				return "";
			}
			IInterval interval;
			if (!IntervalDictionary.TryGetValue(intervalId, out interval)) {
				return null;
			}
			return interval.IntervalName;
		}

		/// <summary>
		/// SingleOrDefault throws InvalidOperationException if more than one entry carries the same
		/// id.
		/// </summary>
		public ISearcherEntity FindMedicationGroupExposure(int medicationGroupId) {
			if (MedicationGroupsExposure != null) {
				return
					MedicationGroupsExposure.Where(m => m.EntityId == medicationGroupId).SingleOrDefault();
			}
			return null;
		}

		public List<ISearcherEntity> FindMedicationGroupExposures() {
			return MedicationGroupsExposure;
		}

		/// <summary>
		/// Name, description and code are all passed to the TextSearcher. The result is a new list,
		/// or the shared empty list when no groups are loaded.
		/// </summary>
		public List<ISearcherEntity> FindMedicationGroupExposures(string filter, bool isAndFilter) {
			if (MedicationGroupsExposure == null) {
				return EmptySearchEntityList;
			}
			var searcher = new TextSearcher(filter, isAndFilter);
			return MedicationGroupsExposure.Where(mg => searcher.IsMatch(mg.Name, mg.Description, mg.Code)).ToList();
		}

		/// <summary>
		/// Entries built without intervals carry a null IntervalId, so no integer intervalId
		/// matches them here.
		/// </summary>
		public ISearcherEntity FindMedicationGroupDose(int medicationGroupId, int intervalId) {
			if (MedicationGroupsDose != null) {
				return
					MedicationGroupsDose.Where(m => m.EntityId == medicationGroupId && m.IntervalId == intervalId).SingleOrDefault();
			}
			return null;
		}

		public List<ISearcherEntity> FindMedicationGroupDoses() {
			return MedicationGroupsDose;
		}

		public List<ISearcherEntity> FindMedicationGroupDoses(string filter, bool isAndFilter) {
			if (MedicationGroupsDose == null) {
				return EmptySearchEntityList;
			}
			var searcher = new TextSearcher(filter, isAndFilter);
			return MedicationGroupsDose.Where(mg => searcher.IsMatch(mg.Name, mg.Description, mg.Code)).ToList();
		}

		public ISearcherEntity FindMedicationDose(int medicationId, int intervalId) {
			if (MedicationsDose != null) {
				return
					MedicationsDose.Where(m => m.EntityId == medicationId && m.IntervalId == intervalId).SingleOrDefault();
			}
			return null;
		}

		public List<ISearcherEntity> FindMedicationDoses() {
			return MedicationsDose;
		}

		public List<ISearcherEntity> FindMedicationDoses(string filter, bool isAndFilter) {
			if (MedicationsDose == null) {
				return EmptySearchEntityList;
			}
			var searcher = new TextSearcher(filter, isAndFilter);
			return MedicationsDose.Where(m => searcher.IsMatch(m.Name, m.Description, m.Code)).ToList();
		}

		public ISearcherEntity FindMedicationExposure(int medicationId) {
			if (MedicationsExposure != null) {
				return
					MedicationsExposure.Where(m => m.EntityId == medicationId).SingleOrDefault();
			}
			return null;
		}

		public List<ISearcherEntity> FindMedicationExposures() {
			return MedicationsExposure;
		}

		public List<ISearcherEntity> FindMedicationExposures(string filter, bool isAndFilter) {
			if (MedicationsExposure == null) {
				return EmptySearchEntityList;
			}
			var searcher = new TextSearcher(filter, isAndFilter);
			return MedicationsExposure.Where(m => searcher.IsMatch(m.Name, m.Description, m.Code)).ToList();
		}

		/// <summary>
		/// A null intervalId matches any interval. For a variable expanded over several intervals
		/// the first matching entity is then returned.
		/// </summary>
		public ISearcherEntity FindVariable(int variableId, int? intervalId) {
			if (Variables != null) {
				return
					Variables.Where(v => v.EntityId == variableId && ((!intervalId.HasValue) || v.IntervalId == intervalId)).FirstOrDefault();
			}
			return null;
		}

		public IVariableGroup FindVariableGroup(int variableGroupId) {
			if (VariableGroups != null) {
				return VariableGroups.Where(vg => vg.VariableGroupId == variableGroupId).SingleOrDefault();
			}
			return null;
		}

		/// <summary>
		/// Returns null rather than an empty list when no groups are loaded, unlike the filter
		/// overload below. Results are ordered by DisplayOrder.
		/// </summary>
		public List<IVariableGroup> FindVariableGroups(VariableGroupCategory category) {
			if (VariableGroups != null) {
				return VariableGroups.Where(vg => vg.Category == category).OrderBy(vg => vg.DisplayOrder).ToList();
			}
			return null;
		}

		public List<IVariableGroup> FindVariableGroups(string filter, bool isAndFilter) {
			if (VariableGroups == null) {
				return EmptyVariableGroupList;
			}
			var searcher = new TextSearcher(filter, isAndFilter);
			return VariableGroups.Where(vg => searcher.IsMatch(vg.VariableGroupName, vg.Description)).OrderBy(vg => vg.DisplayOrder).ToList();
		}

		public List<ISearcherEntity> FindVariables(int? variableGroupId, string filter, bool isAndFilter) {
			// With a group id, only variables whose ParentEntityId equals it are searched,
			// pre-sorted by DisplayOrder. Otherwise the whole Variables list is searched.
			var variables = (variableGroupId != null ? FindVariablesByVariableGroupId(variableGroupId.Value) : Variables);
			if (variables != null) {
				return FindVariables(variables, filter, isAndFilter);
			}
			return null;
		}

		public List<ISearcherEntity> FindVariablesByCategory(VariableGroupCategory category, string filter, bool isAndFilter) {
			// Requires Variables to be non-null, so SetVariablesAndIntervals must have run first.
			List<ISearcherEntity> variables = Variables.Where(v => v.Category == category).ToList();
			return FindVariables(variables, filter, isAndFilter);
		}

		/// <summary>
		/// A null or negative id gives every known interval id. Any other id gives the ids linked
		/// to that group. Both results are evaluated on enumeration and read the current
		/// collections at that point.
		/// </summary>
		public IEnumerable<int> GetIntervalIds(int? variableGroupId) {
			return (variableGroupId == null || variableGroupId < 0)
				? (IntervalDictionary.Keys)
				: (IntervalVariableGroups.Where(ivg => ivg.VariableGroupId == variableGroupId.Value).Select(ivg => ivg.IntervalId));
		}

		/// <summary>
		/// Example: with 2 groups and 3 intervals, this yields 2 exposure entries with orders 1 and
		/// 2, and 6 dose entries with orders 1 to 6, each tied to one interval. With no intervals,
		/// each group gets a single dose entry with a null interval. Expansion uses the intervals
		/// argument, not the stored Intervals.
		/// </summary>
		internal void SetMedicationGroups(List<IMedicationGroup> medicationGroups, List<IInterval> intervals) {
			SetIntervalFieldsIfNull(intervals);
			int variableDisplayOrder = 1, groupDisplayOrder = 1;
			var dose = new List<ISearcherEntity>();
			var exposure = new List<ISearcherEntity>();

			foreach (var medicationGroup in medicationGroups) {
				// Exposure entries use category Medication and dose entries use
				// MedicationQuestions. Both have zero group id and order and an empty group name.
				var exposureVariable = new SearcherEntityImpl(medicationGroup, groupDisplayOrder++, VariableType.NUMERIC, false, VariableGroupCategory.Medication, 0, 0, "", null, "");
				exposure.Add(exposureVariable);
				if (intervals == null || intervals.Count == 0) {
					var doseVariable = new SearcherEntityImpl(medicationGroup, variableDisplayOrder++, VariableType.NUMERIC, false, VariableGroupCategory.MedicationQuestions, 0, 0, "", null, "");
					dose.Add(doseVariable);
				} else {
					foreach (IInterval interval in intervals) {
						var doseVariable = new SearcherEntityImpl(medicationGroup, variableDisplayOrder++, VariableType.NUMERIC, false, VariableGroupCategory.MedicationQuestions, 0, 0, "", interval.IntervalId, interval.IntervalName);
						dose.Add(doseVariable);
					}
				}
			}
			MedicationGroupsDose = dose;
			MedicationGroupsExposure = exposure;
		}

		/// <summary>
		/// Mirrors SetMedicationGroups for single medications. Both display-order counters restart
		/// at 1 on each call, and both lists are replaced, not appended.
		/// </summary>
		internal void SetMedications(List<IMedication> medications, List<IInterval> intervals) {
			SetIntervalFieldsIfNull(intervals);
			int variableDisplayOrder = 1, groupDisplayOrder = 1;
			var dose = new List<ISearcherEntity>();
			var exposure = new List<ISearcherEntity>();

			foreach (var medication in medications) {
				var exposureVariable = new SearcherEntityImpl(medication, groupDisplayOrder++, VariableType.NUMERIC, false, VariableGroupCategory.Medication, 0, 0, "", null, "");
				exposure.Add(exposureVariable);
				if (intervals == null || intervals.Count == 0) {
					var doseVariable = new SearcherEntityImpl(medication, variableDisplayOrder++, VariableType.NUMERIC, false, VariableGroupCategory.MedicationQuestions, 0, 0, "", null, "");
					dose.Add(doseVariable);
				} else {
					foreach (IInterval interval in intervals) {
						var doseVariable = new SearcherEntityImpl(medication, variableDisplayOrder++, VariableType.NUMERIC, false, VariableGroupCategory.MedicationQuestions, 0, 0, "", interval.IntervalId, interval.IntervalName);
						dose.Add(doseVariable);
					}
				}
			}
			MedicationsDose = dose;
			MedicationsExposure = exposure;
		}

		internal void SetVariablesAndIntervals(List<IVariable> variables, List<IVariableGroup> variableGroups, List<IInterval> intervals, List<IntervalVariableGroupLimited> intervalVariableGroups, bool usesOutputIntervals, bool addIntervalsToEachVariable) {
			// Without output intervals, each group's intervals come from IntervalVariableGroups,
			// which GetIntervalsForVariableGroup reads without a null check.
			if (intervals != null && intervals.Count > 0 && !usesOutputIntervals && intervalVariableGroups == null) {
				throw new Exception("If not using Output Intervals and have a list of intervals, must provide Interval Variable Groups");
			}
			// Must run before the loop, because GetIntervalsForVariableGroup reads Intervals and
			// IntervalDictionary.
			SetIntervalFieldsIfNull(intervals);
			IntervalVariableGroups = intervalVariableGroups;
			// A copy, so the removals below do not alter the caller's list.
			this.VariableGroups = new List<IVariableGroup>(variableGroups);
			var variables2 = new List<ISearcherEntity>();

			// Caches each group's interval list, so the lookup runs once per group id rather than
			// once per variable.
			var variableGroupIdToIntervalsMap = new Dictionary<int, List<IInterval>>();
			foreach (IVariable variable in variables) {
				int variableGroupId = variable.VariableGroupId;
				// Each variable's group id must exist in variableGroups. A null group would be
				// dereferenced in GetIntervalsForVariableGroup.
				IVariableGroup variableGroup = variableGroups.Where(vg => vg.VariableGroupId == variableGroupId).FirstOrDefault();
				List<IInterval> intervalsForVariableGroup;
				if (!variableGroupIdToIntervalsMap.TryGetValue(variableGroupId, out intervalsForVariableGroup)) {
					intervalsForVariableGroup = GetIntervalsForVariableGroup(variableGroup, usesOutputIntervals);
					variableGroupIdToIntervalsMap.Add(variableGroupId, intervalsForVariableGroup);
				}
				// Survey-question groups with no applicable intervals are dropped together with
				// their variables. Later variables of the same group hit the cached empty list and
				// are skipped too. Removing an already-removed group is harmless.
				if (variableGroup.Category == VariableGroupCategory.MedicationSurveyQuestions && intervalsForVariableGroup.Count == 0) {
					this.VariableGroups.Remove(variableGroup);
					continue;
				}
				// Example: a survey variable whose group has intervals A and B becomes two
				// entities with the same DisplayOrder, one per interval. Without the flag, it
				// becomes one entity with a null interval.
				if (addIntervalsToEachVariable && variableGroup.Category == VariableGroupCategory.MedicationSurveyQuestions) {
					foreach (IInterval interval in intervalsForVariableGroup) {
						var variable2 = new SearcherEntityImpl(variable, variable.DisplayOrder, variable.VariableType, variable.IsSystemVariable, variableGroup.Category, variableGroup.VariableGroupId, variableGroup.DisplayOrder, variableGroup.VariableGroupName, interval.IntervalId, interval.IntervalName);
						variables2.Add(variable2);
					}
				} else {
					var variable2 = new SearcherEntityImpl(variable, variable.DisplayOrder, variable.VariableType, variable.IsSystemVariable, variableGroup.Category, variableGroup.VariableGroupId, variableGroup.DisplayOrder, variableGroup.VariableGroupName, null, "");
					variables2.Add(variable2);
				}
			}
			this.Variables = variables2;	// don't filter, let the searcher do that
		}

		/// <summary>
		/// An empty filter returns the input list itself, in its existing order. A non-empty filter
		/// returns a new list sorted by DisplayOrder. Only name and description are matched, not
		/// code.
		/// </summary>
		private static List<ISearcherEntity> FindVariables(List<ISearcherEntity> variables, string filter, bool isAndFilter) {
			if (variables == null) {
				return EmptySearchEntityList;
			}
			if (String.IsNullOrEmpty(filter)) {
				return variables;
			}
			var searcher = new TextSearcher(filter, isAndFilter);
			return variables.Where(v => searcher.IsMatch(v.Name, v.Description)).OrderBy(v => v.DisplayOrder).ToList();
		}

		private List<ISearcherEntity> FindVariablesByVariableGroupId(int variableGroupId) {
			if (Variables != null) {
				return
					Variables.Where(v => v.ParentEntityId == variableGroupId).OrderBy(v => v.DisplayOrder).ToList();
			}
			return EmptySearchEntityList;
		}

		/// <summary>
		/// Checks run in this order: a non-survey group gives an empty list, and no intervals gives
		/// an empty list. Output intervals or a system group gives the shared Intervals list
		/// itself. Otherwise the result is the linked intervals, and ids missing from
		/// IntervalDictionary are skipped.
		/// </summary>
		private List<IInterval> GetIntervalsForVariableGroup(IVariableGroup variableGroup, bool usesOutputIntervals) {
			if (variableGroup.Category != VariableGroupCategory.MedicationSurveyQuestions) {
				return EmptyIntervalList;
			}
			if (Intervals == null || Intervals.Count == 0) {
				return EmptyIntervalList;
			}
			int variableGroupId = variableGroup.VariableGroupId;

			if (usesOutputIntervals || VariableUtils.IsSystemVariableGroup(variableGroupId)) {
				return Intervals;
			}
			List<IInterval> intervalsForVariableGroup = new List<IInterval>();
			IEnumerable<IntervalVariableGroupLimited> ivgs = IntervalVariableGroups.Where(ivg => ivg.VariableGroupId == variableGroupId);
			foreach (IntervalVariableGroupLimited ivg in ivgs) {
				int intervalId = ivg.IntervalId;
				IInterval interval;
				if (IntervalDictionary.TryGetValue(intervalId, out interval)) {
					intervalsForVariableGroup.Add(interval);
				}
			}
			return intervalsForVariableGroup;
		}

		private void SetIntervalFieldsIfNull(List<IInterval> intervals) {
			// The first call wins. Later calls with different intervals leave both fields
			// unchanged.
			if (this.Intervals != null) return;
			this.Intervals = intervals;
			IntervalDictionary = (intervals == null || intervals.Count == 0) ? null : intervals.ToDictionary(i => i.IntervalId);
		}
	}
}
