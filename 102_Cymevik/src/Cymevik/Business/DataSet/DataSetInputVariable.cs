/*
 * Wraps one DataSetInputVariable row of a DataSetDataSet so callers read and write its columns
 * through typed properties. Every setter goes through DataSetUtils with the LastUpdateUserId
 * column and the user id given at construction, so each write carries the user who made it. One
 * constructor wraps an existing row; the other builds, fills and adds a new row to the table
 * before wrapping it. The entity reference lives in one of four ID columns: SetEntityId writes it
 * and GetEntityId reads it back.
 */
using System.Data;
using System.Data.SqlTypes;

using CymeVik.Business.DataSets;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Common.Core.Enums;
using CymeVik.Core;
using CymeVik.Data.Xsd;

namespace CymeVik.Business.DataSet
{
	/// <summary>
	/// This is the the business class representation of the DataSetInputVariable row.
	/// </summary>
	public class DataSetInputVariable
	{
		/// <summary>
		/// User id passed to every DataSetUtils setter along with the LastUpdateUserId column.
		/// </summary>
		private readonly int _userId;
		/// <summary>
		/// Picks the interval column for both the creating constructor and the IntervalId property:
		/// IntervalId when true, OutputIntervalId when false.
		/// </summary>
		private readonly bool _isForDataEntryIntervals;
		private readonly DataSetDataSet.DataSetInputVariableRow _thisRow;	// Reference to the internal DataSetInputVariableRow.
		/// <summary>
		/// Every accessor takes its column objects from this DataSet's DataSetInputVariable table.
		/// </summary>
		private readonly DataSetDataSet _dataSet;	// Reference to the internal DataSetDataSet.


		/// <summary>
		/// Creates a new DataSetInputVariable object around an existing DataSetInputVariableRow.
		/// </summary>
		public DataSetInputVariable(int userId, DataSetDataSet dataSet, DataSetDataSet.DataSetInputVariableRow inputVariableRow,
			bool isForDataEntryIntervals)
		{
			// Only the fields are assigned; no column is written, so the row is unchanged until a
			// setter runs.
			_userId = userId;
			_thisRow = inputVariableRow;
			_dataSet = dataSet;
			_isForDataEntryIntervals = isForDataEntryIntervals;
		}

		/// <summary>
		/// Creates a new DataSetInputVariable object around a new DataSetInputVariableRow.
		/// </summary>
		public DataSetInputVariable(int userId, int projectId, DataSetDataSet dataSet, int outputVariableId, int dataSetId, VariableGroupCategory category,
			int entityId, EntityType entityType, VariableType variableType, string displayName, SqlInt32 intervalId, string intervalName, bool isForDataEntryIntervals,bool isInCalculation)
		{
			// The new row is filled, added to the table and only then stored in _thisRow.
			// SetEntityId at the end writes through _thisRow, so it has to stay after that
			// assignment.
			_userId = userId;
			_dataSet = dataSet;
			_isForDataEntryIntervals = isForDataEntryIntervals;

			// Create a new row in the Dataset
			// NOTE:  YOU MUST CREATE THE ROW BEFORE ABSTRACTING THE ROW NOT THE OTHER WAY AROUND.
			DataSetDataSet.DataSetInputVariableRow newDataSetInputVariableRow = _dataSet.DataSetInputVariable.NewDataSetInputVariableRow();
			//populate new row
			newDataSetInputVariableRow.LastUpdateUserId = userId;
			newDataSetInputVariableRow.DataSetOutputVariableId = outputVariableId;
			newDataSetInputVariableRow.DataSetId = dataSetId;
			newDataSetInputVariableRow.CategoryId = (int)category;
			newDataSetInputVariableRow.VariableTypeId = variableType.IntValue;
			newDataSetInputVariableRow.DisplayName = displayName;
			// A null intervalId leaves both interval columns unset. Otherwise the flag picks the
			// column: for example, intervalId 7 with isForDataEntryIntervals false lands in
			// OutputIntervalId.
			if(!intervalId.IsNull)
			{
				if (isForDataEntryIntervals)
				{
					newDataSetInputVariableRow.IntervalId = intervalId.Value;
				}
				else
				{
					newDataSetInputVariableRow.OutputIntervalId = intervalId.Value;
				}
			}
			newDataSetInputVariableRow.IntervalName = intervalName;
			// ProjectId is filled only for Medication entities; for other types it stays unset.
			if (entityType ==  EntityType.Medication)
			{
				newDataSetInputVariableRow.ProjectId = projectId;
			}
			newDataSetInputVariableRow.IsInCalculation = isInCalculation ;
			// Add the row to the data set
			dataSet.DataSetInputVariable.AddDataSetInputVariableRow(newDataSetInputVariableRow);
			//abstract the new row to this variable
			_thisRow = newDataSetInputVariableRow;

			// Throws for an entity type it does not handle, even though the row has already been
			// added to the table by then.
			SetEntityId(entityId, entityType);
		}

