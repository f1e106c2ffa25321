/*
 * Holds one output row: the item definition, the row grouping it belongs to and a list of
 * aggregated values that callers fill, which AggregationCollection does with one value per column
 * grouping. ToString prints the grouping followed by the values in braces, separated by commas.
 */
using CymeVik.Business.Workspaces.Aggregations.GroupBys;
using CymeVik.Business.Workspaces.Utils;
using System.Collections.Generic;
using System.Text;

namespace CymeVik.Business.Workspaces.Aggregations
{
    public sealed class Aggregation
    {
        private readonly DataViewItemDefinition _dataViewItemDefinition;
        private readonly GroupByGrouping _rowGrouping;
        private readonly List<AggregatedValue> _values = new List<AggregatedValue>();

        public DataViewItemDefinition DataViewItemDefinition => _dataViewItemDefinition;
        public GroupByGrouping RowGrouping => _rowGrouping;
        public List<AggregatedValue> Values => _values;

        public Aggregation(DataViewItemDefinition dataViewItemDefinition, GroupByGrouping rowGrouping)
        {
            _dataViewItemDefinition = dataViewItemDefinition;
            _rowGrouping = rowGrouping;
        }

        public override string ToString()
        {
            var builder = new StringBuilder();
            builder.Append(_rowGrouping.ToString());
            builder.Append(" {");
            foreach (var value in _values)
            {
                builder.Append(value);
                builder.Append(", ");
            }
            // Removes the last ", " separator; with no values it removes the " {" instead, leaving
            // the grouping followed by " }".
            builder.Remove(builder.Length - 2, 2);
            builder.Append(" }");
            return builder.ToString();
        }
    }
}
