/*
 * Maps export entity types, output variable types and variable aliases to the names and numbers
 * used when exporting data sets. Each method stands alone and throws a plain Exception on input it
 * does not handle.
 */
using System;
using CymeVik.Common.Core.Enums;


namespace CymeVik.Business.DataSetNS {
	public static class DataSetObjectUtil {

		public static string DetermineEntityTypeNameToUse(DataSetExportableEntityType entityType, VariableGroupCategory category) {
			if (entityType == DataSetExportableEntityType.SystemVariable) return "Variable";

			// Medication entities take a suffix chosen by the category; for example, Medication
			// with Subject gives "Medication (Has Taken)". Any other category throws.
			if (entityType == DataSetExportableEntityType.Medication || entityType == DataSetExportableEntityType.MedicationGroup) {
				switch (category) {
					case VariableGroupCategory.Subject:
						return entityType.ToString() + " (Has Taken)";
					case VariableGroupCategory.Interval:
						return entityType.ToString() + " (Dose)";
					default:
						throw new Exception("Unexpected category: " + category);
				}
			}

			return entityType.ToString();
		}

		public static string DetermineOutputVariableTypeNameToUse(OutputVariableType type) {
			switch (type) {
				case OutputVariableType.CalculatedVariableWithPickList: 
				case OutputVariableType.Calculated: return "Calculated Variable";
				case OutputVariableType.NumericCalculationBased: return "Variable";
				case OutputVariableType.Recoded: return "Recoded";
				default:
					throw new Exception("Unknown OutputVariableType: " + type);
			}
		}

		/// <summary>
		/// For example, "V12" gives 12. An alias not starting with V throws, and "V" alone leaves
		/// an empty string that Int32.Parse rejects.
		/// </summary>
		public static int GetNumericPortionOfVariableAlias(string variableAlias) {
			if(variableAlias.IndexOf('V') != 0) {
				throw new Exception("Variable Alias not formatted correctly");
			}
			return Int32.Parse(variableAlias.Substring(1, variableAlias.Length - 1));
		}

	}
}
