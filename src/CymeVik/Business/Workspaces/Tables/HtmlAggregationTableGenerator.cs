/*
 * Renders an aggregation collection as one HTML table string. Process writes the thead first: one
 * row per column group-by level, then a value-label row. It then walks the grouping tree built
 * from the aggregations depth-first and writes one body row per node. Each row gets a CSS class
 * chosen from the node's kind and an Indent class from its depth. Row labels and cell text are
 * HTML-encoded, and nodes without an aggregation get blank cells padded to the first aggregation's
 * value count. _currentEffectiveHeader persists across the walk, so a new value-label row is
 * written only where the item header changes.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq.Expressions;
using System.Net;
using System.Text;
using CymeVik.Business.Workspaces.Aggregations;
using CymeVik.Business.Workspaces.Aggregations.GroupBys;
using CymeVik.Business.Workspaces.Tables.Processors;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.Workspaces.Tables {
    public class HtmlAggregationTableGenerator {
        #region Html Templates
        // For HTML table format creation
        private const string RowTemplateNoClass = "\t\t<tr>{0}</tr>\r\n";
        /// <summary>
        /// {0} is CssClassName, placed after the fixed HtmlTableLayout class; {1} takes the header
        /// rows and {2} the body rows. A null CssClassName formats as empty text, leaving only the
        /// fixed class.
        /// </summary>
        private const string TableTemplate =
            "\r\n<table class='HtmlTableLayout {0}'>\r\n    <thead>\r\n        {1}\r\n    </thead>\r\n    <tbody>\r\n        {2}\r\n    </tbody>\r\n</table>\r\n";

        private const string RowTemplate = "\t\t<tr class='{0}'>{1}</tr>\r\n";
        private const string RowHeaderTemplate = "\t\t\t<th>{0}</th>\r\n";
        /// <summary>
        /// {0} is the number of adjacent column groupings merged into this header cell; {1} is its
        /// encoded label.
        /// </summary>
        private const string ColumnHeaderCellTemplate2 = "\t\t\t<td colspan='{0}'>{1}</td>\r\n";
        private const string CellTemplate = "\t\t\t<td>{0}</td>\r\n";
        private const string GroupRowClass = "GroupRow";
        /// <summary>
        /// Filled with the node's ParentCount, so a node with ParentCount 2 gets the class Indent2.
        /// </summary>
        private const string IndentClass = "Indent{0}";
        private const string ItemGroupRowClass = "ItemGroupRow";
        private const string ItemRowClass = "ItemRow";
        private const string ValueLabelRowClass = "ValueLabelRow";
        #endregion

        /// <summary>
        /// Header of the most recent value-label row. It starts as the first aggregation's header,
        /// which the thead already shows, so BuildRows adds a body label row only when an item's
        /// header differs from this one.
        /// </summary>
        private string _currentEffectiveHeader;

        /// <summary>
        /// The number of values in each aggregation we're processing.
        /// This value better be the same for all Aggregations passed in.
        /// </summary>
        private readonly int _valueCount;
        private AggregationCollection Aggregations { get; set; }

        /// <summary>
        /// Gets or sets the CSS class name. 
        /// </summary>
        public string CssClassName { get; set; }

        private int _indentPixels = 15;

        public int IndentPixels {
            get { return _indentPixels; }
            set { _indentPixels = value; }
        }

        /// <summary>
        /// Null when the collection holds no aggregations.
        /// </summary>
        private DataViewItemDefinition IFirstDataViewItemDefinition {
            get {
                Aggregation firstAggregation = Aggregations.Count == 0 ? null : Aggregations[0];
                if (firstAggregation == null) {
                    return null;
                }
                return firstAggregation.DataViewItemDefinition;
            }
        }

        private TableDefinition TableDefinition { get; set; }

        /// <summary>
        /// Caches the value count and the starting header from the first aggregation. An empty
        /// collection gives a count of 0 and an empty header.
        /// </summary>
        public HtmlAggregationTableGenerator(AggregationCollection aggregations, TableDefinition tableDefinition) {
            Aggregations = aggregations;
            TableDefinition = tableDefinition;
            Aggregation firstAggregation = (Aggregations.Count == 0 ? null : Aggregations[0]);
            if (firstAggregation == null) {
                _valueCount = 0;
                _currentEffectiveHeader = "";
            }
            else {
                _valueCount = firstAggregation.Values.Count;
                _currentEffectiveHeader = firstAggregation.DataViewItemDefinition.EffectiveHeader;
            }
        }

        public string Process() {
            StringBuilder headerBuilder = new StringBuilder();
            StringBuilder datasetsBuilder = new StringBuilder();

            // The root node itself is never rendered; only its children, and their descendants,
            // become body rows.
            AggregationGroupingTreeNode rootNode = AggregationGroupingTreeNode.CreateRootNode(Aggregations);

            BuildColumnGroupByRows(headerBuilder);
            BuildValueHeaderRow(IFirstDataViewItemDefinition, headerBuilder);
            foreach (AggregationGroupingTreeNode childNode in rootNode.Children) {
                BuildRows(datasetsBuilder, childNode);
            }

            // The two builders are formatted through their ToString, so the header and body text
            // are placed into the template as built.
            return String.Format(TableTemplate, CssClassName, headerBuilder, datasetsBuilder);
        }

        /// <summary>
        /// Writes count blank cells; a count of 0 writes nothing.
        /// </summary>
        private static void AddEmptyCells(StringBuilder builder, int count) {
            for (int i = 0; i < count; i++) {
                builder.AppendFormat(CellTemplate, String.Empty);
            }
        }

        private void AddValueCells(StringBuilder builder, IEnumerable values) {
            foreach(object value in values) {
                // Formatting happens before encoding, so the null-value indicator text is
                // HTML-encoded like any other value.
                builder.AppendFormat(CellTemplate, WebUtility.HtmlEncode(FormatValue(value)));
            }
        }

        /// <summary>
        /// A row is a th label followed by one cell per value. A non-null but empty sequence yields
        /// a label with no cells.
        /// </summary>
        private void BuildRow(StringBuilder builder, string rowClass, string rowName, IEnumerable values) {
            StringBuilder rowBuilder = new StringBuilder();
            rowBuilder.AppendFormat(RowHeaderTemplate, WebUtility.HtmlEncode(rowName));
            if (values != null) {
                AddValueCells(rowBuilder, values);
            } else {
                // Nodes without an aggregation pass null values and still get _valueCount blank
                // cells, so their rows line up with value rows.
                AddEmptyCells(rowBuilder, _valueCount);
            }

            builder.AppendFormat(RowTemplate, rowClass, rowBuilder);
        }

        /// <summary>
        /// Writes one header row per group-by level, merging neighbouring column groupings that
        /// share a value at that level into a single cell with a colspan.
        /// </summary>
        private void BuildColumnGroupByRows(StringBuilder builder) {
            List<GroupByGrouping> colGroupBys = Aggregations.ColumnGroupings;
            if (colGroupBys.Count == 0) {
                return;
            }

            // Every grouping is indexed up to this count, so each must hold at least as many
            // values as the first one.
            int groupValueCount = colGroupBys[0].Values.Count;
            for (int i = 0; i < groupValueCount; i++) {

                // Do a colspan thing
                // For each groupby find the i'th value
                // Are they all the same?
                // Yes - increment counter
                // No - write out counter previous value and increment
                // finally (IF counter is not zero) write out counter last value
                GroupByOutputVariableValue prevValue = null;
                int currentColspan = 0;
                StringBuilder rowBuilder = new StringBuilder();
                // Empty cell above the row-label column.
                rowBuilder.AppendFormat(RowHeaderTemplate, String.Empty);
                for (int j = 0; j < colGroupBys.Count; j++) {
                    GroupByGrouping grouping = colGroupBys[j];
                    // Example: level-0 values A, A, B across three columns. j=0 sets prev to A;
                    // j=1 matches, so the colspan counter becomes 1; j=2 differs, so A is written
                    // with colspan 2 and prev becomes B. After the loop, B is written with colspan
                    // 1.
                    if (prevValue == null) {
                        // first one
                        prevValue = grouping.Values[i];

                    } else if (!ReferenceEquals(prevValue, grouping.Values[i])) {
                        // Values are compared with ReferenceEquals, so two equal values held in
                        // separate objects start separate cells.
                        rowBuilder.AppendFormat(ColumnHeaderCellTemplate2, currentColspan + 1, WebUtility.HtmlEncode(Convert.ToString(prevValue.DisplayValue)));
                        prevValue = grouping.Values[i];
                        currentColspan = 0;
                    } else {
                        currentColspan++;
                    }
                }

                // Writes the last run, which the loop always leaves pending.
                if (prevValue != null) {
                    rowBuilder.AppendFormat(ColumnHeaderCellTemplate2, currentColspan + 1, WebUtility.HtmlEncode(prevValue.ToString()));
                }

                builder.AppendFormat(RowTemplateNoClass, rowBuilder);
            }
        }

        /// <summary>
        /// Appends the indent class to the row class, for example "ItemRow Indent1" for a node with
        /// ParentCount 1.
        /// </summary>
        private void BuildRow(StringBuilder builder, string rowClass, int indentLevel, string rowName, IEnumerable<AggregatedValue> values) {
            string newRowClass = rowClass + " " + String.Format(IndentClass, indentLevel);
            BuildRow(builder, newRowClass, rowName, values);
        }

        private void BuildRows(StringBuilder builder, AggregationGroupingTreeNode node) {
            // Group nodes without their own aggregation pass null values, which BuildRow pads with
            // blank cells.
            IList<AggregatedValue> values = (node.Aggregation == null ? null : node.Aggregation.Values);

            string rowClass = GroupRowClass; 
            // ItemRow takes precedence when a node is both a data-view-item group and an
            // item-level group.
            if (node.IsDataViewItemGroup) {
                rowClass = ItemRowClass;
            }
            else if (node.IsItemLevelGroup) {
                rowClass = ItemGroupRowClass;
            }

            if (node.IsDataViewItemGroup) {
                DataViewItemDefinition itemDefinition;
                if (node.Aggregation != null) {
                    itemDefinition = node.Aggregation.DataViewItemDefinition;
                } else {
                    // A node without its own aggregation takes the item definition from its first
                    // child's aggregation.
                    itemDefinition = node.FirstChildAggregation.DataViewItemDefinition;
                }
                // Example: items headed "Count", "Count", "Percent". Only the third item differs
                // from the current header, so one label row is written before it.
                if (_currentEffectiveHeader != itemDefinition.EffectiveHeader) {
                    _currentEffectiveHeader = itemDefinition.EffectiveHeader;
                    BuildValueHeaderRow(itemDefinition, builder);
                }
            }

            // The parent row is written before its children, so the output is in pre-order.
            BuildRow(builder, rowClass, node.ParentCount, node.Name, values);

            if (node.Children.Count > 0) {
                foreach (AggregationGroupingTreeNode childNode in node.Children) {
                    BuildRows(builder, childNode);
                }
            }
        }

        /// <summary>
        /// Produces one label cell per column grouping, each holding the item's effective header.
        /// With three column groupings, the row shows that header three times.
        /// </summary>
        private void BuildValueHeaderRow(DataViewItemDefinition itemDefinition, StringBuilder builder) {
            IList<string> headerEntries = new List<string>();
            int valueHeaderCount = Aggregations.ColumnGroupings.Count;
            for (int i = 0; i < valueHeaderCount; i++) {
                headerEntries.Add(itemDefinition.EffectiveHeader);
            }
            // Without column groupings there is a single value column, labelled with the item's
            // effective template instead.
            if (valueHeaderCount == 0 && itemDefinition != null) {
                // No outputvars... use template
                headerEntries.Add(itemDefinition.EffectiveTemplate);
            }

            // Label rows have an empty row label and no indent class.
            BuildRow(builder, ValueLabelRowClass, "", (IEnumerable)headerEntries);
        }

        /// <summary>
        /// A null value becomes NullValueIndicator, or empty text when that is null too. An
        /// AggregatedValue uses its own formatting, and any other value, including header strings,
        /// uses ToString.
        /// </summary>
        private string FormatValue(object value) {
            string formattedValue = (TableDefinition.NullValueIndicator ?? "");
            if (value != null) {
                if (value is AggregatedValue) {
                    formattedValue = ((AggregatedValue)value).FormattedValue();
                }
                else {
                    formattedValue = value.ToString();
                }
            }
            return formattedValue;
        }
    }
}
