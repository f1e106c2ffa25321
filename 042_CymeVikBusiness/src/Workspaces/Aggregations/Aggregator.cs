/*
 * Turns a data view definition and cross-tab data into one aggregated value per data view item and
 * subject grouping. Aggregate groups all subjects once by the view-level group-bys. Then, for each
 * item, it filters subjects, copies the base groupings keeping only the matching subjects, expands
 * them by the item's own group-bys and aggregates each expanded grouping. The base groupings and
 * the Grouper built from the cross-tab metadata are shared by all items, which is why each item
 * works on copies. Results come out in item order, then in expanded-grouping order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.DataSets.Export;
using CymeVik.Business.Subjects;
using CymeVik.Business.Workspaces.Aggregations.AggregationMethods;
using CymeVik.Business.Workspaces.Aggregations.GroupBys;
using CymeVik.Business.Workspaces.Filtering;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.Workspaces.Aggregations
{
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

            var groupBys = _dataViewDefinition.GroupBys.ToList();
            // These groupings ignore item filters and are built once; every item starts from them.
            var baseSubjectGroupings = _grouper.CreateGroupings(groupBys);

            var baseSubjectGroupingsMap = _grouper.GroupSubjects(_crossTab, baseSubjectGroupings,
                                                            _crossTab.SubjectIdList);

            foreach (var itemDefinition in _dataViewDefinition.DataViewItemDefinitionList)
            {
                IList<int> filteredSubjectIds = GetFilteredSubjectIds(itemDefinition);
                // Copying keeps one item's filter from shrinking the groupings that later items
                // start from.
                var filteredSubjectGroupingMap = CopyGroupingsAndRemoveSubjectsNotInFilteredSubjectList(
                                                    filteredSubjectIds, baseSubjectGroupingsMap);

                var expandedGroupings = _grouper.ExpandSubjectGroupings(
                            _crossTab,
                            filteredSubjectGroupingMap,
                            itemDefinition.GroupBys.ToList());

                // The column's variable group category decides, per grouping, whether values from
                // intervals with no encounter are dropped.
                ExportColumnDefinition columnDefinition =
                    _crossTab.MetaData.GetColumnDefinitionByOutputVariableId(itemDefinition.DataSetOutputVariableId);

                foreach (var expandedGrouping in expandedGroupings)
                {
                    AggregationResult result = PerformAggregation(itemDefinition, columnDefinition, expandedGrouping);

                    aggregationResults.Add(result);
                }
            }

            var aggregationCollection = new AggregationCollection(aggregationResults);
            return aggregationCollection;
        }

        private AggregationResult PerformAggregation(DataViewItemDefinition itemDefinition, ExportColumnDefinition columnDefinition,
                                                     GroupByGrouping subjectGrouping)
        {
            bool needToRemoveValuesForIntervalsWithNoEncounter = NeedToRemoveValuesForIntervalsWithNoEncounter(
                    columnDefinition, subjectGrouping);

            List<int> subjects = subjectGrouping.SubjectIds;
            int intervalId = subjectGrouping.IntervalId;
            IAggregationMethod aggregationMethod = itemDefinition.AggregationMethodType.AggregationMethod;

            IList<string> subjectValues;
            // Count methods receive each subject id as a string, one entry per subject, so no
            // cross-tab value lookup is needed.
            if (aggregationMethod.IsCount)
            {
                subjectValues = subjects.Select(s => s.ToString()).ToList();
            }
            else
            {
                // The flag that later drops no-encounter values is also passed to the value lookup
                // as ignoreFieldUnitInterval.
                bool ignoreFieldUnitInterval = needToRemoveValuesForIntervalsWithNoEncounter;
                subjectValues = _crossTab.GetSubjectValuesForVariableAndInterval(subjects, itemDefinition.DataSetOutputVariableId,
                                                                                 intervalId, ignoreFieldUnitInterval);
            }

            if (needToRemoveValuesForIntervalsWithNoEncounter)
            {
                // This runs after either branch, so when the rule applies, counts also leave out
                // subjects that have no encounter in the interval.
                subjectValues = GetValuesWhereEncounterExist(subjects, intervalId, subjectValues);
            }

            double? aggregatedValue = aggregationMethod.Aggregate(subjectValues);

            var result = new AggregationResult(subjectGrouping, itemDefinition, aggregatedValue);
            return result;
        }

        private static List<GroupByGrouping> CopyGroupingsAndRemoveSubjectsNotInFilteredSubjectList(
            IList<int> filteredSubjectIds,
            IDictionary<GroupByGrouping, GroupByGrouping> subjectGroupings)
        {
            var copiedGroupings = new List<GroupByGrouping>();

            // A null list means the item has no filter and every subject is kept. An empty list
            // means the filter matched nobody, so every copied grouping ends up with no subjects.
            if (filteredSubjectIds == null)
            {
                foreach (var subjectGrouping in subjectGroupings.Values)
                {
                    var grouping = subjectGrouping.CreateCopy();
                    copiedGroupings.Add(grouping);
                }
                return copiedGroupings;
            }

            var filterSubjectSet = new HashSet<int>(filteredSubjectIds);

            foreach (var subjectGrouping in subjectGroupings.Values)
            {
                var grouping = subjectGrouping.CreateCopy();

                List<int> subjects = grouping.SubjectIds;
                // The grouping's order is kept: with filter {3, 5} and subjects [1, 3, 4, 5], the
                // copy holds [3, 5].
                List<int> filteredSubjects = subjects.Where(subjectId => filterSubjectSet.Contains(subjectId)).ToList();
                grouping.SubjectIds = filteredSubjects;
                copiedGroupings.Add(grouping);
            }

            return copiedGroupings;
        }

        private IList<int> GetFilteredSubjectIds(DataViewItemDefinition itemDefinition)
        {
            // Null rather than an empty list is what signals "no filter" to the copying step.
            if (string.IsNullOrEmpty(itemDefinition.Filter)) return null;

            var subjectFilter = new SubjectFilter(itemDefinition.Filter);
            IList<int> filteredSubjects = subjectFilter.FilterSubjects(_crossTab);
            return filteredSubjects;
        }

        private IList<string> GetValuesWhereEncounterExist(IList<int> subjects, int intervalId, IList<string> subjectValues)
        {
            IList<DateTime?> encounterDates = _crossTab.GetEncounterDatesForAllSubjects(subjects, intervalId);
            IList<string> valuesWhereEncountersExist = new List<string>();

            // This relies on encounterDates being index-aligned with subjectValues and holding at
            // least as many entries. For example, values ["1.2", "3.4", "5"] with dates [d, null,
            // d] give ["1.2", "5"].
            for (int i = 0; i < subjectValues.Count; i++)
            {
                DateTime? dateTime = encounterDates[i];
                if (dateTime.HasValue)
                {
                    valuesWhereEncountersExist.Add(subjectValues[i]);
                }
            }
            return valuesWhereEncountersExist;
        }

        private static bool NeedToRemoveValuesForIntervalsWithNoEncounter(
            ExportColumnDefinition columnDefinition,
            GroupByGrouping grouping)
        {
            // The rule holds for any non-Field variable unless the grouping's interval id is -1. A
            // Field variable never has values removed, whatever its interval.
            return columnDefinition.VariableGroupCategory != VariableGroupCategory.Field && !(grouping.IntervalId == -1);
        }
    }
}
