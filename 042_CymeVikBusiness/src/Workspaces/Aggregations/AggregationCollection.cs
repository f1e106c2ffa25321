/*
 * Builds a cross-tab grid from flat aggregation results: after sorting, consecutive results
 * sharing an item definition id and row grouping become one Aggregation row whose Values are
 * filled in column order. The first row's column groupings become the column headings, and each
 * later row is checked against them position by position. A second constructor starts from given
 * headings and lets callers Add rows directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.Workspaces.Aggregations.GroupBys;

namespace CymeVik.Business.Workspaces.Aggregations
{
    /// <summary>
    /// A wrapper class for a list of aggregations.
    /// Contains a list of groupings representing the cross-tabulated columns and a list of items representing the unique aggregations.
    /// </summary>
    public sealed class AggregationCollection
    {
        private readonly List<GroupByGrouping> _columnGroupings = new List<GroupByGrouping>();
        private readonly List<Aggregation> _items = new List<Aggregation>();
        public List<GroupByGrouping> ColumnGroupings { get { return _columnGroupings; } }

        public AggregationCollection(List<AggregationResult> aggregationResults)
        {
            // List.Sort reorders the caller's list in place; the loop needs each row's results
            // adjacent and in column order, since a row change is detected only against the
            // previous result.
            aggregationResults.Sort();

            int rowIndex = -1;
            int colIndex = -1;
            GroupByGrouping lastRowGrouping = null;
            Aggregation lastAggregation = null;
            int lastDataViewItemDefinitionId = int.MinValue;

            foreach (AggregationResult aggregationResult in aggregationResults)
            {
                GroupByGrouping columnLevelGroupByGrouping = aggregationResult.ColumnLevelGroupByGrouping;
                GroupByGrouping rowLevelGroupByGrouping = aggregationResult.RowLevelGroupByGrouping;

                // A new row starts when the item definition id or row grouping differs from the
                // previous result, e.g. results (A,r1,c1),(A,r1,c2),(A,r2,c1) give two rows
                // holding two values and one value.
                if (lastAggregation == null || lastDataViewItemDefinitionId != aggregationResult.ItemDefinition.DataViewItemDefinitionId ||
                    !rowLevelGroupByGrouping.Equals(lastRowGrouping))
                {
                    rowIndex++;
                    colIndex = -1;
                    lastDataViewItemDefinitionId = aggregationResult.ItemDefinition.DataViewItemDefinitionId;
                    lastRowGrouping = rowLevelGroupByGrouping;
                    lastAggregation = new Aggregation(aggregationResult.ItemDefinition, rowLevelGroupByGrouping);
                    _items.Add(lastAggregation);
                }

                if (rowIndex == 0) // add the column headings from the first row
                {
                    _columnGroupings.Add(columnLevelGroupByGrouping);
                }

                colIndex++;
                // Each row's column grouping must equal the heading at the same position; on the
                // first row this compares against the heading just added.
                if (_columnGroupings.Count > 0 && !columnLevelGroupByGrouping.Equals(_columnGroupings[colIndex]))
                {
                    throw new Exception("Mismatch on column group validation. On row: " + rowLevelGroupByGrouping + "; for Column: " + columnLevelGroupByGrouping);
                }

                lastAggregation.Values.Add(aggregationResult.Result);
            }
        }

        public IEnumerable<Aggregation> GetAggregation(int dataViewItemDefinitionId)
        {
            return _items.Where(item => item.DataViewItemDefinition.DataViewItemDefinitionId == dataViewItemDefinitionId);
        }

        public int Count { get { return _items.Count; } }

        public IEnumerator<Aggregation> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        public Aggregation this[int index]
        {
            get { return _items[index]; }
            set { _items[index] = value; }
        }
        public AggregationCollection(List<GroupByGrouping> columnGroupings) {
            ColumnGroupings.AddRange(columnGroupings);
        }
        public void Add(Aggregation item) {
            _items.Add(item);
        }
    }
}
