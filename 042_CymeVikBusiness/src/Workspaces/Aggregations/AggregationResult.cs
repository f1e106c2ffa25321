/*
 * Holds one aggregated value for a data view item, together with the group-by values that produced
 * it. The constructor splits the grouping's values into row, column and item lists by group-by
 * type and sorts each list by its output variable's display order. Results compare by the item's
 * display order first, then the row values, then the item values, then the column values, so a
 * sorted list runs row by row. The two grouping properties build a new grouping from the split
 * lists each time they are read.
 */
using System;
using System.Collections.Generic;
using CymeVik.Business.Workspaces.Aggregations.GroupBys;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.Workspaces.Aggregations
{
	/// <summary>
	/// Comparing expects both results to have at least as many row, item and column values as this
	/// one, because entries are paired by index.
	/// </summary>
	public sealed class AggregationResult : IComparable<AggregationResult>
	{
		private readonly List<GroupByOutputVariableValue> _columnGroupingValues = new List<GroupByOutputVariableValue>();
		private readonly DataViewItemDefinition _itemDefinition;
		private readonly List<GroupByOutputVariableValue> _itemGroupingValues = new List<GroupByOutputVariableValue>();
		private readonly List<GroupByOutputVariableValue> _rowGroupingValues = new List<GroupByOutputVariableValue>();

		public AggregationResult(GroupByGrouping groupByGrouping, DataViewItemDefinition itemDefinition, double? result)
		{
			GroupByGrouping = groupByGrouping;
			_itemDefinition = itemDefinition;
			Result = result;

			// Fills and sorts the three lists once, before CompareTo or the grouping properties
			// can use them.
			AddValuesToCategories(groupByGrouping);
		}

		public int CompareTo(AggregationResult other)
		{
			// Item display order wins: an item with order 1 sorts before one with order 2,
			// whatever their grouping values.
			var displayOrderCompare = _itemDefinition.DisplayOrder.CompareTo(other._itemDefinition.DisplayOrder);
			if (displayOrderCompare != 0)
			{
				return displayOrderCompare;
			}
			// Lists are sorted by display order, so index i pairs values of the same output
			// variable when both results come from the same grouping layout.
			for (int i = 0; i < _rowGroupingValues.Count; i++)
			{
				var mine = _rowGroupingValues[i];
				var yours = other._rowGroupingValues[i];
				var rowComparison = CompareGroupByOutputVariableValue(mine, yours);
				if (rowComparison != 0)
				{
					return rowComparison;
				}
			}
			for (int i = 0; i < _itemGroupingValues.Count; i++)
			{
				var mine = _itemGroupingValues[i];
				var yours = other._itemGroupingValues[i];
				var itemComparison = CompareGroupByOutputVariableValue(mine, yours);
				if (itemComparison != 0)
				{
					return itemComparison;
				}
			}
			for (int i = 0; i < _columnGroupingValues.Count; i++)
			{
				var mine = _columnGroupingValues[i];
				var yours = other._columnGroupingValues[i];
				var colComparison = CompareGroupByOutputVariableValue(mine, yours);
				if (colComparison != 0)
				{
					return colComparison;
				}
			}
			// Reached only when every pair is equal, and displayOrderCompare is 0 here.
			return displayOrderCompare;
		}

		public GroupByGrouping GroupByGrouping { get; private set; }
		public double? Result { get; private set; }

		/// <summary>
		/// Creates a GroupByGrouping that has only the column level group by values.
		/// </summary>
		public GroupByGrouping ColumnLevelGroupByGrouping
		{
			get
			{
				// The returned grouping is a new object built from the column list on each read.
				var columnLevelGrouping = new GroupByGrouping();
				columnLevelGrouping.AddValues(_columnGroupingValues);
				return columnLevelGrouping;
			}
		}

		/// <summary>
		/// Creates a GroupByGrouping that has the row and dataview item group by values only.
		/// </summary>
		public GroupByGrouping RowLevelGroupByGrouping
		{
			get
			{
				// Row values come before item values, the same order CompareTo uses.
				var rowLevelGrouping = new GroupByGrouping();
				rowLevelGrouping.AddValues(_rowGroupingValues);
				rowLevelGrouping.AddValues(_itemGroupingValues);
				return rowLevelGrouping;
			}
		}

		public DataViewItemDefinition ItemDefinition
		{
			get { return _itemDefinition; }
		}

		public override string ToString()
		{
			return GroupByGrouping.ToString();
		}


		private void AddValuesToCategories(GroupByGrouping groupByGrouping)
		{
			// Each list is sorted after all values are placed, so its order does not depend on the
			// order of groupByGrouping.Values.
			foreach (var groupByValue in groupByGrouping.Values) AddValueToCategory(groupByValue);
			var comparer = new GroupByOutputVariableComparer();
			_columnGroupingValues.Sort(comparer);
			_itemGroupingValues.Sort(comparer);
			_rowGroupingValues.Sort(comparer);
		}

		private void AddValueToCategory(GroupByOutputVariableValue value)
		{
			// Any group-by type other than Column or Row goes to the item list.
			switch (value.OutputVariable.GroupByType)
			{
				case GroupByType.Column:
					_columnGroupingValues.Add(value);
					break;
				case GroupByType.Row:
					_rowGroupingValues.Add(value);
					break;
				default:
					_itemGroupingValues.Add(value);
					break;
			} 
		}

		private static int CompareGroupByOutputVariableValue(GroupByOutputVariableValue x, GroupByOutputVariableValue y)
		{
			// Values of different output variables order by display order; only values of the same
			// display order compare by value.
			if (x.OutputVariable.DisplayOrder != y.OutputVariable.DisplayOrder)
			{
				return x.OutputVariable.DisplayOrder.CompareTo(y.OutputVariable.DisplayOrder);
			}
			return CompareNullableDouble(x.Value, y.Value);
		}

		private static int CompareNullableDouble(double? x, double? y)
		{
		    // Nulls sort last: null against 5 maps null to double.MaxValue and returns 1, while
		    // two nulls are equal through the first check.
		    if (x == y) return 0;
		    double xVal = x.HasValue ? x.Value : double.MaxValue;
		    double yVal = y.HasValue ? y.Value : double.MaxValue;
		    if (xVal < yVal) return -1;
		    return 1;
		}

		/// <summary>
		/// Orders by display order only; List.Sort is not stable, so ties may end up in any order.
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
