/*
 * Presents one row of a UserGroupDataSet as a user group, reading and writing its project id,
 * group id and name through DataSetUtils. Each setter also stamps the acting user's id into the
 * LastUpdateUserId column. One constructor adopts a loaded dataset and binds to its first row; the
 * other builds a fresh dataset holding one new row for a project. The dataset is exposed so the
 * manager can save it.
 */
using System.Data;
using CymeVik.Core;
using CymeVik.Data.Xsd;

namespace CymeVik.Business.UserNS
{
    public sealed class UserGroup
    {
        private readonly int _userId;
        /// <summary>
        /// The row every property reads and writes.
        /// </summary>
        private readonly UserGroupDataSet.UserGroupRow _thisRow;
        private readonly UserGroupDataSet _dataSet;


        /// <summary>
        /// Handed to the data layer on save, carrying any edits made through the properties.
        /// </summary>
        public UserGroupDataSet DataSet
        {
            get { return _dataSet; }
        }

        public int ProjectId
        {
            get { return DataSetUtils.GetIntValue(_thisRow, _dataSet.UserGroup.ProjectIdColumn); }
            set
            {
                DataSetUtils.SetIntValue(_thisRow, _dataSet.UserGroup.ProjectIdColumn, value,
                                         _dataSet.UserGroup.LastUpdateUserIdColumn, _userId);
            }
        }

        public int UserGroupId
        {
            get { return DataSetUtils.GetIntValue(_thisRow, _dataSet.UserGroup.UserGroupIdColumn); }
            set
            {
                DataSetUtils.SetIntValue(_thisRow, _dataSet.UserGroup.UserGroupIdColumn, value,
                                         _dataSet.UserGroup.LastUpdateUserIdColumn, _userId);
            }
        }

        public string UserGroupName
        {
            get { return DataSetUtils.GetStringValue(_thisRow, _dataSet.UserGroup.UserGroupNameColumn); }
            set
            {
                DataSetUtils.SetStringValue(_thisRow, _dataSet.UserGroup.UserGroupNameColumn, value,
                                            _dataSet.UserGroup.LastUpdateUserIdColumn, _userId);
            }
        }


        public UserGroup(int userId, UserGroupDataSet userGroupDS)
        {
            _userId = userId;

            // With an empty table no row is bound and _thisRow stays null.
            if (userGroupDS.UserGroup.Count > 0)
                _thisRow = userGroupDS.UserGroup[0];

            _dataSet = userGroupDS;
        }

        public UserGroup(int userId, int projectId)
        {
            _userId = userId;
            _dataSet = new UserGroupDataSet();

            UserGroupDataSet.UserGroupRow ugr = _dataSet.UserGroup.NewUserGroupRow();
            ugr.ProjectId = projectId;
            // A placeholder id of -1 marks the group as not yet saved.
            ugr.UserGroupId = -1; //new pending
            ugr.LastUpdateUserId = _userId;
            _dataSet.UserGroup.AddUserGroupRow(ugr);
            _thisRow = ugr;
        }
    }
}
