using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CymeVik.Business.DataSets.Export;
using CymeVik.Business.Intervals;
using CymeVik.Business.Workspaces.Aggregations.GroupBys;
using CymeVik.Business.Managers;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.Workspaces.Aggregations
{
    /// <summary>
    /// Builds subject groupings for cross-tab reports. Only intervals flagged as fixed take part;
    /// every interval-based grouping, key and value lookup iterates this same fixed list.
    /// </summary>
    public class Grouper
    {
        private readonly DataSetExportMetaData _exportMetaData;
        private readonly IList<ExportMetaDataIntervalRecord> _fixedIntervals;

        public Grouper(DataSetExportMetaData exportMetaData)
        {
            _exportMetaData = exportMetaData;
            // The comparison with true is needed if IsIntervalFixed is a nullable bool, so that
            // null counts as not fixed.
            _fixedIntervals = exportMetaData.IntervalsToExecuteFor.Where(i => i.IsIntervalFixed == true).ToList();
        }

        /// <remarks>This method is used for generating a list of subject groupings from Column Groupings.</remarks> 
        public List<GroupByGrouping> CreateGroupings(ICollection<GroupByOutputVariable> variables)
        {
            List<GroupByGrouping> groupings = new List<GroupByGrouping>();
            foreach (GroupByOutputVariable variable in variables)
            {
                ExecutableGroupByOutputVariable ev = ExecutableGroupByOutputVariable.Create(_exportMetaData, variable);
                SegmentGroupsByVariableCategories(ev, groupings);
            }
            return groupings;
        }

        /// <remarks>This method is used for generating a list of subject groupings from Row Groupings and assigning
        // VariableValues to each subject.</remarks>
        public List<GroupByGrouping> ExpandSubjectGroupings(DataSetCrossTabData crossTab,
            List<GroupByGrouping> existingSubjectGroupings,
            IList<GroupByOutputVariable> newGroupingVariables)
        {
            // With no new variables the input list is returned as is, so the caller gets back the
            // same instance and its subject ids stay in place.
            if (newGroupingVariables.Count == 0)
                return existingSubjectGroupings;

            List<GroupByGrouping> expandedSubjectGroupings = new List<GroupByGrouping>();
            // Reads the first grouping, so existingSubjectGroupings must be non-empty whenever new
            // variables are given. All groupings are taken to share the interval mode of the first
            // one.
            bool isInterval = existingSubjectGroupings[0].IntervalId != GroupByGrouping.NotInIntervalValue;

            foreach (GroupByOutputVariable variableToDerivedFrom in newGroupingVariables)
            {
                expandedSubjectGroupings = new List<GroupByGrouping>();
                ExecutableGroupByOutputVariable variable = ExecutableGroupByOutputVariable.Create(_exportMetaData, variableToDerivedFrom);
                IList<GroupByOutputVariableValue> variableValuesBeingAddedFor = CreateGroupByOutputVariableValues(variable);
                List<ExecutableGroupByOutputVariable> outputVariableList = new List<ExecutableGroupByOutputVariable> { variable };

                // for each existing subject grouping...
                foreach (GroupByGrouping existingSubjectGrouping in existingSubjectGroupings)
                {
                    // The subject ids are copied before the clear because the first expanded
                    // grouping reuses this same object and is refilled below.
                    var subjectIds = new List<int>(existingSubjectGrouping.SubjectIds);
                    existingSubjectGrouping.SubjectIds.Clear();

                    // Snapshot of the values before expansion adds the new variable's value to
                    // this object, so each key is built from the old values plus exactly one new
                    // one.
                    var existingVariableValues= new List<GroupByOutputVariableValue>(existingSubjectGrouping.Values);

                    // if the value exists in the cross-tab data, associate the interval with the corresponding subject as a value
                    var currentExpandedSubjectGroupings = ExpandSubjectGroupingByVariableValues(existingSubjectGrouping, variableValuesBeingAddedFor);
                    expandedSubjectGroupings.AddRange(currentExpandedSubjectGroupings);

                    // We don't want to use the Equals function to find items.
                    Dictionary<GroupByGrouping, GroupByGrouping> expandedSubjectGroupingDictionary = currentExpandedSubjectGroupings.ToDictionary(g => g, g => g);

                    // Values come back in subjectIds order, so the loop index i is the position of
                    // this subject in every list.
                    var variableValuesDictionary = GetVariableValuesDictionary(crossTab, outputVariableList, subjectIds);

                    for (int i = 0; i < subjectIds.Count; i++)
                    {
                        var subjectId = subjectIds[i];

                        // For each subject, add the check against the cross tab values
                        if (isInterval)
                        {
                            int intervalId = existingSubjectGrouping.IntervalId;
                            var groupingKeyPerVariable = CreateGroupingKeyForExistingGroupings(i, subjectId, crossTab, existingVariableValues, intervalId, variable, variableValuesDictionary, isIntervalInGrouping: true);
                            AddToGroupIfNecessary(groupingKeyPerVariable, expandedSubjectGroupingDictionary, subjectId);
                        }
                        else
                        {
                            // For each variableValue in the existingSubjectGrouping's set of GroupByOutputVariableVlaues: find that value in crosstab and the variable's corresponding crosstab.value and they match, then add to the group.
                            var groupingKeyPerVariable = CreateGroupingKeyForExistingGroupings(i, subjectId, crossTab, existingVariableValues, GroupByGrouping.NotInIntervalValue, variable, variableValuesDictionary, isIntervalInGrouping: false);
                            AddToGroupIfNecessary(groupingKeyPerVariable, expandedSubjectGroupingDictionary, subjectId);
                        }
                    }
                }
                existingSubjectGroupings = expandedSubjectGroupings;
            }
            return expandedSubjectGroupings;
        }

        /// <remarks>This method is used to take an existing GroupByGrouping and create more for each variable category / piclist.</remarks><returns>All expanded Groupings ording to the picklists in the newGroupingVariableValues</returns>
        /// <example>For an existing subject and a row piclist with 2 values, this will create 2 rows, one with one of the values and the other with the other value.</example>
        private static IList<GroupByGrouping> ExpandSubjectGroupingByVariableValues(GroupByGrouping existingSubjectGrouping, IList<GroupByOutputVariableValue> newGroupingVariableValues)
        {
            // The existing grouping is the seed. The last picklist value is added to it in place
            // and each earlier value adds a copy, so two values give the original plus one copy.
            IList<GroupByGrouping> groupings = new List<GroupByGrouping> {existingSubjectGrouping};
            for (int i = 0; i < newGroupingVariableValues.Count; i++)
            {
                var newGroupByOutputVariableValue = newGroupingVariableValues[i];
                var isLastPickList = i == newGroupingVariableValues.Count - 1;
                SegmentGroupsByVariableCategory(groupings, isLastPickList, 1, newGroupByOutputVariableValue);
            }
            return groupings;
        }

        /// <remarks>This method is used for Grouping Subjects by the groupings. Column Groupings or Row Groups with no selected values</remarks><returns>Dictionary containing the subject assignments.</returns>
        public IDictionary<GroupByGrouping, GroupByGrouping> GroupSubjects(DataSetCrossTabData crossTab, List<GroupByGrouping> groupingList, IList<int> subjectIds)
        {
            // With nothing to group by, a single grouping holds every subject.
            if (groupingList.Count == 0)
            {
                // There should only ever be 1 subject per grouping.
                GroupByGrouping grouping = new GroupByGrouping();
                grouping.SubjectIds.AddRange(subjectIds);
                return new Dictionary<GroupByGrouping, GroupByGrouping> { { grouping, grouping } };
            }

            // We don't want to use the Equals function to find items.
            Dictionary<GroupByGrouping, GroupByGrouping> subjectGroupings = groupingList.ToDictionary(g => g, g => g);

            GroupByGrouping firstGroupByGrouping = groupingList[0];
            // All groupings are taken to hold the same variables in the same order as the first
            // one, so its variables drive the value lookup for every grouping.
            IList<ExecutableGroupByOutputVariable> outputVariableList = CreateExecutableGroupByOutputVariableListFromGroupByGrouping(firstGroupByGrouping);
            bool isInterval = firstGroupByGrouping.IntervalId != GroupByGrouping.NotInIntervalValue;
            
            var variableValuesDictionary = GetVariableValuesDictionary(crossTab, outputVariableList, subjectIds);

            // for each subject in the current cross-tab...
            for (int i = 0; i < subjectIds.Count; i++)
            {
                int subjectId = subjectIds[i];

                // if the interval exists in the cross-tab data, associate the current subject with a corresponding subject as a value
                if (isInterval)
                {
                    // In interval mode one subject is tried once per fixed interval, so the same
                    // subject can land in several groupings, one per visit.
                    foreach (ExportMetaDataIntervalRecord intervalRecord in _fixedIntervals)
                    {
                        var intervalId = intervalRecord.IntervalId;
                        var groupingKey = CreateGroupingKey(i, subjectId, crossTab, firstGroupByGrouping, intervalId, variableValuesDictionary, isIntervalInGrouping: true);
                        AddToGroupIfNecessary(groupingKey, subjectGroupings, subjectId);
                    }
                }
                else
                {
                    var groupingKey = CreateGroupingKey(i, subjectId, crossTab, firstGroupByGrouping, intervalId: GroupByGrouping.NotInIntervalValue, variableValues: variableValuesDictionary, isIntervalInGrouping: false);
                    AddToGroupIfNecessary(groupingKey, subjectGroupings, subjectId);
                }
            }
            return subjectGroupings;
        }

        /// <summary>
        /// A key with no matching grouping leaves the subject out silently. That happens, for
        /// example, when a subject has no value that maps to a generated category.
        /// </summary>
        private static void AddToGroupIfNecessary(GroupByGrouping groupingKey, IDictionary<GroupByGrouping, GroupByGrouping> subjectGroupings, int subjectId)
        {
            // finds and associates the corresponding group by looking for a match on the grouping
            // we want to use the KEY to find the value

            // If we can't find the key, we won't bother adding it to our dict. What does this mean??
            // For this to happen, it means we didn't generate an output grouping based an a subject
            // But we have a subject for which we have to find the group. Makes no sense.
            // I've seen it occur if the subject is excluded by an outer join, since we'll then have a datset cross tab that includes a subject with no dsov data, which yields
            // no grouping when we group variables. Seems reasonable.
            GroupByGrouping groupingForCurrentSubject;
            if (subjectGroupings.TryGetValue(groupingKey, out groupingForCurrentSubject))
            {
                // associate the subject with the current cross-tab...
                groupingForCurrentSubject.SubjectIds.Add(subjectId);
            }
        }

        /// <summary>
        /// Builds the key for one subject, holding one value per variable of the template grouping
        /// and in the same order, so it can match a grouping built from picklists.
        /// </summary>
        private static GroupByGrouping CreateGroupingKey(int index, int subjectId, DataSetCrossTabData crossTab, GroupByGrouping firstGroupByGrouping, int intervalId, IDictionary<VariableValueDictionaryKey, IList<string>> variableValues, bool isIntervalInGrouping)
        {
            GroupByGrouping groupingKey = new GroupByGrouping();
            foreach (var groupByOutputVariableValue in firstGroupByGrouping.Values)
            {
                var outputRepeatingVariable = groupByOutputVariableValue.OutputVariable;
                if (IsIntervalSystemVariable(outputRepeatingVariable))
                {
                    groupingKey.AddValue(GroupByOutputVariableValue.CreateForKey(outputRepeatingVariable,intervalId));
                }
                else
                {
                    var dataSetOutputVariableId = outputRepeatingVariable.DataSetOutputVariableId;
                    // Only Encounter variables are stored per interval. Every other variable is
                    // looked up under the not-in-interval key.
                    var intervalIdForVariable = outputRepeatingVariable.Category == VariableGroupCategory.Encounter ? intervalId : DataSetCrossTabData.NotInIntervalValue;

                    VariableValueDictionaryKey dictionaryKeyForVariable = new VariableValueDictionaryKey(dataSetOutputVariableId, intervalIdForVariable);

                    IList<string> values;
                    if (!variableValues.TryGetValue(dictionaryKeyForVariable, out values))
                    {
                        // The lookup misses when the dictionary was built without this
                        // variable/interval pair, for example when Encounter values were keyed
                        // only by the fixed intervals.
                        throw new Exception("Could not find value. This may be cause by including an Encounter variable without including Category as a Column grouping");
                    }

                    var stringVariableValue = values[index];
                    // A subject-wide value only counts for a visit the subject actually had.
                    // Without an encounter date it becomes null and falls into the null key.
                    if (isIntervalInGrouping && outputRepeatingVariable.Category != VariableGroupCategory.Encounter &&
                        !string.IsNullOrEmpty(stringVariableValue))
                    {
                        var encounterDate = crossTab.GetEncounterDateForSubject(subjectId, intervalId);
                        if (encounterDate == null)
                        {
                            stringVariableValue = null;
                        }
                    }
                    // The cross-tab holds values as text. Parsing uses the current culture, and
                    // empty or null text means no value.
                    double? value = !string.IsNullOrEmpty(stringVariableValue) ? double.Parse(stringVariableValue) : (double?)null;

                    groupingKey.AddValue(GroupByOutputVariableValue.CreateForKey(outputRepeatingVariable, value));
                }
            }
            return groupingKey;
        }

        /// <summary>
        /// Same rules as CreateGroupingKey, but the key is the snapshot of existing values plus the
        /// one variable being added.
        /// </summary>
        private static GroupByGrouping CreateGroupingKeyForExistingGroupings(int index, int subjectId, DataSetCrossTabData crossTab,
            IList<GroupByOutputVariableValue> existingVariableValues, int intervalId,
            ExecutableGroupByOutputVariable variableValueBeingAddedFor, IDictionary<VariableValueDictionaryKey, IList<string>> variableValues, bool isIntervalInGrouping)
        {
            GroupByGrouping groupingKey = new GroupByGrouping();
            groupingKey.AddValues(existingVariableValues);

            var dataSetOutputVariableId = variableValueBeingAddedFor.DataSetOutputVariableId;
            var intervalIdForVariable = variableValueBeingAddedFor.Category == VariableGroupCategory.Encounter ? intervalId : DataSetCrossTabData.NotInIntervalValue;

            VariableValueDictionaryKey dictionaryKeyForVariable = new VariableValueDictionaryKey(dataSetOutputVariableId, intervalIdForVariable);

            IList<string> values;
            if (!variableValues.TryGetValue(dictionaryKeyForVariable, out values))
            {
                throw new Exception("Could not find value. This may be cause by including an Encounter variable without including Category as a Column grouping");
            }
   
            var stringVariableValue = values[index];
            if (isIntervalInGrouping && variableValueBeingAddedFor.Category != VariableGroupCategory.Encounter &&
                !string.IsNullOrEmpty(stringVariableValue))
            {
                var encounterDate = crossTab.GetEncounterDateForSubject(subjectId, intervalId);
                if (encounterDate == null)
                {
                    stringVariableValue = null;
                }
            }
            double? value = !string.IsNullOrEmpty(stringVariableValue) ? double.Parse(stringVariableValue) : (double?)null;

            groupingKey.AddValue(GroupByOutputVariableValue.CreateForKey(variableValueBeingAddedFor, value));

            return groupingKey;
        }

        private static List<ExecutableGroupByOutputVariable> CreateExecutableGroupByOutputVariableListFromGroupByGrouping(GroupByGrouping groupByGrouping)
        {
            List<ExecutableGroupByOutputVariable> outputVariableList = new List<ExecutableGroupByOutputVariable>();
            foreach (GroupByOutputVariableValue groupByOutputVariableValue in groupByGrouping.Values)
            {
                ExecutableGroupByOutputVariable ev = groupByOutputVariableValue.OutputVariable;
                outputVariableList.Add(ev);
            }
            return outputVariableList;
        }

        /// <summary>
        /// Maps (variable id, interval) to the values of every subject, in subjectIds order. The
        /// interval variable is skipped because its value is the interval id itself.
        /// </summary>
        private IDictionary<VariableValueDictionaryKey, IList<string>> GetVariableValuesDictionary(DataSetCrossTabData crossTab, IList<ExecutableGroupByOutputVariable> outputVariableList, IList<int> subjectIds)
        {
            Dictionary<VariableValueDictionaryKey, IList<string>> variableValuesDictionary = new Dictionary<VariableValueDictionaryKey, IList<string>>();
            

            foreach (ExecutableGroupByOutputVariable outputVariable in outputVariableList)
            {
                if (IsIntervalSystemVariable(outputVariable))
                    continue;

                var dataSetOutputVariableId = outputVariable.DataSetOutputVariableId;
                if (outputVariable.Category == VariableGroupCategory.Encounter)
                {
                    // An Encounter variable gets one entry per fixed interval. Adding the same
                    // variable twice would throw on the duplicate key.
                    foreach (ExportMetaDataIntervalRecord exportIntervalInfo in _fixedIntervals)
                    {
                        var intervalId = exportIntervalInfo.IntervalId;
                        var values = crossTab.GetSubjectValuesForVariableAndInterval(subjectIds, dataSetOutputVariableId, intervalId, returnNullIfNotFound: true);
                        variableValuesDictionary.Add(new VariableValueDictionaryKey(dataSetOutputVariableId, intervalId), values);
                    }
                    continue; // You can't have two primary interval columns, must treat category as if it is not in an interval.
                }
                var valueswithoutinterval = crossTab.GetSubjectValuesForVariableAndInterval(subjectIds, dataSetOutputVariableId, DataSetCrossTabData.NotInIntervalValue, returnNullIfNotFound: true);
                variableValuesDictionary.Add(new VariableValueDictionaryKey(dataSetOutputVariableId, DataSetCrossTabData.NotInIntervalValue), valueswithoutinterval);
            }
            return variableValuesDictionary;
        }

        /// <remarks>If you find a group, you add another row to the rowGroupings.</remarks>
        /// <example>For Columns: picklist with values 1 2 3, for 1 subject      Row:1
        ///                                                         Then it becomes Row:1   
        ///                                                                         Row:2
        ///                                                                         Row:3</example>
        private void SegmentGroupsByVariableCategories(ExecutableGroupByOutputVariable variable, IList<GroupByGrouping> groupings)
        {
            int originalGroupingCount = groupings.Count;
            IList<GroupByOutputVariableValue> variableValues = CreateGroupByOutputVariableValues(variable);
            for (int j = 0; j < variableValues.Count; j++)
            {
                GroupByOutputVariableValue value = variableValues[j];
                bool isLastPickList = j == variableValues.Count - 1;
                SegmentGroupsByVariableCategory(groupings, isLastPickList, originalGroupingCount, value);
            }
        }

        private IList<GroupByOutputVariableValue> CreateGroupByOutputVariableValues(ExecutableGroupByOutputVariable variable)
        {
            var variableValues = new List<GroupByOutputVariableValue>();

            // if the current entity type is an Interval...
            if (IsIntervalSystemVariable(variable))
            {
                // loop thou the intervals to use in the data set export...
                foreach (ExportMetaDataIntervalRecord exportIntervalInfo in _fixedIntervals)
                {
                    // create a new GroupBuyOutputVariableValue using the current interval definition and add it the list
                    GroupByOutputVariableValue value = new GroupByOutputVariableValue(variable, null, null, null, exportIntervalInfo.IntervalId, exportIntervalInfo.IntervalName);
                    variableValues.Add(value);
                }
                return variableValues;
            }
            
            // Categories come in the order the picklist view returns them. That order sets the
            // order of the groupings and so of the columns.
            foreach (DataRowView row in _exportMetaData.GetPickListViewForCategoricalAndCheckboxVariables(variable.DataSetOutputVariableId))
            {
                // The picklist value is stored as decimal and converted to double to match the
                // values parsed from the cross-tab.
                decimal odbcValuePairDoubleValue = (decimal)row["VariablePickListElementValue"];
                string displayName = (string)row["DisplayName"];
                int? variablePickListElementId = row["VariablePickListElementId"] != DBNull.Value ? (int?) row["VariablePickListElementId"] : null;
                int? recodedVariableValueId = row["RecodedVariableValueId"] != DBNull.Value ? (int?)row["RecodedVariableValueId"] : null;
                int? siteId = row["SiteId"] != DBNull.Value ? (int?) row["SiteId"] : null;
                GroupByOutputVariableValue value = new GroupByOutputVariableValue(variable, variablePickListElementId, recodedVariableValueId, siteId, (double)odbcValuePairDoubleValue, displayName) ;
                variableValues.Add(value);
            }
            return variableValues;
        }


        private static void SegmentGroupsByVariableCategory(IList<GroupByGrouping> groupings, bool isLastPickList, int originalGroupingCount, GroupByOutputVariableValue groupByOutputVariableValue)
        {
            // When the list starts empty, each category becomes its own single-value grouping.
            if (originalGroupingCount == 0)
            {
                // this should only happen once when the initial grouping gets created. There should be at least one GroupByOutputVariableValue in each grouping initially.
                GroupByGrouping grouping = new GroupByGrouping();
                grouping.AddValue(groupByOutputVariableValue);
                groupings.Add(grouping);
                return;
            }

            for (int i = 0; i < originalGroupingCount; i++)
            {
                GroupByGrouping originalGrouping = groupings[i];
                GroupByGrouping currentGrouping = originalGrouping;
                // Every value except the last adds a copy of each original grouping. The last
                // value is written into the originals, so n groupings and k values yield n*k
                // groupings.
                if (!isLastPickList)
                {
                    // looping through other pick list, we take the current grouping's list of values and for the existing grouping create a new grouping
                    currentGrouping = new GroupByGrouping();
                    currentGrouping.AddValues(originalGrouping.Values);
                    groupings.Add(currentGrouping);
                }
                currentGrouping.AddValue(groupByOutputVariableValue);
            }
        }

        private static bool IsIntervalSystemVariable(ExecutableGroupByOutputVariable variable)
        {
            return variable.EntityType == DataSetExportableEntityType.SystemVariable &&
                   variable.EntityId == SystemVariableEnum.Interval.IntValue;
        }

        /// <summary>
        /// Equals casts straight to the struct, so comparing against another type throws instead of
        /// returning false.
        /// </summary>
        private struct VariableValueDictionaryKey : IEquatable<VariableValueDictionaryKey>
        {
            private readonly int _dataSetOutputVariableId;
            private readonly int _intervalId;


            public VariableValueDictionaryKey(int dataSetOutputVariableId, int intervalId)
            {
                _dataSetOutputVariableId = dataSetOutputVariableId;
                _intervalId = intervalId;
            }

            public bool Equals(VariableValueDictionaryKey other)
            {
                return _dataSetOutputVariableId == other._dataSetOutputVariableId &&
                       _intervalId == other._intervalId;
            }

            public override bool Equals(object obj)
            {
                return Equals((VariableValueDictionaryKey)obj);
            }

            public override int GetHashCode()
            {
                // Example: variable id 2 with interval 5 gives 2*700001+5 = 1400007. Large ids
                // overflow silently, which is fine for hashing.
                return _dataSetOutputVariableId * 700001 + _intervalId;
            }
        }
    }
}
