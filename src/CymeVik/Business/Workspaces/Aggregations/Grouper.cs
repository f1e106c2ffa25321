using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CymeVik.Business.DataSets.Export;
using CymeVik.Business.Workspaces.Aggregations.GroupBys;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.Workspaces.Aggregations {
    /// <summary>
    /// Builds the cross product of category values for the grouping variables and assigns each
    /// subject to the group whose values equal the subject's own. Keys are matched through
    /// GroupByGrouping equality, so a key must hold the same variables in the same order as the
    /// group it should find.
    /// </summary>
    public class Grouper {
        readonly DataSetExportMetaData _exportMetaData;
        readonly IList<ExportMetaDataIntervalRecord> _fixedIntervals;

        public Grouper(DataSetExportMetaData exportMetaData) {
            _exportMetaData = exportMetaData;
            // Only intervals of type 1 are used, ordered by time from baseline; every per-interval
            // loop below walks this list, so an interval outside it never gets a group or a cached
            // value.
            _fixedIntervals = exportMetaData.IntervalsToExecuteFor.Where(i => i.IntervalTypeId == (int)IntervalType.Fixed).OrderBy(i => i.SecondsFromBaseline).ToList(); // Intervals to execute for
        }

        /// <summary> Takes the GroupBy MetaData, specifically the group bys, and segments them into a series of groupings of variable values.
        /// The number of generated values can be predicted using the count of variable values for each variable, the multiplied result is the
        /// number of value groups.</summary>
        /// <returns>A list of groupings of variable values, compatible with the Export MetaData.</returns>
        public List<GroupByGrouping> CreateGroupings(ICollection<GroupByOutputVariable> variables) {
            // The same list is grown in place by each variable; with values counted 3 and 2, the
            // result holds 3 * 2 = 6 groupings.
            return variables.Aggregate(new List<GroupByGrouping>(), (current, variable) => {
                ExecutableGroupByOutputVariable executableVariable = ExecutableGroupByOutputVariable.Create(_exportMetaData, variable);
                SegmentGroupsByVariableCategories(executableVariable, current);
                return current;
            });
        }

        /// <summary>
        /// Expands the existing Subject Groupings, based on the new list of variables.
        /// </summary>
        /// <param name="crossTab">Cross Tab data.</param>
        /// <param name="existingSubjectGroupings">Subject Groupings to expand.</param>
        /// <param name="newGroupingVariables">List of new variables to use in the expansion.</param>
        /// <returns>Expanded Group By Groupings.</returns>
        public List<GroupByGrouping> ExpandSubjectGroupings(DataSetCrossTabData crossTab, List<GroupByGrouping> existingSubjectGroupings, IList<GroupByOutputVariable> newGroupingVariables) {
            // With nothing to add, the input list is returned as is and its subject lists are left
            // untouched.
            if (newGroupingVariables.Count == 0)
                return existingSubjectGroupings;

            var expandedGroups = new List<GroupByGrouping>();
            // A vastly simplified dataset has no intervals in subject groupings, only system variable intervals.
            bool hasIntervals = existingSubjectGroupings[0].IntervalId != -1;
            foreach (GroupByOutputVariable newGroupByOutputVariable in newGroupingVariables) {
                expandedGroups = new List<GroupByGrouping>();
                // Instantiate new variable	
                ExecutableGroupByOutputVariable executableOutputVariable = ExecutableGroupByOutputVariable.Create(_exportMetaData, newGroupByOutputVariable);
                IList<GroupByOutputVariableValue> newGroupingVariableValues = CreateGroupByOutputVariableValues(executableOutputVariable);
                IList<ExecutableGroupByOutputVariable> expandVariable = new List<ExecutableGroupByOutputVariable> { executableOutputVariable };
                foreach (GroupByGrouping existingSubjectGrouping in existingSubjectGroupings) {
                    // The subjects are copied before the grouping is cleared, because the grouping
                    // itself becomes one of the expanded groups and would otherwise keep subjects
                    // that do not match the new value.
                    List<int> subjectIds = new List<int>(existingSubjectGrouping.SubjectIds);
                    existingSubjectGrouping.SubjectIds.Clear();
                    IList<GroupByOutputVariableValue> existingVariableValues = new List<GroupByOutputVariableValue>(existingSubjectGrouping.Values);
                    // This call mutates the existing grouping: it is kept as the group for the
                    // last value and copies are made for the others.
                    IList<GroupByGrouping> expandedSubjectGroupings = ExpandSubjectGroupingByVariableValues(existingSubjectGrouping, newGroupingVariableValues);
                    expandedGroups.AddRange(expandedSubjectGroupings);
                    // Place new groupings into a dictionary with key = group, value = group for tight iteration
                    IDictionary<GroupByGrouping, GroupByGrouping> subjectGroupingsDictionary = expandedSubjectGroupings.ToDictionary(g => g);
                    IDictionary<VariableValueDictionaryKey, IList<string>> multipleValuesForOneVariableInOnePlotOfGroups =
                        GetVariableValuesDictionary(crossTab, expandVariable, subjectIds);
                    // For each subject, generate a grouping key (this determines which group the subject belongs to) and assign the subject to
                    // the group that shares the same key.
                    for (int i = 0; i < subjectIds.Count; i++) {
                        int subjectId = subjectIds[i];
                        if (hasIntervals) {
                            int intervalId = existingSubjectGrouping.IntervalId;
                            // Try and find a group with the same key and append the subject to that group
                            // If the group doesn't exist, don't bother; the subject will be covered in another subject grouping.
                            AddToGroupIfNecessary(CreateGroupingKeyForExistingGroupings(i, subjectId, crossTab,
                                existingVariableValues, intervalId, executableOutputVariable, multipleValuesForOneVariableInOnePlotOfGroups, true),
                                subjectGroupingsDictionary, subjectId);
                        }
                        else {
                            // The key carries no interval when the groupings have none, so
                            // intervals stay at -1 across the whole expansion.
                            AddToGroupIfNecessary(CreateGroupingKeyForExistingGroupings(i, subjectId, crossTab,
                                existingVariableValues, -1, executableOutputVariable, multipleValuesForOneVariableInOnePlotOfGroups, false),
                                subjectGroupingsDictionary, subjectId);
                        }
                    }
                }
                existingSubjectGroupings = expandedGroups;
            }
            return expandedGroups;
        }

        /// <summary>
        /// An original count of 1 means only the single existing grouping is copied per value,
        /// giving one grouping per new value.
        /// </summary>
        static IList<GroupByGrouping> ExpandSubjectGroupingByVariableValues(GroupByGrouping existingSubjectGrouping, IList<GroupByOutputVariableValue> newGroupingVariableValues) {
            IList<GroupByGrouping> groupings = new List<GroupByGrouping> { existingSubjectGrouping };
            for (int i = 0; i < newGroupingVariableValues.Count; i++) {
                GroupByOutputVariableValue newGroupingVariableValue = newGroupingVariableValues[i];
                bool isLastPickList = i == newGroupingVariableValues.Count - 1;
                SegmentGroupsByVariableCategory(groupings, isLastPickList, 1, newGroupingVariableValue);
            }
            return groupings;
        }

        /// <summary>
        /// Organizes the passed in subjects into the passed in groups.
        /// </summary>
        /// <param name="crossTab">Cross Tab data to use to populate group by outputvariable values.</param>
        /// <param name="groupingList">List of groups to use in the subject grouping.</param>
        /// <param name="subjectIds">List of subjects to group.</param>
        /// <returns>Grouping with the subjects.</returns>
        public IDictionary<GroupByGrouping, GroupByGrouping> GroupSubjects(DataSetCrossTabData crossTab, List<GroupByGrouping> groupingList, IList<int> subjectIds) {
            // No segmentation; add all the subjects to the same group
            if (groupingList.Count == 0) {
                // Without grouping variables all subjects fall into one group with no values, so
                // every subject, including duplicates in the input, is counted there.
                GroupByGrouping group = new GroupByGrouping();
                group.SubjectIds.AddRange(subjectIds);
                return new Dictionary<GroupByGrouping, GroupByGrouping> { { group, group } };
            }

            // The next block places everything into dictionaries for fast access
            IDictionary<GroupByGrouping, GroupByGrouping> subjectGroupingsDictionary = groupingList.ToDictionary(g => g);
            GroupByGrouping firstGroupByGrouping = groupingList[0];
            // Populate executable output variables, the meta data for the variable.
            IList<ExecutableGroupByOutputVariable> executableOutputVariableList = CreateExecutableGroupByOutputVariableListFromGroupByGrouping(firstGroupByGrouping);
            bool hasIntervals = firstGroupByGrouping.IntervalId != -1;
            IDictionary<VariableValueDictionaryKey, IList<string>> multipleValuesForOneVariableInOnePlotOfGroups =
                GetVariableValuesDictionary(crossTab, executableOutputVariableList, subjectIds);

            // For each subject, generate a grouping key (this determines which group the subject belongs to) and assign the subject to
            // the group that shares the same key.
            for (int i = 0; i < subjectIds.Count; i++) {
                int subjectId = subjectIds[i];
                // If there are intervals, create a grouping key for each interval
                // The interval may not have the VariableValue, so the subject wouldn't be added to that group because they haven't taken part in that interval.
                // Otherwise, if there are no intervals, create a single key.
                if (hasIntervals) {
                    // A subject is tried once per fixed interval, so the same subject can land in
                    // one group for each interval it matches.
                    foreach (ExportMetaDataIntervalRecord intervalRecord in _fixedIntervals) {
                        int intervalId = intervalRecord.IntervalId;
                        // Try and find a group with the same key and append the subject to that group
                        // If the group doesn't exist, don't bother; the subject will be covered in another subject grouping.
                        AddToGroupIfNecessary(CreateGroupingKey(i, subjectId, crossTab, firstGroupByGrouping, intervalId, multipleValuesForOneVariableInOnePlotOfGroups, true),
                                              subjectGroupingsDictionary, subjectId);
                    }
                } else {
                    AddToGroupIfNecessary(CreateGroupingKey(i, subjectId, crossTab, firstGroupByGrouping, -1, multipleValuesForOneVariableInOnePlotOfGroups, false),
                                          subjectGroupingsDictionary, subjectId);
                }
            }
            return subjectGroupingsDictionary;
        }

        /// <summary>
        /// A key with no matching group is dropped silently; this happens for value combinations
        /// that were not generated, such as a null value.
        /// </summary>
        static void AddToGroupIfNecessary(GroupByGrouping groupingKey, IDictionary<GroupByGrouping, GroupByGrouping> subjectGroupings, int subjectId) {
            GroupByGrouping matchingGroup;
            if (subjectGroupings.TryGetValue(groupingKey, out matchingGroup))
                matchingGroup.SubjectIds.Add(subjectId);
        }


        /// <summary>
        /// Create a group by grouping based on the given index into the crossTab.
        /// </summary>
        static GroupByGrouping CreateGroupingKey(int index, int subjectId, DataSetCrossTabData crossTab, GroupByGrouping firstGroupByGrouping, int intervalId, IDictionary<VariableValueDictionaryKey, IList<string>> variableValues, bool isIntervalInGrouping) {
            var key = new GroupByGrouping();

            foreach (GroupByOutputVariableValue variableValue in firstGroupByGrouping.Values) {
                ExecutableGroupByOutputVariable variable = variableValue.OutputVariable;

                // The interval system variable takes its value from the interval being keyed, not
                // from the cross tab, so it has no cached values.
                if (IsIntervalSystemVariable(variable)) {
                    key.AddValue(GroupByOutputVariableValue.CreateForKey(variable, (double?)intervalId));
                } else {
                    int outputVariableId = variable.DataSetOutputVariableId;
                    // Only interval-category variables are looked up per interval; all others use
                    // the -1 slot filled by GetVariableValuesDictionary.
                    int variableIntervalId = variable.Category == VariableGroupCategory.Interval ? intervalId : -1;
                    var vvdk = new VariableValueDictionaryKey(outputVariableId, variableIntervalId);
                    IList<string> variables;
                    if (!variableValues.TryGetValue(vvdk, out variables))
                        throw new Exception("Could not find value. This may be caused by including an Encounter variable without including 'Interval (Categorical) as a Column grouping");
                    // Index is the subject's position in subjectIds, which must match the order
                    // the cached value lists were built in.
                    string value = variables[index];
                    // When grouping by interval, a non-interval row value only counts for
                    // intervals where the subject has an encounter date; otherwise it is treated
                    // as missing so the subject is not placed in that interval's group.
                    if (isIntervalInGrouping && variable.Category != VariableGroupCategory.Interval && variable.GroupByType != GroupByType.Column && !string.IsNullOrEmpty(value)) {
                        if (crossTab.GetEncounterDateForSubject(subjectId, intervalId) == null) {
                            value = null;
                        }
                    }
                    
                    // Values are parsed with the current culture and throw on text that is not a
                    // number; an empty value becomes null.
                    double? doubleValue = !String.IsNullOrEmpty(value) ? (double?)double.Parse(value) : null;
                    key.AddValue(GroupByOutputVariableValue.CreateForKey(variable, doubleValue));
                }
            }
            return key;
        }

        /// <summary>
        /// Create a group by grouping based on the given index into the crossTab and the additional variable to group by.
        /// </summary>
        static GroupByGrouping CreateGroupingKeyForExistingGroupings(int index,
                                                                     int subjectId,
                                                                     DataSetCrossTabData crossTab,
                                                                     IList<GroupByOutputVariableValue> existingVariableValues,
                                                                     int intervalId,
                                                                     ExecutableGroupByOutputVariable variableValueBeingAddedFor,
                                                                     IDictionary<VariableValueDictionaryKey, IList<string>> variableValues,
                                                                     bool isIntervalInGrouping) {
            var key = new GroupByGrouping();
            key.AddValues(existingVariableValues);
            // Add in the additional variable value
            int outputVariableId = variableValueBeingAddedFor.DataSetOutputVariableId;
            // Same per-interval rule as in CreateGroupingKey, applied to the single variable being
            // added.
            int variableValueBeingAddedForIntervalId = variableValueBeingAddedFor.Category == VariableGroupCategory.Interval ? intervalId : -1;
            var vvdk = new VariableValueDictionaryKey(outputVariableId, variableValueBeingAddedForIntervalId);
            IList<string> variables;
            if (!variableValues.TryGetValue(vvdk, out variables))
                throw new Exception("Could not find value. This may be cause by including an Encounter variable without including Category as a Column grouping");
            string value = variables[index];
            // Same encounter-date rule as in CreateGroupingKey, for the variable being added.
            if (isIntervalInGrouping && variableValueBeingAddedFor.Category != VariableGroupCategory.Interval && variableValueBeingAddedFor.GroupByType != GroupByType.Column && !string.IsNullOrEmpty(value)) {
                if (crossTab.GetEncounterDateForSubject(subjectId, intervalId) == null) {
                    value = null;
                }
            }

            double? doubleValue = !String.IsNullOrEmpty(value) ? (double?)double.Parse(value) : null;
            key.AddValue(GroupByOutputVariableValue.CreateForKey(variableValueBeingAddedFor, doubleValue));
            return key;
        }


        /// <summary> Collects the output variables of the values in the given grouping.</summary>
        static IList<ExecutableGroupByOutputVariable> CreateExecutableGroupByOutputVariableListFromGroupByGrouping(GroupByGrouping groupByGrouping) {
            IList<ExecutableGroupByOutputVariable> outputVariableList = new List<ExecutableGroupByOutputVariable>();
            foreach (GroupByOutputVariableValue variableValue in groupByGrouping.Values) {
                ExecutableGroupByOutputVariable groupingKeyOutputVariable = variableValue.OutputVariable;
                outputVariableList.Add(groupingKeyOutputVariable);
            }
            return outputVariableList;
        }

        IDictionary<VariableValueDictionaryKey, IList<string>> GetVariableValuesDictionary(DataSetCrossTabData crossTab, IList<ExecutableGroupByOutputVariable> outputVariableList, IList<int> subjectIds) {
            IDictionary<VariableValueDictionaryKey, IList<string>> variableValues = new Dictionary<VariableValueDictionaryKey, IList<string>>();
            foreach (ExecutableGroupByOutputVariable groupByOutputVariable in outputVariableList) {
                if (IsIntervalSystemVariable(groupByOutputVariable))
                    continue;

                int outputVariableId = groupByOutputVariable.DataSetOutputVariableId;
                ExportColumnDefinition columnDefinition = crossTab.MetaData.GetColumnDefinitionByOutputVariableId(outputVariableId);
                // Cache values per output variable per interval
                if (groupByOutputVariable.Category == VariableGroupCategory.Interval) {
                    // One list per fixed interval is cached for interval-category variables;
                    // Dictionary.Add throws if the same variable appears twice.
                    foreach (ExportMetaDataIntervalRecord intervalRecord in _fixedIntervals) {
                        int intervalId = intervalRecord.IntervalId;
                        IList<string> valuesForVariableAndInterval = crossTab.GetSubjectValuesForVariableAndInterval(subjectIds, columnDefinition, intervalId, true);
                        variableValues.Add(new VariableValueDictionaryKey(outputVariableId, intervalId), valuesForVariableAndInterval);
                    }
                } else {
                    IList<string> valuesForVariableAndInterval = crossTab.GetSubjectValuesForVariableAndInterval(subjectIds, columnDefinition, -1, true);
                    variableValues.Add(new VariableValueDictionaryKey(outputVariableId, -1), valuesForVariableAndInterval);
                }

            }
            return variableValues;
        }

        /// <summary> Take the incoming groupings and go through the process of creating more based on the outputVariable.
        /// Creates a denormalized list of groupings based on the Xtab information. </summary>
        void SegmentGroupsByVariableCategories(ExecutableGroupByOutputVariable variable, IList<GroupByGrouping> groupings) {
            // The count is taken before any values are added, so only the original groupings are
            // copied for each value and the new copies are not copied again.
            int originalGroupingCount = groupings.Count;
            IList<GroupByOutputVariableValue> groupByOutputVariableValues = CreateGroupByOutputVariableValues(variable);
            for (int i = 0; i < groupByOutputVariableValues.Count; i++) {
                GroupByOutputVariableValue outputVariableValue = groupByOutputVariableValues[i];
                bool isLastPickList = i == groupByOutputVariableValues.Count - 1;
                // For every value but the last, each original grouping is copied and the copy gets
                // the value; the last value is written into the originals, so 2 groupings with 3
                // values give 6.
                SegmentGroupsByVariableCategory(groupings, isLastPickList, originalGroupingCount, outputVariableValue);
            }
        }

        /// <summary> Returns a set of GroupByOutputVariableValue for this output variable. </summary>
        IList<GroupByOutputVariableValue> CreateGroupByOutputVariableValues(ExecutableGroupByOutputVariable variable) {
            IList<GroupByOutputVariableValue> groupByOutputVariableValues = new List<GroupByOutputVariableValue>();

            // If the system variable interval is being used as a grouping, give it a group for each interval.
            if (IsIntervalSystemVariable(variable)) {
                foreach (ExportMetaDataIntervalRecord intervalRecord in _fixedIntervals) {
                    var outputVariableValue = new GroupByOutputVariableValue(variable, null, null, null, 
                        intervalRecord.IntervalId, intervalRecord.IntervalName, intervalRecord.SecondsFromBaseline
                    );
                    groupByOutputVariableValues.Add(outputVariableValue);
                }
            } else {
                // Otherwise, create a group for each picklist value.
                DataRowView[] picklistView = _exportMetaData.GetPickListViewForCategoricalAndCheckboxVariables(variable.DataSetOutputVariableId);
                foreach (DataRowView picklistRow in picklistView) {
                    // The casts assume the picklist view columns hold exactly these types; a
                    // different column type throws InvalidCastException.
                    double picklistValue = (double)picklistRow["VariablePickListElementValue"];
                    string displayName = (string)picklistRow["DisplayName"];
                    int displayOrder = (int)picklistRow["DisplayOrder"];
                    int? picklistId = (picklistRow["VariablePickListElementId"] != DBNull.Value) ? (int?) picklistRow["VariablePickListElementId"] : null;
                    int? recodedVariableValueId = (picklistRow["RecodedVariableValueId"] != DBNull.Value) ? (int?)picklistRow["RecodedVariableValueId"] : null;
                    int? siteId = (picklistRow["SiteId"] != DBNull.Value) ? (int?)picklistRow["SiteId"] : null;
                    var outputVariableValue = new GroupByOutputVariableValue(variable, picklistId, recodedVariableValueId, siteId, picklistValue, displayName, displayOrder);
                    groupByOutputVariableValues.Add(outputVariableValue);
                }
            }
            return groupByOutputVariableValues;
        }

        /// <summary>
        /// Segments the passed in groupings into groupings for the given GroupByOutputVariableValue.
        /// </summary>
        /// <param name="groupings">Groupings to update.</param>
        /// <param name="isLastPickList">If true, the groups are updated with the new GroupByOutputVariableValue and not doubled.</param>
        /// <param name="originalGroupingCount">Count of the original grouping list.</param>
        /// <param name="groupByOutputVariableValue">Output variable to group by.</param>
        static void SegmentGroupsByVariableCategory(IList<GroupByGrouping> groupings, bool isLastPickList, int originalGroupingCount, GroupByOutputVariableValue groupByOutputVariableValue) {
            // No groupings, this is the first GroupByOutputVariableValue - create a list.
            if (originalGroupingCount == 0) {
                // With no prior groupings, each value starts its own single-value grouping, so
                // isLastPickList has no effect here.
                var group = new GroupByGrouping();
                group.AddValue(groupByOutputVariableValue);
                groupings.Add(group);
            } else {
                // Otherwise, based on the number of groupings, add a new GroupByOutputVariableValue to each.
                for (int i = 0; i < originalGroupingCount; i++) {
                    GroupByGrouping group = groupings[i];
                    GroupByGrouping groupToUpdate = group;
                    // Until the last value, a copy of the grouping is appended and takes the
                    // value; the last value goes onto the original so it is not left without one.
                    if (!isLastPickList) {
                        groupToUpdate = new GroupByGrouping();
                        groupToUpdate.AddValues(group.Values);
                        groupings.Add(groupToUpdate);
                    }
                    groupToUpdate.AddValue(groupByOutputVariableValue);
                }
            }
        }

        /// <summary>
        /// Checks if the given Executable Variable corresponds to the Interval system variable.
        /// </summary>
        /// <param name="variable">Variable to check.</param>
        /// <returns>True if the Interval system variable, otherwise false.</returns>
        static bool IsIntervalSystemVariable(ExecutableGroupByOutputVariable variable) {
            return variable.EntityType == DataSetExportableEntityType.SystemVariable && variable.EntityId == SystemVariableEnum.Interval.IntValue;
        }

        struct VariableValueDictionaryKey : IEquatable<VariableValueDictionaryKey> {
            readonly int _dataSetOutputVariableId;
            readonly int _intervalId;

            public VariableValueDictionaryKey(int dataSetOutputVariableId, int intervalId) {
                _dataSetOutputVariableId = dataSetOutputVariableId;
                _intervalId = intervalId;
            }

            public bool Equals(VariableValueDictionaryKey other) {
                return _dataSetOutputVariableId == other._dataSetOutputVariableId && _intervalId == other._intervalId;
            }

            public override bool Equals(object obj) {
                // The cast throws on null or any other type instead of returning false.
                return Equals((VariableValueDictionaryKey)obj);
            }

            public override int GetHashCode() {
                // Example: variable 3 at interval 5 hashes to 2100008; interval -1 gives 2100002.
                return _dataSetOutputVariableId * 700001 + _intervalId;
            }
        }
    }
}
