/*
 * Defines a callback that turns subject, entity and interval ids, their types, a category and a
 * missing-values flag into a string.
 */
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.DataSets.Export
{
    public delegate string CrossTabValueProviderDelegate(int subjectId, int entityId, DataSetExportableEntityType entityType, VariableType variableType, int intervalId, VariableGroupCategory category, bool includeMissingValues);
}
