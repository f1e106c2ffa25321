/*
 * Builds a runnable form of a stored group-by column. It looks up the column's output variable in
 * the export metadata and adds the entity id, entity type, variable group category and a
 * categorical flag. The source's output variable id, display name, display order and group-by type
 * are kept.
 */
using System;
using CymeVik.Business.DataSets.Export;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.Workspaces.Aggregations.GroupBys
{
  public sealed class ExecutableGroupByOutputVariable : GroupByOutputVariable
  {
    public Int32 EntityId { get; private set; }
    public DataSetExportableEntityType EntityType { get; private set; }
    public VariableGroupCategory Category { get; private set; }
    public Boolean IsCategorical { get; private set; }

    public static ExecutableGroupByOutputVariable Create( DataSetExportMetaData exportMetaData, GroupByOutputVariable variable )
    {
      ExportColumnDefinition columnDefinition = exportMetaData.GetColumnDefinitionByOutputVariableId( variable.DataSetOutputVariableId );
      // A column with no entity id gets -1 here rather than null.
      var entityId = columnDefinition.EntityId == null ? -1 : columnDefinition.EntityId.Value;
      // Checkbox variables count as categorical, along with every type that IsCategorical accepts.
      var isCategorical = columnDefinition.VariableType.IsCategorical() || columnDefinition.VariableType == VariableType.CHECKBOX;
      var variableGroupCategory = columnDefinition.VariableGroupCategory;

      // The constructor passes GroupByType.NotSet to the base, and the base constructor sets
      // DisplayOrder to -1. Both values are therefore copied from the source in the initializer,
      // which runs after the constructor.
      return new ExecutableGroupByOutputVariable( entityId, columnDefinition.EntityType, variableGroupCategory, isCategorical, variable.DataSetOutputVariableId, variable.DisplayName )
             {
               DisplayOrder = variable.DisplayOrder,
               GroupByType = variable.GroupByType
             };
    }

    /// <summary>
    /// The base constructor chains to the parameterless one, so OnCreated runs before any of these
    /// assignments.
    /// </summary>
    public ExecutableGroupByOutputVariable( Int32 entityId, DataSetExportableEntityType entityType, VariableGroupCategory category, Boolean isCategorical, Int32 outputVariableId, String displayName ) : base( GroupByType.NotSet )
    {
      DataSetOutputVariableId = outputVariableId;
      DisplayName = displayName;
      EntityId = entityId;
      EntityType = entityType;
      Category = category;
      IsCategorical = isCategorical;
    }
  }
}
