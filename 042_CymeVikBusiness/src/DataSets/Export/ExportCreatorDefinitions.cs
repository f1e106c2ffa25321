/*
 * Declares the callback CalculatedVariable calls to fetch one cross-tab value for a given subject,
 * variable and interval.
 */
using Enum = CymeVik.Common.Core.Enums;

namespace CymeVik.Business.DataSets.Export
{
	public delegate string CrossTabValueProviderDelegate(int subjectId, int entityId, Enum.DataSetExportableEntityType entityType, Enum.VariableType variableType, int intervalId, Enum.VariableGroupCategory category, bool includeMissingValues);
}
