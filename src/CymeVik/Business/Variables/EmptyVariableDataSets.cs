/*
 * Holds one empty pick-list table and one empty missing-value table, created once and shared
 * through public static fields, so any rows a caller adds are seen by every other caller.
 */
using CymeVik.Data.Xsd;

namespace CymeVik.Business.Variables
{
    public static class EmptyVariableDataSets
    {
        public static VariablePickListElementDataSet.VariablePickListElementDataTable PickListTable = new VariablePickListElementDataSet.VariablePickListElementDataTable();
        public static VariableMissingValueDataSet.VariableMissingValueDataTable MissingValuesTable = new VariableMissingValueDataSet.VariableMissingValueDataTable();
    }
}
