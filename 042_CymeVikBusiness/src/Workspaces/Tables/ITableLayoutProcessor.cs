/*
 * Contract for turning an AggregationCollection and a TableDefinition into one string.
 */
using CymeVik.Business.Workspaces.Aggregations;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.Workspaces.Tables {
    public interface ITableLayoutProcessor {

        string Process(AggregationCollection aggregations, TableDefinition tableDefinition);

    }

}
