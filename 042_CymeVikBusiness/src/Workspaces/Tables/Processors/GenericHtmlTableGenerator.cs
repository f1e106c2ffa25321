/*
 * Adapts the aggregation HTML generator to the table-layout processor interface, creating a fresh
 * HtmlAggregationTableGenerator for each Process call and passing it the configured CSS class.
 */
using CymeVik.Business.Workspaces.Aggregations;
using CymeVik.Common.Core.Workspaces;

namespace CymeVik.Business.Workspaces.Tables.Processors
{
    class GenericHtmlTableGenerator : ITableLayoutProcessor
    {
        #region Constructor

        public GenericHtmlTableGenerator(string cssClassName, TableLayoutType tableLayoutType)
        {
            CssClassName = cssClassName;
            TableLayoutType = tableLayoutType;
        }

        #endregion

        #region Public Members

        public string CssClassName { get; set; }

        public TableLayoutType TableLayoutType { get; set; }


        public string Process(AggregationCollection aggregations, TableDefinition tableDefinition)
        {
            var htmlGenerator = new HtmlAggregationTableGenerator(aggregations, tableDefinition);
            // CssClassName is read on each call, so changing the property affects only later
            // calls.
            htmlGenerator.CssClassName = CssClassName;
            return htmlGenerator.Process();
        }

        #endregion
    }
}
