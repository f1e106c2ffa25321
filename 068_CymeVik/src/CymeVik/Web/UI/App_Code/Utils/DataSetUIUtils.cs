/*
 * Chooses a localized type label for a data set variable from the resource provider. The
 * filter-row and input-variable overloads unpack category, entity type and variable type into the
 * three-argument overload. The output-variable overload uses that result for simple outputs and
 * otherwise falls back to a label for the output type.
 */
namespace CymeVik.Web.UI.App_Code.Utils {
    using CymeVik.Business.DataSets;
    using CymeVik.Business.Variables;
    using CymeVik.Common.Core.Applications;
    using CymeVik.Common.Core.Applications.ResourceManagement;
    using CymeVik.Common.Core.Enums;
    using CymeVik.Data.Xsd;

    public static class DataSetUIUtils {
        public static string GetDataSetVariableTypeDisplayName(FilterDataSet.FilterVariableRow filterVariableRow) {
            // The row's int ids are cast to the enums, and the variable type is looked up by its
            // int id.
            return GetDataSetVariableTypeDisplayName((VariableGroupCategory)filterVariableRow.CategoryId,
                (DataSetExportableEntityType)filterVariableRow.EntityTypeId,
                VariableType.GetByInt(filterVariableRow.VariableTypeId));
        }

        public static string GetDataSetVariableTypeDisplayName(DataSetInputVariable inputVariable) {
            return GetDataSetVariableTypeDisplayName(inputVariable.Category,
                inputVariable.EntityType,
                inputVariable.VariableType);
        }

        /// <summary>
        /// Medication events and medication event groups get a dosage label when the category is
        /// Dosage and an exposure label otherwise. Data entry and subject demographic entries use
        /// the variable type's own list entry. Any other entity type returns null.
        /// </summary>
        public static string GetDataSetVariableTypeDisplayName(VariableGroupCategory category, DataSetExportableEntityType entityType, VariableType variableType) {
            bool dosage = (category == VariableGroupCategory.Dosage);

            if (entityType == DataSetExportableEntityType.MedicationEvent ||
                entityType == DataSetExportableEntityType.MedicationEventGroup) {
                if (entityType == DataSetExportableEntityType.MedicationEvent) {
                    if (dosage) {
                        return ResourceContext.ResourceProvider.GetListItemText(ResourceType.General, "DataSetVariableType", "MedicationDosage");
                    }
                    return ResourceContext.ResourceProvider.GetListItemText(ResourceType.General, "DataSetVariableType", "MedicationExposure");
                }
                if (entityType == DataSetExportableEntityType.MedicationEventGroup) {
                    if (dosage) {
                        return ResourceContext.ResourceProvider.GetListItemText(ResourceType.General, "DataSetVariableType", "MedicationGroupDosage");
                    }
                    return ResourceContext.ResourceProvider.GetListItemText(ResourceType.General, "DataSetVariableType", "MedicationGroupExposure");
                }
            }
            if (entityType == DataSetExportableEntityType.DataEntry ||
                entityType == DataSetExportableEntityType.SubjectDemographic) {
                return ResourceContext.ResourceProvider.GetListItemText(ResourceType.General, "VariableType", variableType.Id);
            }
            return null;
        }

        /// <summary>
        /// A Simple output takes the label of its first input variable. If that label is null, or
        /// the output is not Simple, the OutputVariableType entry is used instead. For example, a
        /// simple output whose input is a medication event with the Dosage category yields the
        /// MedicationDosage text.
        /// </summary>
        public static string GetDataSetVariableTypeDisplayName(DataSetOutputVariable variable) {
            if (variable.OutputVariableType == OutputVariableType.Simple) {
                string displayName =
                    GetDataSetVariableTypeDisplayName(variable.FirstDataSetInputVariable);

                if (displayName != null) {
                    return displayName;
                }
            }

            return ResourceContext.ResourceProvider.GetListItemText(ResourceType.General, "OutputVariableType", variable.OutputVariableType);
        }
    }
}
