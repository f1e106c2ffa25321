using CymeVik.Business.Workspaces.Aggregations.GroupBys;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CymeVik.Business.Workspaces.Aggregations
{
    public sealed class AggregationCollection
    {
        private readonly List<GroupByGrouping> _columnGroupings = new List<GroupByGrouping>();
        private readonly List<Aggregation> _items = new List<Aggregation>();

        public List<GroupByGrouping> ColumnGroupings => _columnGroupings;
        public int Count => _items.Count;

        /// <summary>
        /// Sorting must put results next to each other by item and row grouping, with columns in a
        /// consistent order; a new Aggregation starts whenever the item or the row grouping
        /// changes.
        /// </summary>
        public AggregationCollection(List<AggregationResult> aggregationResults)
        {
            // Grouping the columns together for each large group.
            // This could be a hard to follow algorithm
            aggregationResults.Sort();
            int definitionIndex = -1;
            int rowIndex = -1;

            GroupByGrouping previousRowGrouping = null;
            Aggregation currentAggregation = null;
            int previousDataViewItemDefinitionId = int.MinValue;
            foreach (var aggregationResult in aggregationResults)
            {
                var columnGrouping = aggregationResult.ColumnLevelGroupByGrouping;
                var rowGrouping = aggregationResult.RowLevelGroupByGrouping;
                if (currentAggregation == null || previousDataViewItemDefinitionId != aggregationResult.ItemDefinition.DataViewItemDefinitionId || !rowGrouping.Equals(previousRowGrouping))
                {
                    // New row instance. Either because we've changed to a new instance variable, or because we've hit the first/next row of the new instance.
                    definitionIndex++;
                    rowIndex = -1;

                    previousDataViewItemDefinitionId = aggregationResult.ItemDefinition.DataViewItemDefinitionId;
                    previousRowGrouping = rowGrouping;
                    currentAggregation = new Aggregation(aggregationResult.ItemDefinition, rowGrouping);
                    _items.Add(currentAggregation);
                }
                // Column groupings are taken only from the first item and row; every later row
                // must match them in the same order.
                if (definitionIndex == 0)
                {
                    // We only need to track column groupings once because all items must share the exact same groupings, which is validated below.
                    _columnGroupings.Add(columnGrouping);
                }

                rowIndex++;
                if (_columnGroupings.Count > 0
                    && !columnGrouping.Equals(_columnGroupings[rowIndex]))
                {
                    throw new Exception($"Mismatch on column group validation. On row: {rowGrouping}; for Column: {columnGrouping}");
                }
                currentAggregation.Values.Add(aggregationResult.Result);
            }
        }

        public IEnumerable<Aggregation> GetAggregation(int dataViewItemDefinitionId)
        {
            return _items.Where(item => item.DataViewItemDefinition.DataViewItemDefinitionId == dataViewItemDefinitionId);
        }

        public IEnumerator<Aggregation> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        // Added so AutoMapper could do it's thing without a fuss.
        public AggregationCollection(List<GroupByGrouping> columnGroupings)
        {
            ColumnGroupings.AddRange(columnGroupings);
        }

        public Aggregation this[int index]
        {
            get { return _items[index]; }
            set { _items[index] = value; }
        }

        public void Add(Aggregation item)
        {
            _items.Add(item);
        }
    }
}
