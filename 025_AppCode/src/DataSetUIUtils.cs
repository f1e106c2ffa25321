using CymeVik.Business.DataSets;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Xsd;

/// <summary>
/// Provides helper methods for data sets
/// </summary>
public static class DataSetUIUtils
{
  /// <summary>
  /// Gets the display name of a data set variable type.
  /// </summary>
  /// <param name="filterVariableRow">The filter variable row.</param>
  public static string GetDataSetVariableTypeDisplayName( FilterDataSet.FilterVariableRow filterVariableRow )
  {
    // The raw ids are cast without a range check. A value matching no known member gives null,
    // unless the entity type is Observation or Microsite.
    return GetDataSetVariableTypeDisplayName( ( VariableGroupCategory ) filterVariableRow.CategoryId, ( DataSetExportableEntityType ) filterVariableRow.EntityTypeId,
                                              VariableType.GetByInt( filterVariableRow.VariableTypeId ) );
  }

  /// <summary>
  /// Gets the display name of data set variable type.
  /// </summary>
  /// <param name="inputVariable">The data set input variable.</param>
  public static string GetDataSetVariableTypeDisplayName( DataSetInputVariable inputVariable )
  {
    return GetDataSetVariableTypeDisplayName( inputVariable.Category, inputVariable.EntityType, inputVariable.VariableType );
  }

  /// <summary>
  /// Gets the display name for some popular data set variable types.
  /// </summary>
  /// <param name="category">The category.</param>
  /// <param name="entityType">Type of the entity.</param>
  /// <param name="variableType">Type of the variable.</param>
  public static string GetDataSetVariableTypeDisplayName( VariableGroupCategory category,
      DataSetExportableEntityType entityType, VariableType variableType )
  {
    bool isDosage = category == VariableGroupCategory.MedicationDosage;
    // For blocks and block groups, the MedicationDosage category chooses the Dosage text; any
    // other category chooses Exposure.
    if( entityType == DataSetExportableEntityType.MedicationExposureBlock || entityType == DataSetExportableEntityType.MedicationExposureBlockGroup )
    {
      if( entityType == DataSetExportableEntityType.MedicationExposureBlock )
      {
        return isDosage
            ? ApplicationContext.ResourceProvider.GetListItemText( ResourceType.List, "DataSetVariableType", "MedicationDosage" )
            : ApplicationContext.ResourceProvider.GetListItemText( ResourceType.List, "DataSetVariableType", "MedicationExposure" );
      }

      if( entityType == DataSetExportableEntityType.MedicationExposureBlockGroup )
      {
        return isDosage
            ? ApplicationContext.ResourceProvider.GetListItemText( ResourceType.List, "DataSetVariableType", "MedicationGroupDosage" )
            : ApplicationContext.ResourceProvider.GetListItemText( ResourceType.List, "DataSetVariableType", "MedicationGroupExposure" );
      }
    }

    // Observation and Microsite look up text per VariableType, keyed by its IntValue.
    if( entityType == DataSetExportableEntityType.Observation || entityType == DataSetExportableEntityType.Microsite )
      return ApplicationContext.ResourceProvider.GetListItemText( ResourceType.List, "VariableType", variableType.IntValue );

   // Any other entity type has no display name; callers must handle null.
   return null;
  }

  /// <summary>
  /// A SingleSource output uses its first input's type name when there is one. Otherwise the
  /// OutputVariableType text is used.
  /// </summary>
  public static string GetDataSetVariableTypeDisplayName( DataSetOutputVariable variable )
  {
    if( variable.OutputVariableType == OutputVariableType.SingleSource )
    {
      var typeName = GetDataSetVariableTypeDisplayName( variable.FirstDataSetInputVariable );

      if( typeName != null )
        return typeName;
    }

    return ApplicationContext.ResourceProvider.GetListItemText( ResourceType.List, "OutputVariableType", variable.OutputVariableType );
  }
}