		public void Delete()
		{
			// Uses ADO.NET DataRow.Delete. A row still in the Added state, such as one made by the
			// second constructor and not yet accepted, is removed from the table at once. Any
			// other row is only marked Deleted.
			_thisRow.Delete();
		}

		// Getters and setters

		public SqlInt32 DataSetInputVariableId
		{
			get { return DataSetUtils.GetIntValue(_thisRow, _dataSet.DataSetInputVariable.DataSetInputVariableIdColumn); }

			// identity column
			set { DataSetUtils.SetIntValue(_thisRow, _dataSet.DataSetInputVariable.DataSetInputVariableIdColumn, value, _dataSet.DataSetInputVariable.LastUpdateUserIdColumn, _userId); }
		}

		public SqlInt32 DataSetOutputVariableId
		{
			get { return DataSetUtils.GetIntValue(_thisRow, _dataSet.DataSetInputVariable.DataSetOutputVariableIdColumn); }

			set { DataSetUtils.SetIntValue(_thisRow, _dataSet.DataSetInputVariable.DataSetOutputVariableIdColumn, value, _dataSet.DataSetInputVariable.LastUpdateUserIdColumn, _userId); }
		}

		public SqlInt32 DataSetId
		{
			get { return DataSetUtils.GetIntValue(_thisRow, _dataSet.DataSetInputVariable.DataSetIdColumn); }

			set { DataSetUtils.SetIntValue(_thisRow, _dataSet.DataSetInputVariable.DataSetIdColumn, value, _dataSet.DataSetInputVariable.LastUpdateUserIdColumn, _userId); }
		}

		public VariableType VariableType
		{
			// Calling .Value on a null VariableTypeId throws SqlNullValueException before
			// VariableType.GetByInt runs.
			get { return VariableType.GetByInt(DataSetUtils.GetIntValue(_thisRow, _dataSet.DataSetInputVariable.VariableTypeIdColumn).Value); }

			set
			{
				int enumValue = value.IntValue;
				DataSetUtils.SetIntValue(_thisRow, _dataSet.DataSetInputVariable.VariableTypeIdColumn, enumValue, _dataSet.DataSetInputVariable.LastUpdateUserIdColumn, _userId);
			}
		}


		/// <summary>
		/// Gets and sets the category of this variable.  The property must use the VariableGroupCategory enum
		/// as this is the enum value to save into the DataSet.
		/// </summary>
		public VariableGroupCategory Category
		{
			// The stored int is cast straight to the enum with no range check; a null CategoryId
			// throws from .Value.
			get { return (VariableGroupCategory)DataSetUtils.GetIntValue(_thisRow, _dataSet.DataSetInputVariable.CategoryIdColumn).Value; }

			set
			{
				int intValue = (int)value;
				DataSetUtils.SetIntValue(_thisRow, _dataSet.DataSetInputVariable.CategoryIdColumn, intValue, _dataSet.DataSetInputVariable.LastUpdateUserIdColumn, _userId);
			}
		}

		public SqlInt32 ProjectId
		{
			get { return DataSetUtils.GetIntValue(_thisRow, _dataSet.DataSetInputVariable.ProjectIdColumn); }

			set { DataSetUtils.SetIntValue(_thisRow, _dataSet.DataSetInputVariable.ProjectIdColumn, value, _dataSet.DataSetInputVariable.LastUpdateUserIdColumn, _userId); }
		}


		public int GetEntityId()
		{
			// Checks the four ID columns in a fixed order and returns the first non-null one. A
			// row with both VariableId and MedicationId set therefore reports VariableId, and a
			// row with none throws CymeVikException.
			if (!_thisRow.IsVariableIdNull()) { return _thisRow.VariableId; }
			if (!_thisRow.IsSystemVariableIdNull()) { return _thisRow.SystemVariableId; }
			if (!_thisRow.IsMedicationIdNull()) { return _thisRow.MedicationId; }
			if (!_thisRow.IsMedicationGroupIdNull()) { return _thisRow.MedicationGroupId; }
			throw new CymeVikException(ExceptionErrorType.InvalidData, "Input row with no ID value");
		}


