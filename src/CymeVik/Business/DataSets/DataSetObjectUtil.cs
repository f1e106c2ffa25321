/*
 * Static helpers for data-set definitions. Two of them find which id column is set on an
 * input-variable row and which entity type that column means. The rest build display labels for
 * entity types and output variable types, and pull the number out of a variable alias.
 */
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Data.Xsd;
using System;

namespace CymeVik.Business.DataSets
{
	public sealed class DataSetObjectUtil
	{
		internal static int DetermineEntityId(DataSetDataSet.DataSetInputVariableRow inputRow)
		{
			// The columns are checked in a fixed order: Variable, SystemVariable, Medication,
			// MedicationGroup. The first non-null one wins, and DetermineEntityType must keep the
			// same order so the id and type it returns match.
			if (!inputRow.IsVariableIdNull())
			{
				return inputRow.VariableId;
			}

			if (!inputRow.IsSystemVariableIdNull())
			{
				return inputRow.SystemVariableId;
			}

			if (!inputRow.IsMedicationIdNull())
			{
				return inputRow.MedicationId;
			}

			if (!inputRow.IsMedicationGroupIdNull())
			{
				return inputRow.MedicationGroupId;
			}

			// Throws only when all four id columns are null.
			throw new CodeException("Have DataSetInputVariable row without Id.");
		}


		internal static EntityType DetermineEntityType(DataSetDataSet.DataSetInputVariableRow inputRow)
		{
			if (!inputRow.IsVariableIdNull())
			{
				return EntityType.Variable;
			}

			if (!inputRow.IsSystemVariableIdNull())
			{
				return EntityType.SystemVariable;
			}

			if (!inputRow.IsMedicationIdNull())
			{
				return EntityType.Medication;
			}

			if (!inputRow.IsMedicationGroupIdNull())
			{
				return EntityType.MedicationGroup;
			}

			throw new CodeException("Have DataSetInputVariable row without Id.");
		}


		public static string DetermineEntityTypeNameToUse(EntityType entityType, VariableGroupCategory category)
		{
			if (entityType == EntityType.SystemVariable)
			{
				return "Variable";
			}
			else if (entityType == EntityType.Medication || entityType == EntityType.MedicationGroup)
			{
				if (category == VariableGroupCategory.Subject)
				{
					// Concatenation uses the enum's name, so Medication with the Subject category
					// gives "Medication (Has Taken)".
					return entityType + " (Has Taken)";
				}
				else if (category == VariableGroupCategory.Interval)
				{
					return entityType + " (Dose)";
				}
				else
				{
					// Medication entities under any category other than Subject or Interval are
					// rejected.
					throw new CodeException("Unexpected category: " + category);
				}
			}
			else
			{
				return entityType.ToString();
			}
		}


		public static string DetermineOutputVariableTypeNameToUse(OutputVariableType type)
		{
			switch (type)
			{
				case OutputVariableType.Calculated:
				case OutputVariableType.CalculatedVariableWithPickList:
					return "Calculated Variable";
				
				case OutputVariableType.Normal:
					return "Variable";
				
				case OutputVariableType.Recoded:
					return "Recoded";
				
				default:
					throw new CodeException("Unknown OutputVariableType: " + type);
			}
		}


		public static int GetNumericPortionOfVariableAlias(string variableAlias)
		{
			// The alias must start with 'V'. For "V12" the rest, "12", parses to 12. A bare "V" or
			// non-digit text after it makes int.Parse throw.
			if (variableAlias.IndexOf('V') != 0)
			{
				throw new CodeException("Variable Alias not formatted correctly");
			}

			string intAsString = variableAlias.Substring(1, variableAlias.Length - 1);
			int aliasNumberValue = int.Parse(intAsString);
			return aliasNumberValue;
		}


		private DataSetObjectUtil() {}
	}
}
