/*
 * Wraps a group-by output variable with the export column metadata needed to run the aggregation:
 * entity id and type, variable group category, and whether it is categorical. Create looks up the
 * column definition by the variable's output variable id, derives these values, and copies the
 * display name, display order and group-by type from the source variable.
 */
using CymeVik.Business.DataSets.Export;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.Workspaces.Aggregations.GroupBys {
    /// <summary>
    /// Represents an output variable with required meta data to execute the aggregation.
    /// </summary>
    public sealed class ExecutableGroupByOutputVariable : GroupByOutputVariable {
        /// <summary>
        /// Holds -1 when built by Create from a column definition that has no entity id.
        /// </summary>
        public int EntityId { get; private set; }
        public DataSetExportableEntityType EntityType { get; private set; }
        public VariableGroupCategory Category { get; private set; }
        public bool IsCategorical { get; private set; }

        /// <summary>
        /// Creates an instance of ExecutableGroupByOutputVariable from the DataSetExportMetaData and the GroupByOutputVariable.
        /// </summary>
        /// <param name="exportMetaData">Metadata to use for the export.</param>
        /// <param name="variable">Variable to build ExecutableGroupByOutputVariable from.</param>
        /// <returns>Created instance of ExecutableGroupByOutputVariable.</returns>
        public static ExecutableGroupByOutputVariable Create(DataSetExportMetaData exportMetaData, GroupByOutputVariable variable) {
            ExportColumnDefinition columnDefinition = exportMetaData.GetColumnDefinitionByOutputVariableId(variable.DataSetOutputVariableId);
            // A null entity id is stored as -1, so EntityId never holds null.
            int entityId = !columnDefinition.EntityId.HasValue ? -1 : columnDefinition.EntityId.Value;
            // Checkbox variables count as categorical along with every type for which
            // IsCategorical returns true.
            bool isCategorical = columnDefinition.VariableType.IsCategorical() || columnDefinition.VariableType == VariableType.Checkbox;
            VariableGroupCategory entityCategory = columnDefinition.VariableGroupCategory;
            // The constructor passes GroupByType.NotSet to the base, so GroupByType must be set
            // here.
            return new ExecutableGroupByOutputVariable(entityId, columnDefinition.EntityType, entityCategory, isCategorical, variable.DataSetOutputVariableId, variable.DisplayName) {
                DisplayOrder = variable.DisplayOrder,
                GroupByType = variable.GroupByType
            };
        }

        public ExecutableGroupByOutputVariable(int entityId, DataSetExportableEntityType entityType, VariableGroupCategory category,
                                               bool isCategorical, int outputVariableId, string displayName)
            : base(GroupByType.NotSet) {
            DataSetOutputVariableId = outputVariableId;
            DisplayName = displayName;
            EntityId = entityId;
            EntityType = entityType;
            Category = category;
            IsCategorical = isCategorical;
        }
    }
}
