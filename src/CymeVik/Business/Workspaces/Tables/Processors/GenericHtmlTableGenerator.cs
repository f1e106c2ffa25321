using CymeVik.Business.Workspaces.Aggregations;
using CymeVik.Common.Core.Workspaces;

namespace CymeVik.Business.Workspaces.Tables.Processors
{
    /// <summary>
    /// The Generic Html Table Generator, generates an Html Table from an aggregation collection.
    /// </summary>
    internal class GenericHtmlTableGenerator : ITableLayoutProcessor
    {
        public GenericHtmlTableGenerator(string cssClassName, TableLayoutType tableLayoutType)
        {
            CssClassName = cssClassName;
            TableLayoutType = tableLayoutType;
        }

        public string CssClassName { get; set; }
        public TableLayoutType TableLayoutType { get; set; }

        /// <summary>
        /// Produce an Html Table from the aggregate data.  
        /// </summary>
        /// <param name="aggregations">Aggregations</param>
        /// <param name="tableDefinition">Table Definition</param>
        /// <returns>an Html Table as a string</returns>
        public string Process(AggregationCollection aggregations, TableDefinition tableDefinition)
        {
            // A new generator is built per call, so no state carries over between Process calls.
            return new HtmlAggregationTableGenerator(aggregations, tableDefinition)
                       {CssClassName = this.CssClassName}
                .Process();
        }
    }
}
