/*
 * Extension helpers that adjust a data set's output variables before export. One clears the
 * exportable flag on input variables tied to the reference id, name field or project-specific id;
 * the other copies has-data flags from a mapping onto the matching output variables.
 */
using System.Collections.Generic;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Entities;

namespace CymeVik.Business.DataSets
{
	public static class DataSetUtils
	{
		internal static void AdjustIsExportablePropertyOnSystemVariables(this DataSet dataset, bool isReferenceIdExportable, bool isNameExportable, bool isProjectSpecificIdExportable)
		{
			// When all three kinds are exportable nothing would change, so the walk is skipped.
			if (isReferenceIdExportable && isNameExportable && isProjectSpecificIdExportable)
				return;

			foreach (DataSetOutputVariable ov in dataset.DataSetOutputVariableList)
			{
				for (int i = 0; i < ov.DataSetInputVariableList.Count; i++)
				{
					DataSetInputVariable v = ov.DataSetInputVariableList[i];
					// Flags are only cleared, never set to true. A variable marked for several
					// kinds is turned off if any of its kinds is not exportable, because a false
					// test on one branch falls through to the next.
					if (!isReferenceIdExportable && v.IsForReferenceId)
						v.IsExportable = false;
					else if (!isNameExportable && v.IsForNameField)
						v.IsExportable = false;
					else if (!isProjectSpecificIdExportable && v.IsForProjectSpecificId)
						v.IsExportable = false;
				}
			}
		}

		internal static void AddHasDataToOutputVariable(this DataSet dataSet, List<HasDataMappingElement> hasDataMapping)
		{
			if (hasDataMapping == null || hasDataMapping.Count == 0 || dataSet == null || dataSet.DataSetOutputVariableList.Count == 0)
				return;
			foreach (HasDataMappingElement mapping in hasDataMapping)
			{
				int entityId = mapping.EntityId;
				// Mappings are applied in list order, so a later entry for the same entity
				// overwrites an earlier one.
				DataSetOutputVariable ov = dataSet.GetDataSetOutputVariable(entityId);
				ov.HasData = mapping.HasData;
			}
		}
	}
}
