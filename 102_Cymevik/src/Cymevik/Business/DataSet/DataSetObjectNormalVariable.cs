/*
 * Represents a data set output variable of the normal type together with the input variables that
 * feed it. Each input variable carries one interval. One constructor rebuilds the object from
 * existing output and input rows. The other adds a new output row and creates a single input
 * variable for it. AddInterval and RemoveInterval then keep the input variable list and the data
 * set rows in step, so IntervalCount is the number of input variables held.
 */
namespace CymeVik.Business.DataSet
{
	using System.Collections;
	using CymeVik.Common.Core.Enums;
	using CymeVik.Common.Core.Utils;
	using CymeVik.Data.Dao;
	using CymeVik.Data.Xsd;

	public sealed class DataSetObjectNormalVariable : DataSetObjectVariable
	{
		/// <summary>
		/// Kept from the constructor so that AddInterval can pass it to each new input variable.
		/// </summary>
		private int _projectId;
		
		/// <summary>
		/// Container of DataSetInputVariable objects.
		/// </summary>
		private readonly IList _inputVariables = new ArrayList();
		
		/// <summary>
		/// The first input row supplies the shared entity, type, category and names for the base
		/// class, so inputVariableRows must hold at least one row. A database-null export name is
		/// passed on as null.
		/// </summary>
		public DataSetObjectNormalVariable(int userId, int projectId, 
			DataSetDataSet dataSet, DataSetDataSet.DataSetOutputVariableRow outputVariableRow, 
			DataSetDataSet.DataSetInputVariableRow[] inputVariableRows,
			bool isForDataEntryIntervals) 
			: base(userId, dataSet, outputVariableRow, DataSets.DataSetObjectUtil.DetermineEntityId(inputVariableRows[0]),
				DataSets.DataSetObjectUtil.DetermineEntityType(inputVariableRows[0]),
				VariableType.GetByInt(inputVariableRows[0].VariableTypeId), (VariableGroupCategory) inputVariableRows[0].CategoryId, 
				inputVariableRows[0].DisplayName, inputVariableRows[0].IsDataExportNameNull() ? null : inputVariableRows[0].DataExportName, 
				isForDataEntryIntervals)
		{
			_projectId = projectId;

			// add input variables.
			DataSetInputVariable dataSetInputVariable;
			// Every supplied row becomes its own input variable, in array order.
			foreach (DataSetDataSet.DataSetInputVariableRow row in inputVariableRows)
			{
				dataSetInputVariable = new DataSetInputVariable(userId, dataSet, row, isForDataEntryIntervals);
				_inputVariables.Add(dataSetInputVariable);
			}
		}

		/// <summary>
		/// The output row is created inside the base call. It is therefore already in the data set
		/// when the base constructor runs, and DataSetOutputVariableId can be read in the body.
		/// </summary>
		public DataSetObjectNormalVariable(int userId, int projectId, int dataSetId,
			int entityId, EntityType entityType, short displayOrder, string displayName, 
			VariableType variableType, VariableGroupCategory category,
			System.Data.SqlTypes.SqlInt32 intervalId, string intervalName,
			DataSetDataSet dataSet,
			bool isForDataEntryIntervals
			)
			: base(userId, dataSet, AddOutputVariableRow(userId, dataSet, dataSetId, displayOrder),
				entityId, entityType, variableType, category, displayName, null, isForDataEntryIntervals)
		{
			_projectId = projectId;

			int outputVariableId = DataSetOutputVariableId;

			// The new input variable is linked to the output row created above and to the given
			// interval.
			DataSetInputVariable newInputVariable = new DataSetInputVariable(userId, projectId, dataSet, 
				outputVariableId, dataSetId, 
				category, entityId, entityType, variableType, 
				displayName, intervalId, intervalName,
				isForDataEntryIntervals, false);

			_inputVariables.Add(newInputVariable);
		}

		private static DataSetDataSet.DataSetOutputVariableRow AddOutputVariableRow(int userId, 
			DataSetDataSet dataSet,
			int dataSetId, short displayOrder)
		{
			DataSetDataSet.DataSetOutputVariableRow row = dataSet.DataSetOutputVariable.NewDataSetOutputVariableRow();
			// Copies the id that the row holds straight after NewDataSetOutputVariableRow, before
			// the row is added to the table.
			row.OriginalDataSetOutputVariableId = row.DataSetOutputVariableId;
			row.DataSetId = dataSetId;
			row.OutputVariableTypeId = (int) DataSetOutputVariableType.Normal;
			row.DisplayOrder = displayOrder;
			row.IncludeMissingValues = false;
			row.ApplyIntervalsMethodId = (int) DataSetApplyIntervalsMethod.AllIntervals;
			row.LastUpdateUserId = userId;
			dataSet.DataSetOutputVariable.AddDataSetOutputVariableRow(row);
			return row;
		}

		public override void AddInterval(int intervalId, string intervalName) 

		{
			// Reuses the shared entity, category and names from the base class, so only the
			// interval differs between input variables.
			DataSetInputVariable newInputVariable = new DataSetInputVariable(UserId, _projectId, DataSet, 
				DataSetOutputVariableId, DataSetId, Category, EntityId, EntityType, VariableType, DisplayName, 
				intervalId, intervalName, IsForDataEntryIntervals, false);

			_inputVariables.Add(newInputVariable);
		}

        public override void RemoveInterval(System.Data.SqlTypes.SqlInt32 intervalId) 
		
		{

			// Each input variable whose interval matches is deleted. The list entry is removed
			// only after the loop, at the last matching index, so the indexes stay valid while the
			// loop scans. With no match, the list is left unchanged.
			int removeIndex = -1;
			for (int i = 0; i < _inputVariables.Count; ++i) 
			{
				DataSetInputVariable inputVariable = (DataSetInputVariable) _inputVariables[i];
				if (CymeVik.Common.Core.Utils.CompareUtils.IsEqual(intervalId, inputVariable.IntervalId)) 
				{
					inputVariable.Delete();
					removeIndex = i;
				}
			}

			if (removeIndex != -1)
			{
				_inputVariables.RemoveAt(removeIndex);
			}
		}

		public override bool DoesIntervalExist(int intervalId) 
		{
			foreach (DataSetInputVariable inputVariable in _inputVariables) 
			{
				if (CymeVik.Common.Core.Utils.CompareUtils.IsEqual(intervalId, inputVariable.IntervalId)) 
				{
					return true;
				}
			}
			return false;
		}

		public override int IntervalCount()
		{
			return _inputVariables.Count;
		}

		/// <summary>
		/// Returns the internal list itself, so changes made by callers affect this object.
		/// </summary>
		public IList InputVariables
		{
			get{return _inputVariables;}
		}

	}
}