		/// <summary>
		/// Writes only the column that matches entityType and leaves the other ID columns as they
		/// are, so an ID already set earlier in GetEntityId's order still wins there. Any type
		/// other than the four handled here throws CymeVikException.
		/// </summary>
		public void SetEntityId(int entityId, EntityType entityType)
		{
			if (entityType == EntityType.Variable)
			{
				DataSetUtils.SetIntValue(_thisRow, _dataSet.DataSetInputVariable.VariableIdColumn, entityId, _dataSet.DataSetInputVariable.LastUpdateUserIdColumn, _userId);
			}
			else if (entityType == EntityType.SystemVariable)
			{
				DataSetUtils.SetIntValue(_thisRow, _dataSet.DataSetInputVariable.SystemVariableIdColumn, entityId, _dataSet.DataSetInputVariable.LastUpdateUserIdColumn, _userId);
			}
			else if (entityType == EntityType.Medication)
			{
				DataSetUtils.SetIntValue(_thisRow, _dataSet.DataSetInputVariable.MedicationIdColumn, entityId, _dataSet.DataSetInputVariable.LastUpdateUserIdColumn, _userId);
			}
			else if (entityType == EntityType.MedicationGroup)
			{
				DataSetUtils.SetIntValue(_thisRow, _dataSet.DataSetInputVariable.MedicationGroupIdColumn, entityId, _dataSet.DataSetInputVariable.LastUpdateUserIdColumn, _userId);
			}
			else
			{
				throw new CymeVikException(ExceptionErrorType.InvalidData, "Invalid EntityType: " + entityType);
			}
		}


		public EntityType EntityType
		{
			get
			{
				return DataSetObjectUtil.DetermineEntityType(_thisRow);
			}
		}



		/// <summary>
		/// Return the name of the entity that is holds this Data Element.
		/// </summary>
		public string DisplayName
		{
			get { return DataSetUtils.GetStringValue(_thisRow, _dataSet.DataSetInputVariable.DisplayNameColumn); }
			set { DataSetUtils.SetStringValue(_thisRow, _dataSet.DataSetInputVariable.DisplayNameColumn, value, _dataSet.DataSetInputVariable.LastUpdateUserIdColumn, _userId); }
		}

		public SqlInt32 IntervalId
		{
			get
			{
				// Only the column chosen by the flag is read or written; the other interval column
				// is never touched through this property.
				if(_isForDataEntryIntervals)
				{
					return DataSetUtils.GetIntValue(_thisRow, _dataSet.DataSetInputVariable.IntervalIdColumn);
				}

				return DataSetUtils.GetIntValue(_thisRow, _dataSet.DataSetInputVariable.OutputIntervalIdColumn);
			}

			set
			{
				if(_isForDataEntryIntervals)
				{
					DataSetUtils.SetIntValue(_thisRow, _dataSet.DataSetInputVariable.IntervalIdColumn, value, _dataSet.DataSetInputVariable.LastUpdateUserIdColumn, _userId);
					return;
				}

				DataSetUtils.SetIntValue(_thisRow, _dataSet.DataSetInputVariable.OutputIntervalIdColumn, value, _dataSet.DataSetInputVariable.LastUpdateUserIdColumn, _userId);
			}
		}

		public string IntervalName
		{
			get { return DataSetUtils.GetStringValue(_thisRow, _dataSet.DataSetInputVariable.IntervalNameColumn); }
			set { DataSetUtils.SetStringValue(_thisRow, _dataSet.DataSetInputVariable.IntervalNameColumn, value, _dataSet.DataSetInputVariable.LastUpdateUserIdColumn, _userId); }
		}

		public string DataSetVariableAlias
		{
			get { return DataSetUtils.GetStringValue(_thisRow, _dataSet.DataSetInputVariable.DataSetVariableAliasColumn); }
			set { DataSetUtils.SetStringValue(_thisRow, _dataSet.DataSetInputVariable.DataSetVariableAliasColumn, value, _dataSet.DataSetInputVariable.LastUpdateUserIdColumn, _userId); }
		}
	
		public bool IsInCalculation
		{
			get { return DataSetUtils.GetBooleanValue(_thisRow, _dataSet.DataSetInputVariable.IsInCalculationColumn); }
			set {DataSetUtils.SetBooleanValue(_thisRow, _dataSet.DataSetInputVariable.IsInCalculationColumn, value, _dataSet.DataSetInputVariable.LastUpdateUserIdColumn, _userId); }
		}

	}
}
