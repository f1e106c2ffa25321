/*
 * Wraps an output variable built around a single input variable held at index 0 of
 * DataSetInputVariableList. The constructor derives the output type, interval handling and script
 * language from the variable's type and category, then appends that input variable; the read-only
 * properties read back from it.
 */
using CymeVik.Common.Core;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;


namespace CymeVik.Business.DataSets
{
    public sealed class DataSetOutputVariableNormal : DataSetOutputVariableBase
    {
		/// <summary>
		/// These properties need an entry at index 0; the constructor leaves the output variable's
		/// own DataExportName empty, so names come from that entry.
		/// </summary>
		public string DataExportName
		{
			get { return OutputVariable.DataSetInputVariableList[0].DataExportName; }
		}

		public string DisplayName
		{
			get { return OutputVariable.DataSetInputVariableList[0].DisplayName; }
		}

		public int VariableId
		{
			// Reading .Value throws InvalidOperationException when the input variable's VariableId
			// is null.
			get { return OutputVariable.DataSetInputVariableList[0].VariableId.Value; }
		}


		public DataSetOutputVariableNormal(DataSetOutputVariable outputVariable, int projectId, bool usesOutputIntervals)
			: base(outputVariable, projectId, usesOutputIntervals)
        {
        }

		public DataSetOutputVariableNormal(int projectId, int entityId, CymeVik.Common.Core.Enums.DataSetExportableEntityType entityType, int displayOrder, string dataExportName, string displayName, VariableType variableType, VariableGroupCategory category, int? variableGroupId, bool usesOutputIntervals)
			: base(projectId, displayOrder, usesOutputIntervals, variableType == VariableType.NumericCalculation ? OutputVariableType.NumericCalculationBased : OutputVariableType.Normal)
		{
			// Interval-category variables use the data set's intervals; every other category is
			// exported without intervals.
			ApplyIntervalsMethod applyIntervalsMethod = category == VariableGroupCategory.Interval ? ApplyIntervalsMethod.DataSetIntervals : ApplyIntervalsMethod.DoNotApply;
			OutputVariable.ApplyIntervalsMethod = applyIntervalsMethod;
			OutputVariable.DataExportName = string.Empty;

			if (OutputVariable.OutputVariableType == OutputVariableType.NumericCalculationBased)
			{
				OutputVariable.ScriptLanguage = ScriptLanguage.JavaScript;
			}

			AddInputVariableData(entityId, entityType, dataExportName, displayName, variableType, category, variableGroupId);
		}

		internal DataSetOutputVariableNormal Clone()
		{
			// Shallow copy: reference-type fields are shared with the original, so both instances
			// work on the same underlying objects.
			return (DataSetOutputVariableNormal)this.MemberwiseClone();
		}

		private void AddInputVariableData(int entityId, DataSetExportableEntityType entityType, string dataExportName, string displayName, VariableType variableType, VariableGroupCategory category, int? variableGroupId)
		{
			DataSetInputVariable dataSetInputVariable = new DataSetInputVariable();
			// Added before its fields are filled; the list holds the reference, so the later
			// assignments still show through it.
			OutputVariable.DataSetInputVariableList.Add(dataSetInputVariable);

			dataSetInputVariable.Category = category;
			dataSetInputVariable.DataExportName = dataExportName;
			dataSetInputVariable.DisplayName = displayName;
			dataSetInputVariable.VariableType = variableType;
			dataSetInputVariable.VariableGroupId = variableGroupId;
			// Only medication entities get the project id; other entity types leave ProjectId
			// unset.
			if (entityType == DataSetExportableEntityType.Medication)
			{
				dataSetInputVariable.ProjectId = _projectId;
			}
			dataSetInputVariable.IsInCalculation = variableType == VariableType.NumericCalculation;
			dataSetInputVariable.SetEntityId(entityId, entityType);
		}
	}
}
