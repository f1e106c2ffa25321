/*
 * Extension helpers that post-process a DataSet: one switches off export for system input
 * variables according to four flags, the other copies has-data flags from id-keyed mappings onto
 * output variables and their recoded values.
 */
using System.Collections.Generic;
using System.Linq;
using CymeVik.Common.Core.Entities;

namespace CymeVik.Business.DataSets
{
	public static class DataSetUtils
	{
		internal static void AdjustIsExportablePropertyOnSystemVariables(this DataSet dataset, bool isReferenceIdExportable, bool isNameExportable, bool isProjectSpecificIdExportable, bool isScreenAndEnrollDateExportable)
		{
			// With all four flags true there is nothing to disable. The flags only ever clear
			// IsExportable; a true flag never sets it back to true.
			if (isReferenceIdExportable && isNameExportable && isProjectSpecificIdExportable && isScreenAndEnrollDateExportable)
				return;
			foreach (var outputVariable in dataset.DataSetOutputVariableList)
			{
				for (int i = 0; i < outputVariable.DataSetInputVariableList.Count; i++)
				{
					DataSetInputVariable inputVariable = outputVariable.DataSetInputVariableList[i];
					// The first matching rule wins, but every branch has the same effect, so an
					// input variable matching several kinds is simply made non-exportable.
					if (!isReferenceIdExportable && inputVariable.IsForReferenceId)
					{
						inputVariable.IsExportable = false;
					}
					else if (!isNameExportable && inputVariable.IsForNameField)
					{
						inputVariable.IsExportable = false;
					}
					else if (!isProjectSpecificIdExportable && inputVariable.IsForProjectSpecificId)
					{
						inputVariable.IsExportable = false;
					}
					else if (!isScreenAndEnrollDateExportable && inputVariable.IsForScreeningOrEnrollmentDate)
					{
						inputVariable.IsExportable = false;
					}
				}
			}
		}

		internal static void AddHasDataToOutputVariableAndRecodedVariableValue(this DataSet dataSet, List<HasDataMappingElement> outputVariableHasDataMapping, List<HasDataMappingElement> recodedVariableHasDataMapping)
		{
			if (dataSet == null)
				return;

			if (dataSet.DataSetOutputVariableList.Count == 0)
				return;

			foreach (DataSetOutputVariable dataSetOutputVariable in dataSet.DataSetOutputVariableList)
			{
				// A null or empty mapping skips that step and leaves existing HasData values
				// unchanged; output variables are matched by DataSetOutputVariableId against
				// EntityId.
				if (outputVariableHasDataMapping != null && outputVariableHasDataMapping.Any())
				{
					HasDataMappingElement hasDataMappingElement = outputVariableHasDataMapping.FirstOrDefault(v => v.EntityId == dataSetOutputVariable.DataSetOutputVariableId);
					dataSetOutputVariable.HasData = hasDataMappingElement.HasData;
				}

				if (recodedVariableHasDataMapping != null && recodedVariableHasDataMapping.Any())
				{
					foreach (RecodedVariableValue recodedVariableValue in dataSetOutputVariable.RecodedVariableValueList)
					{
						// Recoded values are matched by RecodedVariableValueId against EntityId in
						// the second mapping.
						HasDataMappingElement hasDataMappingElement = recodedVariableHasDataMapping.FirstOrDefault(v => v.EntityId == recodedVariableValue.RecodedVariableValueId);
						recodedVariableValue.HasData = hasDataMappingElement.HasData;
					}
				}
			}
		}
	}
}
