/*
 * Builds the localized display name of a data set variable's type from a filter row, an input
 * variable or an output variable. The row and input-variable overloads extract category, entity
 * type and variable type and pass them to the three-argument overload, which chooses a resource
 * list item by entity type. The output-variable overload tries its first input variable for Normal
 * outputs and otherwise uses the output type's own list text.
 */
using CymeVik.Business.DataSets;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Xsd;

namespace CymeVik.Web.UI.App_Code.Utils {
    public static class DataSetUIUtils {
        /// <summary>
        /// Casts the row's integer ids to the enums and maps VariableTypeId through
        /// VariableType.GetByInt.
        /// </summary>
        public static string GetDataSetVariableTypeDisplayName(FilterDataSet.FilterVariableRow filterVariableRow) {
            return GetDataSetVariableTypeDisplayName((VariableGroupCategory)filterVariableRow.CategoryId, (DataSetExportableEntityType)filterVariableRow.EntityTypeId, VariableType.GetByInt(filterVariableRow.VariableTypeId));
        }

        public static string GetDataSetVariableTypeDisplayName(DataSetInputVariable inputVariable) {
            return GetDataSetVariableTypeDisplayName(inputVariable.Category, inputVariable.EntityType, inputVariable.VariableType);
        }

        public static string GetDataSetVariableTypeDisplayName(VariableGroupCategory category, DataSetExportableEntityType entityType, VariableType variableType) {
            // Medication entities split by category. Interval gives the dosage text and any other
            // category gives the exposure text; for example, MedicationGroup with Interval yields
            // the MedicationGroupDosage item.
            bool isInterval = category == VariableGroupCategory.Interval;
            if (entityType == DataSetExportableEntityType.Medication || entityType == DataSetExportableEntityType.MedicationGroup) {
                if (entityType == DataSetExportableEntityType.Medication) {
                    if (isInterval) {
                        return ResourceContext.ResourceProvider.GetListItemText(ResourceType.EntityList, "DataSetVariableType", "MedicationDosage");
                    } 
                    return ResourceContext.ResourceProvider.GetListItemText(ResourceType.EntityList, "DataSetVariableType", "MedicationExposure");
                }
                if (entityType == DataSetExportableEntityType.MedicationGroup) {
                    if (isInterval) {
                        return ResourceContext.ResourceProvider.GetListItemText(ResourceType.EntityList, "DataSetVariableType", "MedicationGroupDosage");
                    }
                    return ResourceContext.ResourceProvider.GetListItemText(ResourceType.EntityList, "DataSetVariableType", "MedicationGroupExposure");
                }
            }
            // Plain and system variables use the variable type's Id as the list item key.
            if (entityType == DataSetExportableEntityType.Variable || entityType == DataSetExportableEntityType.SystemVariable) {
                return ResourceContext.ResourceProvider.GetListItemText(ResourceType.EntityList, "VariableType", variableType.Id);
            }
            // Any other entity type yields null, which the output-variable overload treats as a
            // signal to fall back.
            return null;
        }

        public static string GetDataSetVariableTypeDisplayName(DataSetOutputVariable variable) {
            if (variable.OutputVariableType == OutputVariableType.Normal) {
                string aliasName = GetDataSetVariableTypeDisplayName(variable.FirstDataSetInputVariable);
                if (aliasName != null) {
                    return aliasName;
                }
            }
            // Reached for every non-Normal output, and for a Normal output whose first input
            // variable resolves to null.
            return ResourceContext.ResourceProvider.GetListItemText(ResourceType.EntityList, "OutputVariableType", variable.OutputVariableType);
        }
    }
}
