using System.Data.SqlTypes;

using CymeVik.Business.Customers;
using CymeVik.Core;
using CymeVik.Data.Dao;
using CymeVik.Data.Xsd;

namespace CymeVik.Business.Users
{
	/// <summary>
	/// Summary description for UserGroup.
	/// </summary>
	public sealed class UserGroup
	{
		/// <summary>
		/// Stamped into LastUpdateUserId on every change made through this wrapper.
		/// </summary>
		private int _userId;
		private UserGroupDataSet.UserGroupRow _thisRow; // Reference to the internal UserGroupRow.
		private UserGroupDataSet _dataSet;
		public UserGroupDataSet DataSet
		{
			get { return _dataSet; }
		}

		public SqlInt32 ProjectId
		{
			get { return DataSetUtils.GetIntValue(_thisRow, _dataSet.UserGroup.ProjectIdColumn); }

			set { DataSetUtils.SetIntValue(_thisRow, _dataSet.UserGroup.ProjectIdColumn, value, _dataSet.UserGroup.LastUpdateUserIdColumn, _userId); }
		}

		public SqlInt32 UserGroupId
		{
			get { return DataSetUtils.GetIntValue(_thisRow, _dataSet.UserGroup.UserGroupIdColumn); }

			set { DataSetUtils.SetIntValue(_thisRow, _dataSet.UserGroup.UserGroupIdColumn, value, _dataSet.UserGroup.LastUpdateUserIdColumn, _userId); }
		}

		public string UserGroupName
		{
			get { return DataSetUtils.GetStringValue(_thisRow, _dataSet.UserGroup.UserGroupNameColumn); }

			set { DataSetUtils.SetStringValue(_thisRow, _dataSet.UserGroup.UserGroupNameColumn, value, _dataSet.UserGroup.LastUpdateUserIdColumn, _userId); }
		}

		/// <summary>
		/// Constructor for the UserGroup object.
		/// </summary>
		/// <param name="userId">User id of the user performing an operation on this row. This is a required field.</param>
		/// <param name="userGroupDS">The user group value object</param>
		public UserGroup(int userId, UserGroupDataSet userGroupDS)
		{
			_userId = userId;

			// An empty DataSet leaves _thisRow null, so every row property will then throw.
			if (userGroupDS.UserGroup.Count > 0)
			{
				_thisRow = userGroupDS.UserGroup[0];
			}

			_dataSet = userGroupDS;
		}

		public UserGroup(int userId, int projectId)
		{
			_userId = userId;

			_dataSet = new UserGroupDataSet();

			// Create a new UserGroup row
			UserGroupDataSet.UserGroupRow userGroupRow = _dataSet.UserGroup.NewUserGroupRow();
			userGroupRow.ProjectId = projectId;
			// -1 marks a row that has not been saved yet. The real id is presumably assigned when
			// it is persisted.
			userGroupRow.UserGroupId = -1;
			userGroupRow.LastUpdateUserId = _userId;
			_dataSet.UserGroup.AddUserGroupRow(userGroupRow);

			_thisRow = userGroupRow;
		}
	}
}
