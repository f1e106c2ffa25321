namespace CymeVik.Business.DataSet
{
	using System.Data.SqlTypes;
	using CymeVik.Core;
	using CymeVik.Data.Xsd;

	/// <summary>
	/// Represents a recoded variable value.
	/// </summary>
	public class RecodedVariableValue
	{
		private readonly int _userId;
		private DataSetObject _dataSetObject;
		private DataSetDataSet.RecodedVariableValueRow _thisRow;

		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="RecodedVariableValue"/> class.
		/// </summary>
		/// <param name="userId">The user id.</param>
		/// <param name="recodedValueRow">The recoded value row.</param>
		/// <param name="dataSetObject">The data set object.</param>
		internal RecodedVariableValue(int userId, DataSetDataSet.RecodedVariableValueRow recodedValueRow, DataSetObject dataSetObject)
		{
			_userId = userId;
			_dataSetObject = dataSetObject;
			_thisRow = recodedValueRow;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RecodedVariableValue"/> class.
		/// </summary>
		/// <param name="userId">The user id.</param>
		/// <param name="dataSetOutputVariableId">The data set output variable id.</param>
		/// <param name="dataSetObject">The data set object.</param>
		internal RecodedVariableValue(int userId, int dataSetOutputVariableId, DataSetObject dataSetObject)
		{
			_userId = userId;
			_dataSetObject = dataSetObject;

			// create a new recoded value row
			DataSetDataSet.RecodedVariableValueRow recodedValueRow = dataSetObject.DataSetDataSet.RecodedVariableValue.NewRecodedVariableValueRow();
			recodedValueRow.DataSetOutputVariableId = (int)dataSetOutputVariableId;
			// The original id is copied from the new row's id as assigned by the table at
			// creation.
			recodedValueRow.OriginalRecodedVariableValueId = (int)recodedValueRow.RecodedVariableValueId;
			recodedValueRow.LastUpdateUserId = _userId;
			// The row joins the table at construction, so creating this object already adds a
			// pending insert.
			dataSetObject.DataSetDataSet.RecodedVariableValue.AddRecodedVariableValueRow(recodedValueRow);
			_thisRow = recodedValueRow;
		}

		#endregion

		#region Properties
		/// <summary>
		/// Gets the recoded variable value id.
		/// </summary>
		/// <value>The recoded variable value id.</value>
		public SqlInt32 RecodedVariableValueId
		{
			get
			{
				return (DataSetUtils.GetIntValue(_thisRow, _dataSetObject.DataSetDataSet.RecodedVariableValue.RecodedVariableValueIdColumn));
			}
		}

		/// <summary>
		/// Gets the data set output variable id.
		/// </summary>
		/// <value>The data set output variable id.</value>
		public SqlInt32 DataSetOutputVariableId
		{
			get
			{
				return (DataSetUtils.GetIntValue(_thisRow, _dataSetObject.DataSetDataSet.RecodedVariableValue.DataSetOutputVariableIdColumn));
			}
		}

		/// <summary>
		/// Gets or sets the coded variable value.
		/// </summary>
		/// <value>The coded variable value.</value>
		public SqlDecimal CodedVariableValue
		{
			get
			{
				return (DataSetUtils.GetDecimalValue(_thisRow, _dataSetObject.DataSetDataSet.RecodedVariableValue.RecodedVariableValueColumn));
			}
			set
			{
				DataSetUtils.SetDecimalValue(_thisRow, _dataSetObject.DataSetDataSet.RecodedVariableValue.RecodedVariableValueColumn, value, _dataSetObject.DataSetDataSet.RecodedVariableValue.LastUpdateUserIdColumn, _userId);
			}
		}

		///<summary>
		///Order of display.</summary>
		public SqlInt16 DisplayOrder
		{
			get
			{
				return (DataSetUtils.GetShortValue(_thisRow, _dataSetObject.DataSetDataSet.RecodedVariableValue.DisplayOrderColumn));
			}
			set
			{
				DataSetUtils.SetShortValue(_thisRow, _dataSetObject.DataSetDataSet.RecodedVariableValue.DisplayOrderColumn, value, _dataSetObject.DataSetDataSet.RecodedVariableValue.LastUpdateUserIdColumn, _userId);
			}
		}


		///<summary>
		///How this recoded value will be displayed.</summary>
		public string DisplayName
		{
			get
			{
				return (DataSetUtils.GetStringValue(_thisRow, _dataSetObject.DataSetDataSet.RecodedVariableValue.DisplayNameColumn));
			}
			set
			{
				DataSetUtils.SetStringValue(_thisRow, _dataSetObject.DataSetDataSet.RecodedVariableValue.DisplayNameColumn, value, _dataSetObject.DataSetDataSet.RecodedVariableValue.LastUpdateUserIdColumn, _userId);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this recoded variable value is a missing value.
		/// </summary>
		/// <value><c>true</c> if this recoded variable value is missing value; otherwise, <c>false</c>.</value>
		public bool IsMissingValue
		{
			get
			{
				return (DataSetUtils.GetBooleanValue(_thisRow, _dataSetObject.DataSetDataSet.RecodedVariableValue.IsMissingValueColumn));
			}
			set
			{
				DataSetUtils.SetBooleanValue(_thisRow, _dataSetObject.DataSetDataSet.RecodedVariableValue.IsMissingValueColumn, value, _dataSetObject.DataSetDataSet.RecodedVariableValue.LastUpdateUserIdColumn, _userId);
			}
		}

		/// <summary>
		/// Gets the get recoded value element rows.
		/// </summary>
		/// <value>The get recoded value element rows.</value>
		public DataSetDataSet.RecodedVariableValueElementRow[] GetRecodedValueElementRows
		{
			get
			{
				// Selected each time from the element table, so the array reflects rows added or
				// deleted since the last read.
				string filterExpression = "RecodedVariableValueId=" + RecodedVariableValueId;

				return ((DataSetDataSet.RecodedVariableValueElementRow[])_dataSetObject.DataSetDataSet.RecodedVariableValueElement.Select(filterExpression));
			}
		}
		#endregion

		#region Internal methods

		/// <summary>
		/// Deletes the object.
		/// </summary>
		/// <param name="isParentDeleted">if set to <c>true</c> [is parent deleted].</param>
		internal void Delete(bool isParentDeleted)
		{
			string filterExpression = "RecodedVariableValueId=" + RecodedVariableValueId;

			DataSetDataSet.RecodedVariableValueElementRow[] valueElementRows = ((DataSetDataSet.RecodedVariableValueElementRow[])_dataSetObject.DataSetDataSet.RecodedVariableValueElement.Select(filterExpression));

			foreach (DataSetDataSet.RecodedVariableValueElementRow valueElementRow in valueElementRows)
			{
				// Element rows are deleted before the value row; an element still in the Added
				// state becomes Detached on Delete and is skipped.
				valueElementRow.Delete();

				if (valueElementRow.RowState != System.Data.DataRowState.Detached)
				{
					// Accepting an element deletion removes it from the table, so it is never sent
					// as its own delete.
					valueElementRow.AcceptChanges();
				}
			}

			_thisRow.Delete();

			// The value row's deletion is accepted only when the parent is being deleted;
			// otherwise it stays pending so it is saved as a delete.
			if (isParentDeleted && _thisRow.RowState != System.Data.DataRowState.Detached)
			{
				_thisRow.AcceptChanges();
			}
		}

		#endregion

		#region Public methods
		/// <summary>
		/// Adds the recoded value picklist element.
		/// </summary>
		/// <param name="variablePickListElementId">The variable pick list element id.</param>
		/// <param name="displayName">The display name.</param>
		/// <param name="elementValue">The element value.</param>
		public void AddRecodedValuePickListElement(int variablePickListElementId, string displayName, SqlDecimal elementValue)
		{
			DataSetDataSet.RecodedVariableValueElementRow recodedValueElementRow = _dataSetObject.DataSetDataSet.RecodedVariableValueElement.NewRecodedVariableValueElementRow();
			recodedValueElementRow.RecodedVariableValueId = (int)RecodedVariableValueId;
			recodedValueElementRow.DataSetOutputVariableId = (int)DataSetOutputVariableId;
			recodedValueElementRow.VariablePickListElementId = variablePickListElementId;
			recodedValueElementRow.VariablePickListElementDisplayName = displayName;
			// Reading Value on a null SqlDecimal throws, so elementValue must not be null.
			recodedValueElementRow.VariablePickListElementValue = elementValue.Value;
			recodedValueElementRow.LastUpdateUserId = _userId;
			_dataSetObject.DataSetDataSet.RecodedVariableValueElement.AddRecodedVariableValueElementRow(recodedValueElementRow);
		}

		/// <summary>
		/// Adds the recoded variable numeric element.
		/// </summary>
		/// <param name="beginValue">The begin value.</param>
		/// <param name="endValue">The end value.</param>
		public void AddRecodedVariableNumericElement(decimal beginValue, decimal endValue)
		{
			DataSetDataSet.RecodedVariableValueElementRow recodedValueElementRow = _dataSetObject.DataSetDataSet.RecodedVariableValueElement.NewRecodedVariableValueElementRow();
			recodedValueElementRow.RecodedVariableValueId = (int)RecodedVariableValueId;
			recodedValueElementRow.DataSetOutputVariableId = (int)DataSetOutputVariableId;
			// The two bounds are stored as given, without checking that beginValue is not greater
			// than endValue.
			recodedValueElementRow.BeginValue = beginValue;
			recodedValueElementRow.EndValue = endValue;
			recodedValueElementRow.LastUpdateUserId = _userId;
			_dataSetObject.DataSetDataSet.RecodedVariableValueElement.AddRecodedVariableValueElementRow(recodedValueElementRow);
		}

		/// <summary>
		/// Deletes the recoded value element.
		/// </summary>
		/// <param name="recodedVariableValueElementId">The recoded variable value element id.</param>
		public void DeleteRecodedValueElement(SqlInt32 recodedVariableValueElementId)
		{
			string filterExpression = "RecodedVariableValueElementId=" + recodedVariableValueElementId;

			DataSetDataSet.RecodedVariableValueElementRow[] valueElementRows = ((DataSetDataSet.RecodedVariableValueElementRow[])_dataSetObject.DataSetDataSet.RecodedVariableValueElement.Select(filterExpression));

			// Only an exact single match is deleted; zero or duplicate matches leave the table
			// untouched.
			if (valueElementRows.Length == 1 && valueElementRows[0].RowState != System.Data.DataRowState.Detached)
			{
				valueElementRows[0].Delete();
			}
		}

		#endregion
	}
}
