/*
 * Renders aggregation results as one HTML table string. The constructor takes the value count and
 * starting aggregation method from the first aggregation. Process writes header rows for the
 * column groupings and one value-label row, then walks the grouping tree depth first, writing one
 * row per node. When the walk reaches a data-view item whose aggregation method differs from the
 * current one, it writes a new label row into the body. Process updates the current method as it
 * goes, so a second call starts from the last method seen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Text;
using CymeVik.Business.Workspaces.Aggregations;
using CymeVik.Business.Workspaces.Aggregations.AggregationMethods;
using CymeVik.Business.Workspaces.Aggregations.GroupBys;
using CymeVik.Business.Workspaces.Tables.Processors;

namespace CymeVik.Business.Workspaces.Tables
{
    public class HtmlAggregationTableGenerator
    {
        private const string CellTemplate = "\t\t\t<td>{0}</td>\r\n";

        private const string ColumnHeaderCellTemplate2
            = "\t\t\t<td colspan='{0}'>{1}</td>\r\n";

        private const string GroupRowClass = "GroupRow";
        private const string IndentClass = "Indent{0}";


        private const string ItemGroupRowClass = "ItemGroupRow";
        private const string ItemRowClass = "ItemRow";
        private const string RowHeaderTemplate = "\t\t\t<th>{0}</th>\r\n";
        private const string RowTemplate = "\t\t<tr class='{0}'>{1}</tr>\r\n";

        private const string RowTemplateNoClass = "\t\t<tr>{0}</tr>\r\n";

        /// <summary>
        /// Placeholders: {0} the extra CSS class, {1} the header rows, {2} the body rows.
        /// </summary>
        private const string TableTemplate
            = "\r\n<table class='HtmlTableLayout {0}'>\r\n    <thead>\r\n        {1}\r\n    </thead>\r\n    <tbody>\r\n        {2}\r\n    </tbody>\r\n</table>\r\n";

        private const string ValueLabelRowClass = "ValueLabelRow";

        private readonly int _valueCount;

        /// <summary>
        /// Changed while rows are built, so each label row names the method of the items below it.
        /// </summary>
        private AggregationMethodType _currentAggregationMethodType = AggregationMethodType.NotSet;

        private int _indentPixels = 15;

        /// <summary>
        /// With no aggregations, nodes without values get zero empty cells and labels use NotSet.
        /// </summary>
        public HtmlAggregationTableGenerator(AggregationCollection aggregations, TableDefinition tableDefinition)
        {
            Aggregations = aggregations;
            TableDefinition = tableDefinition;

            Aggregation first
                = (Aggregations.Count == 0
                       ? null : Aggregations[0]);
            if (first != null)
            {
                _valueCount = first.Values.Count;
                _currentAggregationMethodType = first.DataViewItemDefinition.AggregationMethodType;
            }
            else
            {
                _valueCount = 0;
                _currentAggregationMethodType = AggregationMethodType.NotSet;
            }
        }

        private AggregationCollection Aggregations { get; set; }
        public string CssClassName { get; set; }

        public int IndentPixels
        {
            get { return _indentPixels; }
            set { _indentPixels = value; }
        }
        private TableDefinition TableDefinition { get; set; }

        public string Process()
        {
            StringBuilder headers = new StringBuilder();
            StringBuilder rows = new StringBuilder();

            // The root only groups the others and gets no row of its own; only its children and
            // their descendants are written.
            AggregationGroupingTreeNode root = AggregationGroupingTreeNode.CreateRootNode(Aggregations);

            BuildColumnGroupByRows(headers);
            BuildValueHeaderRow(_currentAggregationMethodType, headers);


            foreach (AggregationGroupingTreeNode node in root.Children)
            {
                BuildRows(rows, node);
            }
            return string.Format(TableTemplate, CssClassName, headers, rows);
        }

        private static void AddEmptyCells(StringBuilder builder, int count)
        {
            for (int i = 0;
                 i < count;
                 i++)
            {
                builder.AppendFormat(CellTemplate, "");
            }
        }

        private void AddValueCells(StringBuilder builder, IEnumerable values)
        {
            foreach (object element in values)
            {
                builder.AppendFormat(CellTemplate, Encode(FormatValue(element)));
            }
        }

        private static string Encode(object value)
        {
            return WebUtility.HtmlEncode(Convert.ToString(value));
        }

        private void BuildRow(StringBuilder builder, string rowClass, string rowName, IEnumerable values)
        {
            StringBuilder sb2 = new StringBuilder();
            sb2.AppendFormat(RowHeaderTemplate, Encode(rowName));

            if (values != null)
                AddValueCells(sb2, values);
            else
                AddEmptyCells(sb2, _valueCount);

            builder.AppendFormat(RowTemplate, rowClass, sb2);
        }

        /// <summary>
        /// Writes one header row per value level of the column groupings. Adjacent groupings with
        /// the same value at that level share one cell with a colspan. For example, values A, A, B
        /// give a cell A with colspan 2 and a cell B with colspan 1.
        /// </summary>
        private void BuildColumnGroupByRows(StringBuilder builder)
        {
            List<GroupByGrouping> groupings = Aggregations.ColumnGroupings;

            if (groupings.Count == 0)
                return;

            // Every grouping is assumed to have as many values as the first one.
            int valueCount = groupings[0].Values.Count;

            for (int i = 0;
                 i < valueCount;
                 i++)
            {
                GroupByOutputVariableValue currentValue = null;
                int span = 0;
                StringBuilder sb = new StringBuilder();
                // The empty leading cell lines up with the row-name column of the body rows.
                sb.AppendFormat(RowHeaderTemplate, "");
                for (int g = 0;
                     g < groupings.Count;
                     g++)
                {
                    GroupByGrouping grouping = groupings[g];

                    // span counts the extra columns the current value covers, so the written
                    // colspan is span + 1.
                    if (currentValue == null)
                        currentValue = grouping.Values[i];
                    else if (currentValue != grouping.Values[i])
                    {
                        sb.AppendFormat(ColumnHeaderCellTemplate2, span + 1, Encode(currentValue.DisplayValue));
                        currentValue = grouping.Values[i];
                        span = 0;
                    }
                    else
                        span++;
                }
                // Writes the last run, which the loop itself never closes.
                if (currentValue != null)
                {
                    sb.AppendFormat(ColumnHeaderCellTemplate2, span + 1, Encode(currentValue));
                }
                builder.AppendFormat(RowTemplateNoClass, sb);
            }
        }


        /// <summary>
        /// The indent class comes from the node's depth; for example, ParentCount 2 on a group row
        /// gives class "GroupRow Indent2".
        /// </summary>
        private void BuildRow(StringBuilder builder, string rowClass, int indentLevel, string rowName, IEnumerable values)
        {
            string indentedRowClass = rowClass + " " + string.Format(IndentClass, indentLevel);
            BuildRow(builder, indentedRowClass, rowName, values);
        }

        private void BuildRows(StringBuilder builder, AggregationGroupingTreeNode node)
        {
            // Nodes without their own aggregation get _valueCount empty cells from BuildRow.
            IList<double?> values = (node.Aggregation == null
                                         ? null
                                         : node.Aggregation.Values);

            string rowClass = GroupRowClass;

            // A data-view item row takes precedence over an item-level group; anything else is
            // styled as a group row.
            if (node.IsDataViewItemGroup)
                rowClass = ItemRowClass;
            else if (node.IsItemLevelGroup)
                rowClass = ItemGroupRowClass;

            if (node.IsDataViewItemGroup)
            {
                DataViewItemDefinition dvItem;
                // An item node without its own aggregation takes its definition from its first
                // child's aggregation.
                if (node.Aggregation != null)
                    dvItem = node.Aggregation.DataViewItemDefinition;
                else
                    dvItem = node.FirstChildAggregation.DataViewItemDefinition;

                if (_currentAggregationMethodType != dvItem.AggregationMethodType)
                {
                    _currentAggregationMethodType = dvItem.AggregationMethodType;
                    BuildValueHeaderRow(_currentAggregationMethodType, builder);
                }
            }

            BuildRow(builder, rowClass, node.ParentCount, node.Name, values);
            // Children come right after their parent, so the output lists rows depth first in
            // pre-order.
            if (node.Children.Count > 0)
            {
                foreach (AggregationGroupingTreeNode child in node.Children)
                {
                    BuildRows(builder, child);
                }
            }
        }

        /// <summary>
        /// Writes one label per column grouping so each value column has a label above it. The row
        /// uses an empty row name, so its first cell stays blank.
        /// </summary>
        private void BuildValueHeaderRow(AggregationMethodType type, StringBuilder builder)
        {
            IList<string> labels = new List<string>();
            int colCount = Aggregations.ColumnGroupings.Count;
            for (int i = 0;
                 i < colCount;
                 i++)
            {
                labels.Add(type.Label);
            }

            // With no column groupings there is still one value column, so it gets one label.
            if (colCount == 0)
                labels.Add(type.Label);

            BuildRow(builder, ValueLabelRowClass, "", labels);
        }

        /// <summary>
        /// Null values show the table definition's NullValueIndicator, or an empty string when that
        /// is null.
        /// </summary>
        private string FormatValue(object value)
        {
            string val = TableDefinition.NullValueIndicator ?? "";
            if (value != null)
            {
                if (value is double?)
                {
                    // Rounds to three decimals by scaling; for example, 2.34567 becomes 2345.67,
                    // rounds to 2346, and prints as 2.346 in the current culture's format.
                    val = (Math.Round((((double?) value).Value)*1000)/1000).ToString();
                }
                else
                    val = value.ToString();
            }
            return val;
        }
    }
}
