using CymeVik.Business.Workspaces.Aggregations;

namespace CymeVik.Business.Workspaces.Tables
{
    /// <summary>
    /// Translates a <see cref="AggregationCollection"/> to a <see cref="TableDefinition"/>.
    /// </summary>
    public interface ITableLayoutProcessor
    {
        /// <summary>
        /// Renders the aggregations in the table definition's layout and returns the result as a
        /// string.
        /// </summary>
        string Process(AggregationCollection aggregations, TableDefinition tableDefinition);
    }
}
