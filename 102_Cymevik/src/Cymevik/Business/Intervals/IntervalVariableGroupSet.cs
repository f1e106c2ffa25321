/*
 * Manages the variable-group link rows that belong to one interval in the shared
 * VariableGroupLinkDataSet. Each new row is stamped with this interval's id through SetId and
 * tagged with the Interval category. Two related settings are kept mutually exclusive. Assigning a
 * user group clears the allow-subjects flag. Allowing subjects to enter data clears the user group
 * to SQL null.
 */
using System.Data;
using System.Data.SqlTypes;
using CymeVik.Common.Core.Enums;
using CymeVik.Business.Variables;
using CymeVik.Core;
using CymeVik.Data.Xsd;

namespace CymeVik.Business.Intervals
{
	public sealed class IntervalVariableGroupSet: VariableGroupSet
	{
		private int _intervalId;

		public IntervalVariableGroupSet(int userId, int intervalId)
			: base(userId, VariableGroupCategory.Interval)
		{
			_intervalId = intervalId;
		}

		public IntervalVariableGroupSet(int userId, int intervalId, VariableGroupLinkDataSet dataSet)
			:base(userId, VariableGroupCategory.Interval, dataSet)
		{
			_intervalId = intervalId;
		}

		/// <summary>
		/// Called from AddVariableGroupToInterval before the row is filled in. The cast assumes the
		/// row comes from the VariableGroup table.
		/// </summary>
		protected override void SetId(DataRow row)
		{
			VariableGroupLinkDataSet.VariableGroupRow variableGroupRow = (VariableGroupLinkDataSet.VariableGroupRow) row;
			variableGroupRow.IntervalId = _intervalId;
		}

		#region VariableGroup methods

		public VariableGroupLinkDataSet.VariableGroupRow AddVariableGroupToInterval(
			int variableGroupIdentity, int variableGroupId, string variableGroupName, short displayOrder)
		{
			// A null return means no new row was added. Either ResetIfAddedRowThatWasDeleted
			// reported true for this identity, or a row for it already exists. Callers must check
			// for null before using the result.
			if (ResetIfAddedRowThatWasDeleted(false, variableGroupIdentity)) return null;
			
			if (FindVariableGroupRow(false, variableGroupIdentity) != null) return null;
			
			VariableGroupLinkDataSet.VariableGroupRow variableGroupRow = _dataSet.VariableGroup.NewVariableGroupRow();
			SetId(variableGroupRow);
			variableGroupRow.VariableGroupIdentity = variableGroupIdentity;
			variableGroupRow.VariableGroupId = variableGroupId;
			variableGroupRow.VariableGroupName = variableGroupName;
			variableGroupRow.DisplayOrder = displayOrder;
			variableGroupRow.CategoryId = (int) base.Category;
			variableGroupRow.LastUpdateUserId = _userId;
			_dataSet.VariableGroup.AddVariableGroupRow(variableGroupRow);
			return variableGroupRow;
		}

		public void SetUserGroupId(int variableGroupIdentity, SqlInt32 userGroupId)
		{
			VariableGroupLinkDataSet.VariableGroupRow variableGroupRow = FindVariableGroupRow(false, variableGroupIdentity);

			// Setting a user group always forces AllowSubjectsToEnterData to false, even when
			// userGroupId is SqlInt32.Null.
			DataSetUtils.SetIntValue(variableGroupRow, _dataSet.VariableGroup.UserGroupIdColumn, userGroupId, 
				_dataSet.VariableGroup.LastUpdateUserIdColumn, _userId);			
			DataSetUtils.SetBooleanValue(variableGroupRow, _dataSet.VariableGroup.AllowSubjectsToEnterDataColumn, false,
				_dataSet.VariableGroup.LastUpdateUserIdColumn, _userId);
		}

		public void SetAllowSubjectsToEnterData(int variableGroupIdentity, bool allowSubjectsToEnterData)
		{
			VariableGroupLinkDataSet.VariableGroupRow variableGroupRow = FindVariableGroupRow(false, variableGroupIdentity);
			DataSetUtils.SetBooleanValue(variableGroupRow, _dataSet.VariableGroup.AllowSubjectsToEnterDataColumn,allowSubjectsToEnterData,
				_dataSet.VariableGroup.LastUpdateUserIdColumn, _userId);
			// Only the true case clears the user group. Passing false leaves any existing
			// UserGroupId unchanged.
			if(allowSubjectsToEnterData)
			{
				DataSetUtils.SetIntValue(variableGroupRow, _dataSet.VariableGroup.UserGroupIdColumn, SqlInt32.Null, 
					_dataSet.VariableGroup.LastUpdateUserIdColumn, _userId);	
			}
		}

		#endregion
	}
}
