using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using CymeVik.Business.DataSets.Export;
using CymeVik.Business.Workspaces;
using CymeVik.Business.Workspaces.Aggregations.AggregationMethods;
using CymeVik.Business.Workspaces.Aggregations.GroupBys;
using CymeVik.Business.Workspaces.Filtering;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.Workspaces.Aggregations
{
    /// <summary>
    /// Performs an aggregation. The general idea is:
    /// 1) Take an existing cross tab and a data view definition that describes how to aggregate that cross tab.
    /// 2) Loop through all the items defined in the data view.
    /// 3) For each item, extract a subset of subjects from the cross tab where the subjects for the item meet the given item filter.
    /// 4) Expand the groupings by the item's group bys and aggregate the item's values for each grouping with the item's aggregation method.
    /// 5) Return a collection of aggregation results.
    /// </summary>
    public sealed class Aggregator
    {
        private readonly DataSetCrossTabData _crossTab;
        private readonly DataViewDefinition _dataViewDefinition;
        private readonly Grouper _grouper;

        public Aggregator(DataViewDefinition dataViewDefinition, DataSetCrossTabData crossTab)
        {
            _dataViewDefinition = dataViewDefinition;
            _crossTab = crossTab;
            _grouper = new Grouper(crossTab.MetaData);
        }

        public AggregationCollection Aggregate()
        {
            var aggregationResults = new List<AggregationResult>();
            var groupByOutputVariables = _dataViewDefinition.GroupBys.ToList();
            var rowAndColumnGroupList = _grouper.CreateGroupings(groupByOutputVariables);
            // Row and column groups are built once from the data view's group-bys and shared by
            // every item; each item works on copies so its filter does not change the cache.
            var cachedGroupSets = _grouper.GroupSubjects(_crossTab, rowAndColumnGroupList, _crossTab.SubjectIdList);

            foreach (var itemDefinition in _dataViewDefinition.DataViewItemDefinitionList)
            {
                //remove subjects from the cache if they failed the item's filter.
                var filteredSubjectIds = GetFilteredSubjectIds(itemDefinition);
                // Copies are needed because Pop and RemoveSelectedCategory below change the
                // groupings.
                var filteredSubjectGroupings = CopyGroupingsAndRemoveSubjectsNotInFilteredSubjectList(filteredSubjectIds, cachedGroupSets);

                var groupByOutputVariableList = itemDefinition.GroupBys.ToList();
                var itemGroupList = _grouper.ExpandSubjectGroupings(_crossTab, filteredSubjectGroupings, groupByOutputVariableList);

                var columnDefinition = _crossTab.MetaData.GetColumnDefinitionByOutputVariableId(itemDefinition.DataSetOutputVariableId);

                foreach (var itemGroup in itemGroupList)
                {
                    // Pop takes off the last grouping level and leaves itemGroup one level
                    // shorter, so the StartsWith match on the next line runs against the popped
                    // level.
                    var columnLevelGroup = itemGroup.Pop(); // remove last grouping for column level (fast)
                    // This total is the denominator passed to the aggregation method. For example,
                    // if the groups sharing this prefix hold 3, 5 and 2 subjects, the total is 10.
                    // It rescans every group on each pass, so the loop is quadratic in the number
                    // of groups.
                    var totalSubjectsInParentGroup = itemGroupList.Where(g => g.StartsWith(columnLevelGroup)).Sum(g => g.SubjectIds.Count); // count subjects in remaining levels (slow)
                    // When the item is limited to one category, only groupings holding that
                    // category produce a result, and that category value is taken out of the
                    // grouping.
                    if (RemoveSelectedCategory(itemDefinition, itemGroup))
                    {
                        var result = PerformAggregation(itemDefinition, columnDefinition, totalSubjectsInParentGroup, itemGroup);
                        aggregationResults.Add(result);
                    }
                }
            }
            return new AggregationCollection(aggregationResults);
        }


        private AggregationResult PerformAggregation(DataViewItemDefinition itemDefinition,
                                                     ExportColumnDefinition columnDefinition,
                                                     int totalSubjectsInParentGroup,
                                                     GroupByGrouping subjectGrouping)
        {
            // Worked out before the values are fetched, because the same flag is also handed to
            // the cross tab.
            var removeValuesForIntervalsWithNoEncounter = NeedToRemoveValuesForIntervalsWithNoEncounter(columnDefinition, subjectGrouping);

            IList<int> subjects = subjectGrouping.SubjectIds;
            var interval = subjectGrouping.IntervalId;
            IAggregationMethod method = itemDefinition.AggregationMethodType.AggregationMethod;

            IList<string> values;
            // && binds tighter than ||, so subject and reference id variables take this branch
            // even when the item has no group-bys.
            if (itemDefinition.GroupByOutputVariableList.Count > 0 && columnDefinition.VariableType.IsCategorical() ||
                IsSubjectOrReferenceIdSystemVariable(columnDefinition))
            {
                // for Item group bys and (categorical variables or subject/reference id's) just return the unique subject id's
                // as we only care about how many subject are in each group.
                values = subjects.Select(s => s.ToString(CultureInfo.InvariantCulture)).ToList();
            }
            else
            {
                values = _crossTab.GetSubjectValuesForVariableAndInterval(subjects, columnDefinition, interval, removeValuesForIntervalsWithNoEncounter);
            }

            if (removeValuesForIntervalsWithNoEncounter)
            {
                // GetValuesWhereEncounterExist lines up values and encounter dates by index, so
                // values must hold exactly one entry per subject, in the same order.
                values = GetValuesWhereEncounterExist(subjects, interval, values);
            }

            AggregatedValue result = method.Aggregate(values, totalSubjectsInParentGroup, itemDefinition, columnDefinition.VariableType);

            return new AggregationResult(subjectGrouping, itemDefinition, result);
        }

        /// <summary>
        /// Create a copy of the top level groups removing the subject ids from the groups that don't pass the filter (if the filter not null)
        /// If the filter is null then just create a copy of the top level groups.
        /// </summary>
        /// <param name="filteredSubjectIds"></param>
        /// <param name="subjectGroupings"></param>
        /// <returns></returns>
        private static List<GroupByGrouping> CopyGroupingsAndRemoveSubjectsNotInFilteredSubjectList(IList<int> filteredSubjectIds,
                                                                                                    IDictionary<GroupByGrouping, GroupByGrouping> subjectGroupings)
        {
            var retval = new List<GroupByGrouping>();
            // A null list means the item has no filter. An empty list means no subject passed, and
            // every copy is left with no subjects.
            if (filteredSubjectIds == null)
            {
                foreach (var parentGrouping in subjectGroupings.Values)
                {
                    var copy = parentGrouping.CreateCopy();
                    retval.Add(copy);
                }
                return retval;
            }

            /* these two lines are significantly for performance as Contains for a HashSet is significantly faster than for a list. */
            var filterSubjectSet = new HashSet<int>(filteredSubjectIds);
            foreach (var parentGrouping in subjectGroupings.Values)
            {
                var copy = parentGrouping.CreateCopy();
                var filteredSubjects = copy.SubjectIds.Where(subjectId => filterSubjectSet.Contains(subjectId)).ToList();
                copy.SubjectIds = filteredSubjects;
                retval.Add(copy);
            }
            return retval;
        }

        private IList<int> GetFilteredSubjectIds(DataViewItemDefinition itemDefinition)
        {
            // Null tells the caller that no filtering applies, which is not the same as an empty
            // result.
            if (string.IsNullOrEmpty(itemDefinition.Filter))
            {
                return null;
            }
            var filter = new SubjectFilter(itemDefinition.Filter);
            return filter.FilterSubjects(_crossTab);
        }

        private IList<string> GetValuesWhereEncounterExist(IList<int> subjects, int intervalId, IList<string> subjectValues)
        {
            // get the encounters that are missed for the given interval  
            IList<DateTime?> subjectEncounterDates = _crossTab.GetEncounterDatesForAllSubjects(subjects, intervalId);
            IList<string> retval = new List<string>();

            for (var i = 0; i < subjectValues.Count; i++)
            {
                // Keeps a value only when the subject at the same position has an encounter date
                // for the interval.
                if (subjectEncounterDates[i].HasValue)
                {
                    retval.Add(subjectValues[i]);
                }
            }
            return retval;
        }

        private static bool NeedToRemoveValuesForIntervalsWithNoEncounter(ExportColumnDefinition columnDefinition, GroupByGrouping grouping)
        {
            // An IntervalId of -1 marks a grouping that is not split by interval.
            // Interval-category variables are left as they are.
            return columnDefinition.VariableGroupCategory != VariableGroupCategory.Interval && grouping.IntervalId != -1;
        }

        private static bool IsSubjectOrReferenceIdSystemVariable(ExportColumnDefinition columnDefinition)
        {
            return columnDefinition.EntityType == DataSetExportableEntityType.SystemVariable &&
                   (columnDefinition.EntityId == SystemVariableEnum.ReferenceId.IntValue ||
                    columnDefinition.EntityId == SystemVariableEnum.ProjectSpecificId.IntValue);
        }

        /// <summary>
        /// Returns true when the item has no single category, or when the grouping holds the
        /// selected category. In that case the value is removed from both Values and
        /// ValueDictionary so the two stay in step. Returns false for any other grouping, which is
        /// then skipped.
        /// </summary>
        private static bool RemoveSelectedCategory(DataViewItemDefinition itemDefinition, GroupByGrouping grouping)
        {
            var singleCategoryPickListElementId = itemDefinition.SingleCategoryPickListElementId;
            if (singleCategoryPickListElementId == null)
            {
                return true;
            }

            // Loops over a copy, since grouping.Values is changed inside the loop.
            foreach (GroupByOutputVariableValue value in new List<GroupByOutputVariableValue>(grouping.Values))
            {
                if (value.OutputVariable.DataSetOutputVariableId == itemDefinition.DataSetOutputVariableId &&
                    (value.PickListElementId == singleCategoryPickListElementId ||
                     value.RecodedVariableValueId == singleCategoryPickListElementId))
                {
                    grouping.Values.Remove(value);
                    grouping.ValueDictionary.Remove(value.OutputVariable.DataSetOutputVariableId);
                    return true;
                }
            }

            return false;
        }
    }
}
