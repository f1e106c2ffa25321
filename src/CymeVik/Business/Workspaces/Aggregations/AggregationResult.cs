/*
 * Holds one aggregated value together with the grouping it was computed for, and splits that
 * grouping's values into column, row and item lists so results can be ordered and regrouped. The
 * constructor stores its arguments, then fills and sorts the three lists once. Callers of
 * ItemGroupingValues receive the live item list, so any change they make there affects ordering
 * and the row-level grouping. CompareTo orders results by the item definition's DisplayOrder, then
 * walks the row, item and column lists in that order. The two grouping properties build fresh
 * GroupByGrouping objects from those lists on each access.
 */
using System;
using System.Collections.Generic;
using CymeVik.Business.DataSets.Export;
using CymeVik.Business.Workspaces;
using CymeVik.Business.Workspaces.Aggregations.AggregationMethods;
using CymeVik.Business.Workspaces.Aggregations.GroupBys;
using CymeVik.Business.Workspaces.Filtering;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.Workspaces.Aggregations
{
    public sealed class AggregationResult : IComparable<AggregationResult>
    {
        /// <summary>
        /// Each list holds the grouping's values of one GroupByType, sorted by the output
        /// variable's DisplayOrder; values whose type is neither Column nor Row land in the item
        /// list.
        /// </summary>
        private readonly List<GroupByOutputVariableValue> _columnGroupingValues = new List<GroupByOutputVariableValue>();
        private readonly List<GroupByOutputVariableValue> _itemGroupingValues = new List<GroupByOutputVariableValue>();
        private readonly List<GroupByOutputVariableValue> _rowGroupingValues = new List<GroupByOutputVariableValue>();
        private readonly DataViewItemDefinition _itemDefinition;

        public GroupByGrouping GroupByGrouping { get; private set; }

        public AggregatedValue Result { get; private set; }

        /// <summary>
        /// Built anew on every read from the column values only.
        /// </summary>
        public GroupByGrouping ColumnLevelGroupByGrouping
        {
            get
            {
                var grouping = new GroupByGrouping();
                grouping.AddValues(_columnGroupingValues);
                return grouping;
            }
        }

        public List<GroupByOutputVariableValue> ItemGroupingValues
        {
            get { return _itemGroupingValues; }
        }

        /// <summary>
        /// Row values come first, then item values; for example, rows A (DisplayOrder 2) and B
        /// (DisplayOrder 1) plus item D give B, A, D.
        /// </summary>
        public GroupByGrouping RowLevelGroupByGrouping
        {
            get
            {
                var grouping = new GroupByGrouping();
                grouping.AddValues(_rowGroupingValues);
                grouping.AddValues(_itemGroupingValues);
                return grouping;
            }
        }

        public DataViewItemDefinition ItemDefinition
        {
            get { return _itemDefinition; }
        }

        /// <summary>
        /// The grouping is kept as given for ToString and the GroupByGrouping property, while
        /// references to its values are also added to the category lists.
        /// </summary>
        public AggregationResult(GroupByGrouping groupByGrouping, DataViewItemDefinition itemDefinition, AggregatedValue result)
        {
            GroupByGrouping = groupByGrouping;
            _itemDefinition = itemDefinition;
            Result = result;
            AddValuesToCategories(groupByGrouping);
        }

        /// <summary>
        /// Values are compared position by position, so both results are expected to hold the same
        /// number of values in each list.
        /// </summary>
        public int CompareTo(AggregationResult other)
        {
            var retval = _itemDefinition.DisplayOrder.CompareTo(other._itemDefinition.DisplayOrder);
            if (retval != 0)
            {
                return retval;
            }

            for (var i = 0; i < _rowGroupingValues.Count; i++)
            {
                var thisCategory = _rowGroupingValues[i];
                var otherCategory = other._rowGroupingValues[i];
                var compareResult = GroupByOutputVariableValueComparer.CompareGroupByOutputVariableValue(thisCategory, otherCategory);
                if (compareResult != 0)
                {
                    return compareResult;
                }
            }

            for (var i = 0; i < _itemGroupingValues.Count; i++)
            {
                var thisCategory = _itemGroupingValues[i];
                var otherCategory = other._itemGroupingValues[i];
                var compareResult = GroupByOutputVariableValueComparer.CompareGroupByOutputVariableValue(thisCategory, otherCategory);
                if (compareResult != 0)
                {
                    return compareResult;
                }
            }

            for (var i = 0; i < _columnGroupingValues.Count; i++)
            {
                var thisCategory = _columnGroupingValues[i];
                var otherCategory = other._columnGroupingValues[i];
                var compareResult = GroupByOutputVariableValueComparer.CompareGroupByOutputVariableValue(thisCategory, otherCategory);
                if (compareResult != 0)
                {
                    return compareResult;
                }
            }

            // Reached only when every comparison returned zero, so this is always 0.
            return retval;
        }

        public override string ToString()
        {
            return GroupByGrouping.ToString();
        }

        private void AddValuesToCategories(GroupByGrouping groupByGrouping)
        {
            foreach (var value in groupByGrouping.Values)
            {
                AddValueToCategory(value);
            }
            // List.Sort is not stable, so values with equal DisplayOrder may end up in any
            // relative order.
            var comparer = new GroupByOutputVariableComparer();
            _columnGroupingValues.Sort(comparer);
            _itemGroupingValues.Sort(comparer);
            _rowGroupingValues.Sort(comparer);
        }

        private void AddValueToCategory(GroupByOutputVariableValue value)
        {
            switch (value.OutputVariable.GroupByType)
            {
                case GroupByType.Column:
                    _columnGroupingValues.Add(value);
                    break;
                case GroupByType.Row:
                    _rowGroupingValues.Add(value);
                    break;
                // Any GroupByType other than Column or Row is treated as an item-level grouping.
                default:
                    _itemGroupingValues.Add(value);
                    break;
            }
        }

        /// <summary>
        /// Orders values by their output variable's DisplayOrder only, ignoring the values
        /// themselves.
        /// </summary>
        public class GroupByOutputVariableComparer : IComparer<GroupByOutputVariableValue>
        {
            public int Compare(GroupByOutputVariableValue x, GroupByOutputVariableValue y)
            {
                return x.OutputVariable.DisplayOrder.CompareTo(y.OutputVariable.DisplayOrder);
            }
        }
    }
}
