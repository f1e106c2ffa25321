using System.Data;
using System.Collections;
using System.Data.SqlTypes;
using System.Text.RegularExpressions;

using CymeVik.Common.Core.Encryption;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Exceptions;

using CymeVik.Core;
using CymeVik.Data.Xsd;
using CymeVik.Common.Core.TypedParameters;

namespace CymeVik.Business.Users
{
    /// <summary>
    /// Wraps one Users row of a UserSetupDataSet and its role and project attribute tables. Changes
    /// stay in the DataSet until they are saved elsewhere. _userId is the acting user and is
    /// written as LastUpdateUserId, while UserId is the id stored on the row.
    /// </summary>
    public sealed class User
    {
        #region Declarations.

        int _userId;

        UserSetupDataSet.UsersRow _thisRow;
        UserSetupDataSet _dataSet;

        #endregion

        #region Constructors.

        public bool IsNew
        {
            // True only for a row built by the creating constructor that has not yet been
            // accepted.
            get {return _thisRow != null && _thisRow.RowState == DataRowState.Added;}
        }

        public User(int userId, int customerId, UserType userType)
        {
            _userId = userId;

            _dataSet = new UserSetupDataSet();
            UserSetupDataSet.UsersRow newRow =  _dataSet.Users.NewUsersRow();
            newRow.LastUpdateUserId = userId;
            newRow.CustomerId       = customerId;
            newRow.UserTypeId       = (int)userType;
            _dataSet.Users.AddUsersRow(newRow);

            _thisRow = newRow;
        }

        /// <summary>
        /// The row is bound only when the DataSet holds exactly one user. With zero or several
        /// users _thisRow stays null, and UserType or FailedLoginAttempts will then throw.
        /// </summary>
        public User(int userId, Data.Xsd.UserSetupDataSet userDataSet)
        {
            _userId = userId;
            _dataSet = userDataSet;
            if (_dataSet.Users.Count == 1)
                _thisRow = userDataSet.Users[0];
        }

        #endregion

        public UserSetupDataSet DataSet
        {
            get {return _dataSet;}
        }

        public UserType UserType
        {
            get
            {
                return (UserType) _thisRow.UserTypeId;
            }
        }

        /// <summary>
        /// Indicates if the user has the role specified at the System level.
        /// </summary>
        /// <param name="role"></param>
        /// <returns></returns>
        public bool HasSystemRole(UserRoleEnum role)
        {
            UserSetupDataSet.UserRoleRow userRoleRow = FindUserRoleRow(role);
            return (userRoleRow != null);
        }

        /// <summary>
        /// Indicates if the user has the role specified at the Project level.
        /// </summary>
        /// <param name="role"></param>
        /// <param name="projectId"></param>
        /// <returns></returns>
        public bool HasProjectRole(UserRoleEnum role, SqlInt32 projectId)
        {
            // projectId.Value throws when projectId is SqlInt32.Null, and so does siteId.Value
            // below.
            UserSetupDataSet.UserRoleProjectRow userRoleProjectRow = FindUserRoleProjectRow(role, projectId.Value);
            return (userRoleProjectRow != null);
        }

        /// <summary>
        /// Indicates if the user has the role specified at the Project level.
        /// </summary>
        /// <param name="role"></param>
        /// <param name="projectId"></param>
        /// <param name="siteId"></param>
        /// <returns></returns>
        public bool HasProjectSiteRole(UserRoleEnum role, SqlInt32 projectId, SqlInt32 siteId)
        {
            UserSetupDataSet.UserRoleProjectSiteRow userRoleProjectSiteRow = FindUserRoleProjectSiteRow(role, projectId.Value, siteId.Value);
            return (userRoleProjectSiteRow != null);
        }

        /// <summary>
        /// Returns the AllRolesRow objects from the AllRoles table that are assigned or unassigned from this user.
        /// </summary>
        /// <param name="isAssigned"></param>
        /// <returns></returns>
        public IList GetSystemRoles(bool isAssigned)
        {
            IList unassignedRoles = new ArrayList();
            foreach (UserSetupDataSet.AllRolesRow roleRow in this.DataSet.AllRoles)
            {
                UserRoleEnum role = UserRoleEnum.GetRoleFromId(roleRow.RoleId);
                if (role.RoleType == RoleType.Administrator || role.RoleType == RoleType.Project)
                {
                    UserSetupDataSet.UserRoleRow userRoleRow = this.DataSet.UserRole.FindByRoleId(roleRow.RoleId);
                    if ((userRoleRow != null) == isAssigned)
                        unassignedRoles.Add(roleRow);
                }
            }
            return unassignedRoles;
        }

        /// <summary>
        /// Sets the specified role at the System Level.  Call Save() to update the backing store.
        /// </summary>
        /// <param name="userRole"></param>
        /// <param name="shouldAdd"></param>
        public void SetSystemLevelRole(UserRoleEnum userRole, bool shouldAdd)
        {
            // Calls that ask for the state already in place change nothing, so repeated calls do
            // not create duplicates or extra deletes.
            UserSetupDataSet.UserRoleRow userRoleRow = this.FindUserRoleRow(userRole);
            if (userRoleRow == null && shouldAdd)
                AddUserRole(userRole);

            if (userRoleRow != null && shouldAdd == false)
                DeleteUserRole(userRole);
        }

        #region System / Other Role Support

        // Adds a Role at the User Level (not project level)
        private void AddUserRole(UserRoleEnum role)
        {
            // A role deleted and then added again before saving is restored from its deleted row
            // rather than added as a second row. That keeps the store from seeing a delete
            // followed by an insert of the same key.
            if (ResetPreviouslyDeletedUserRoleRow(role.IntValue))
                return;

            if (role.RoleType == RoleType.Administrator || role.RoleType == RoleType.Project)
            {
                UserSetupDataSet.UserRoleRow newRow = this.DataSet.UserRole.NewUserRoleRow();
                newRow.RoleId   = role.IntValue;
                newRow.RoleName = role.Name;
                newRow.UserId   = this.UserId.Value;
                newRow.LastUpdateUserId = _userId;
                this.DataSet.UserRole.AddUserRoleRow(newRow);
            }
            else
                throw new CymeVikException(ExceptionErrorType.InvalidData,
                    "Cannot use this method to add a non-system role");
        }

        private void DeleteUserRole(UserRoleEnum userRole)
        {
            UserSetupDataSet.UserRoleRow userRoleRow = this.FindUserRoleRow(userRole);
            if (userRoleRow != null)
                userRoleRow.Delete();
        }

        #endregion

        /// <summary>
        /// A missing attribute row means notifications are on, so only an explicit false row turns
        /// them off.
        /// </summary>
        public bool ShouldSendNotifications(int projectId)
        {
            UserSetupDataSet.UserProjectAttributeRow projectAttributeRow = this.DataSet.UserProjectAttribute.FindByProjectId(projectId);
            if (projectAttributeRow == null)
                return true;    //default is for everyone to send notifications

            return projectAttributeRow.SendNotifications;
        }

        /// <summary>
        /// Should this user send notifications for the given Project?
        /// </summary>
        /// <param name="projectId"></param>
        /// <param name="sendNotifications"></param>
        /// <returns></returns>
        public void SetSendNotifications(int projectId, bool sendNotifications)
        {
            UserSetupDataSet.UserProjectAttributeRow projectAttributeRow = this.DataSet.UserProjectAttribute.FindByProjectId(projectId);
            if (projectAttributeRow != null)
                DataSetUtils.SetBooleanValue(projectAttributeRow, this.DataSet.UserProjectAttribute.SendNotificationsColumn,
                    sendNotifications, this.DataSet.UserProjectAttribute.LastUpdateUserIdColumn, _userId);
            else
            {
                //add to the dataset - but we technically don't have to updat if the user is adding a 'send notifications' unless we are
                //setting false, so the row will not exist in the first place.  Certainly we should add it though, just in case we
                //re modify the logic to allow for false
                if (sendNotifications == false)
                {
                    UserSetupDataSet.UserProjectAttributeRow newRow = this.DataSet.UserProjectAttribute.NewUserProjectAttributeRow();
                    newRow.ProjectId = projectId;
                    newRow.UserId    = this.UserId.Value;
                    newRow.SendNotifications = sendNotifications;
                    newRow.LastUpdateUserId = _userId;

                    this.DataSet.UserProjectAttribute.AddUserProjectAttributeRow(newRow);
                }
            }
        }

        /// <summary>
        /// Should the user be granted (or removed) from having the specified role at the specified project/site level?
        /// </summary>
        /// <param name="userRole"></param>
        /// <param name="projectId"></param>
        /// <param name="siteId">Set to null if the machine is not a ROLE_TYPE_PROJECT_SITE machine</param>
        /// <param name="grantRole"></param>
        public void SetProjectSiteRole(UserRoleEnum userRole, int projectId, SqlInt32 siteId, bool grantRole)
        {
            // Project roles ignore siteId. ProjectSite roles read siteId.Value and throw when it
            // is Null. Any other role type is refused.
            if (userRole.RoleType == RoleType.Project)
                SetProjectRole(userRole, projectId, grantRole);
            else if (userRole.RoleType == RoleType.ProjectSite)
                SetProjectSiteRole(userRole, projectId, siteId.Value, grantRole);
            else
                throw new CymeVikException(ExceptionErrorType.InvalidData,
                    "Cannot use this method to add a non-project role");
        }

        /// <summary>
        /// Should the user be granted (or removed) from having the specified role at the specified project level?
        /// </summary>
        /// <param name="userRole"></param>
        /// <param name="projectId"></param>
        /// <param name="grantRole"></param>
        public void SetProjectRole(UserRoleEnum userRole, int projectId, bool grantRole)
        {
            UserSetupDataSet.UserRoleProjectRow userRoleProjectRow = this.FindUserRoleProjectRow(userRole, projectId);
            if (userRoleProjectRow == null && grantRole)
                AddUserRoleProject(userRole, projectId);

            if(userRoleProjectRow != null && grantRole == false)
                DeleteUserRoleProject(userRole, projectId);
        }

        /// <summary>
        /// Should the user be granted (or removed) from having the specified role at the specified project/site level?
        /// </summary>
        /// <param name="userRole"></param>
        /// <param name="projectId"></param>
        /// <param name="siteId"></param>
        /// <param name="grantRole"></param>
        private void SetProjectSiteRole(UserRoleEnum userRole, int projectId, int siteId, bool grantRole)
        {
            UserSetupDataSet.UserRoleProjectSiteRow userRoleProjectSiteRow = this.FindUserRoleProjectSiteRow(userRole, projectId, siteId);
            if (userRoleProjectSiteRow == null && grantRole)
                AddUserRoleProjectSite(userRole, projectId, siteId);

            if(userRoleProjectSiteRow != null && grantRole == false)
                DeleteUserRoleProjectSite(userRole, projectId, siteId);
        }

        #region Project / Site Level Role Support

        /// <summary>
        /// Called only after a lookup has found the row. Called directly with a missing row, this
        /// throws a NullReferenceException.
        /// </summary>
        private void DeleteUserRoleProject(UserRoleEnum userRole, int projectId)
        {
            UserSetupDataSet.UserRoleProjectRow userRoleProjectRow = this.FindUserRoleProjectRow(userRole, projectId);
            userRoleProjectRow.Delete();
        }

        private void DeleteUserRoleProjectSite(UserRoleEnum userRole, int projectId, int siteId)
        {
            UserSetupDataSet.UserRoleProjectSiteRow userRoleProjectSiteRow = this.FindUserRoleProjectSiteRow(userRole, projectId, siteId);
            userRoleProjectSiteRow.Delete();
        }

        // Adds a Role at the site level
        private void AddUserRoleProjectSite(UserRoleEnum userRole, int projectId, int siteId)
        {
            // Restores a row deleted earlier in the DataSet, the same way as for system roles.
            if (ResetPreviouslyDeletedUserRoleProjectSiteRow(userRole.IntValue, projectId, siteId))
                return;

            UserSetupDataSet.UserRoleProjectSiteRow newRow = this.DataSet.UserRoleProjectSite.NewUserRoleProjectSiteRow();
            newRow.UserId   = this.UserId.Value;
            newRow.RoleId   = userRole.IntValue;
            newRow.RoleName = userRole.Name;
            newRow.ProjectId= projectId;
            newRow.SiteId   = siteId;
            newRow.LastUpdateUserId = _userId;
            this.DataSet.UserRoleProjectSite.AddUserRoleProjectSiteRow(newRow);
        }

        // Adds a Role at the project level
        // Rematkably similiar to the Site method!
        private void AddUserRoleProject(UserRoleEnum userRole, int projectId)
        {
            if (ResetPreviouslyDeletedUserRoleProjectRow(userRole.IntValue, projectId))
                return;

            UserSetupDataSet.UserRoleProjectRow newRow = this.DataSet.UserRoleProject.NewUserRoleProjectRow();
            newRow.UserId   = this.UserId.Value;
            newRow.RoleId   = userRole.IntValue;
            newRow.RoleName = userRole.Name;
            newRow.ProjectId= projectId;
            newRow.LastUpdateUserId = _userId;
            this.DataSet.UserRoleProject.AddUserRoleProjectRow(newRow);
        }

        #endregion

        #region DataSet column values

        public SqlInt32 UserId
        {
            get {return DataSetUtils.GetIntValue(_thisRow, _dataSet.Users.UserIdColumn);}
            set {DataSetUtils.SetIntValue(_thisRow, _dataSet.Users.UserIdColumn, value, 
                    _dataSet.Users.LastUpdateUserIdColumn, _userId);}
        }

        public SqlInt32 CustomerId
        {
            get {return DataSetUtils.GetIntValue(_thisRow, _dataSet.Users.CustomerIdColumn);}
            set {DataSetUtils.SetIntValue(_thisRow, _dataSet.Users.CustomerIdColumn, value, 
                    _dataSet.Users.LastUpdateUserIdColumn, _userId);}
        }

        public SqlInt32 SubjectId
        {
            get {return DataSetUtils.GetIntValue(_thisRow, _dataSet.Users.SubjectIdColumn);}
            set {DataSetUtils.SetIntValue(_thisRow, _dataSet.Users.SubjectIdColumn, value, 
                    _dataSet.Users.LastUpdateUserIdColumn, _userId);}
        }

        /// <summary>
        /// The count is written directly, without the usual LastUpdateUserId stamp. When the row
        /// had no other changes it is accepted again at once, so a later save does not treat the
        /// row as modified just because of this count.
        /// </summary>
        public SqlInt32 FailedLoginAttempts
        {
            get {return DataSetUtils.GetIntValue(_thisRow, _dataSet.Users.FailedLoginAttemptsColumn);}
            set
            {
                DataRowState currentState = _thisRow.RowState;
                _thisRow.FailedLoginAttempts = value.Value;
                if(currentState == DataRowState.Unchanged)
                    _thisRow.AcceptChanges();
            }
        }

        public SqlDateTime CreationDate
        {
            get {return DataSetUtils.GetDateTimeValue(_thisRow, _dataSet.Users.CreationDateColumn);}
            set {DataSetUtils.SetDateTimeValue(_thisRow, _dataSet.Users.CreationDateColumn, value, 
                    _dataSet.Users.LastUpdateUserIdColumn, _userId);}
        }

        public SqlDateTime LastPasswordChangeDate
        {
            get {return DataSetUtils.GetDateTimeValue(_thisRow, _dataSet.Users.LastPasswordChangeDateColumn);}
            set {DataSetUtils.SetDateTimeValue(_thisRow, _dataSet.Users.LastPasswordChangeDateColumn, value, 
                    _dataSet.Users.LastUpdateUserIdColumn, _userId);}
        }

        public SqlDateTime LastLoginDate
        {
            get {return DataSetUtils.GetDateTimeValue(_thisRow, _dataSet.Users.LastLoginDateColumn);}
            set {DataSetUtils.SetDateTimeValue(_thisRow, _dataSet.Users.LastLoginDateColumn, value, 
                    _dataSet.Users.LastUpdateUserIdColumn, _userId);}
        }

        public SqlDateTime LastUpdateDate
        {
            get {return DataSetUtils.GetDateTimeValue(_thisRow, _dataSet.Users.LastUpdateDateColumn);}
            set {DataSetUtils.SetDateTimeValue(_thisRow, _dataSet.Users.LastUpdateDateColumn, value, 
                    _dataSet.Users.LastUpdateUserIdColumn, _userId);}
        }

        public string LoginName
        {
            get {return DataSetUtils.GetStringValue(_thisRow, _dataSet.Users.LoginNameColumn);}
            set {DataSetUtils.SetStringValue(_thisRow, _dataSet.Users.LoginNameColumn, value, 
                    _dataSet.Users.LastUpdateUserIdColumn, _userId);}
        }

        /// <summary>
        /// Retrieves the login name from the database.  Still will pull back a modified 
        /// login name instead of the database on for modified rows and will return null
        /// for a new row.
        /// </summary>
        public string OriginalLoginName
        {
            // Unchanged rows give the current value and modified rows the original one. Added and
            // deleted rows give null.
            get 
            {
                if (_thisRow != null)
                {
                    if (_thisRow.RowState == DataRowState.Unchanged)
                        return _thisRow.LoginName;
                    else if (_thisRow.RowState == DataRowState.Modified)
                        return (string)_thisRow["LoginName", DataRowVersion.Original];
                    else
                        return null;
                }
                return null;
            }
        }

        public string Title
        {
            get {return DataSetUtils.GetStringValue(_thisRow, _dataSet.Users.TitleColumn);}
            set {DataSetUtils.SetStringValue(_thisRow, _dataSet.Users.TitleColumn, value, 
                    _dataSet.Users.LastUpdateUserIdColumn, _userId);}
        }
        
        public string FirstName
        {
            get {return DataSetUtils.GetStringValue(_thisRow, _dataSet.Users.FirstNameColumn);}
            set {DataSetUtils.SetStringValue(_thisRow, _dataSet.Users.FirstNameColumn, value, 
                    _dataSet.Users.LastUpdateUserIdColumn, _userId);}
        }

        public string MiddleInitial
        {
            get {return DataSetUtils.GetStringValue(_thisRow, _dataSet.Users.MiddleInitialColumn);}
            set {DataSetUtils.SetStringValue(_thisRow, _dataSet.Users.MiddleInitialColumn, value, 
                    _dataSet.Users.LastUpdateUserIdColumn, _userId);}
        }

        public string LastName
        {
            get {return DataSetUtils.GetStringValue(_thisRow, _dataSet.Users.LastNameColumn);}
            set {DataSetUtils.SetStringValue(_thisRow, _dataSet.Users.LastNameColumn, value, 
                    _dataSet.Users.LastUpdateUserIdColumn, _userId);}
        }

        public string Email
        {
            get {return DataSetUtils.GetStringValue(_thisRow, _dataSet.Users.EmailColumn);}
            set {DataSetUtils.SetStringValue(_thisRow, _dataSet.Users.EmailColumn, value, 
                    _dataSet.Users.LastUpdateUserIdColumn, _userId);}
        }

        /// <summary>
        /// Retrieves the email from the database.  Still will pull back a modified 
        /// email instead of the database on for modified rows and will return null
        /// for a new row.
        /// </summary>
        public string OriginalEmail
        {
            get 
            {
                if (_thisRow != null)
                {
                    // A null email in the stored version gives null rather than failing on the
                    // string cast.
                    if (_thisRow.RowState == DataRowState.Unchanged && ! _thisRow.IsNull(_dataSet.Users.EmailColumn))
                        return _thisRow.Email;
                    else if (_thisRow.RowState == DataRowState.Modified  && ! _thisRow.IsNull(_dataSet.Users.EmailColumn, DataRowVersion.Original))
                        return (string)_thisRow[_dataSet.Users.EmailColumn, DataRowVersion.Original];
                    else
                        return null;
                }
                return null;
            }
        }

        public bool IsActive
        {
            get {return DataSetUtils.GetBooleanValue(_thisRow, _dataSet.Users.IsActiveColumn);}
            set {DataSetUtils.SetBooleanValue(_thisRow, _dataSet.Users.IsActiveColumn, value, 
                    _dataSet.Users.LastUpdateUserIdColumn, _userId);}
        }

        public string IsActiveName
        {
            // Reads the typed column directly, which throws when IsActive is DBNull.
            get {return ListManager.Instance.SelectBooleanListName(_thisRow.IsActive);}
        }

        /// <summary>
        /// Indicates if the user has a valid email.
        /// </summary>
        public bool IsEmailInvalidValid
        {
            get { return !Regex.IsMatch((Email ?? ""), @"^[ ]*[a-zA-Z0-9._%-]+@[a-zA-Z0-9._%-]+\.[a-zA-Z]{2,4}[ ]*$");}
        }
        
        public string Password
        {
            get {return DataSetUtils.GetStringValue(_thisRow, _dataSet.Users.PasswordColumn);}
            set {DataSetUtils.SetStringValue(_thisRow, _dataSet.Users.PasswordColumn, value, 
                    _dataSet.Users.LastUpdateUserIdColumn, _userId);}
        }

        /// <summary>
        /// Retrieves the password from the database.  Still will pull back a modified 
        /// password instead of the database on for modified rows and will return null
        /// for a new row.
        /// </summary>
        public string OriginalPassword
        {
            get 
            {
                if (_thisRow != null)
                {
                    if (_thisRow.RowState == DataRowState.Unchanged)
                        return _thisRow.Password;
                    else if (_thisRow.RowState == DataRowState.Modified)
                        return (string)_thisRow["Password", DataRowVersion.Original];
                    else
                        return null;
                }
                return null;
            }
        }

        public void SetAndHashPassword(string password)
        {
            //are we trying to set the password to be what it already is?
            string passwordHashed = EncryptionUtils.HashPassword(password);
            string originalPassword = this.Password;
            // Skips the write when the stored value equals either the plain input or its hash, so
            // setting the same password again leaves the row unchanged.
            if ((originalPassword == password) || (originalPassword == passwordHashed))
                return;

            // This SetStringValue takes no audit column, so LastUpdateUserId is set by hand only
            // when the value actually changed.
            bool isUpdated = DataSetUtils.SetStringValue(_thisRow, _dataSet.Users.PasswordColumn, passwordHashed);
            if (isUpdated)
                _thisRow.LastUpdateUserId = _userId;
        }

        #endregion

        #region DataSet Row Retrieval from this user dataset

        /// <summary>
        /// Handles project site level roles.
        /// </summary>
        /// <param name="projectId"></param>
        /// <param name="siteId"></param>
        /// <returns></returns>
        private UserSetupDataSet.UserRoleProjectSiteRow FindUserRoleProjectSiteRow(UserRoleEnum userRole, int projectId, int siteId)
        {
            UserSetupDataSet.UserRoleProjectSiteRow userRoleProjectSiteRow = this.DataSet.UserRoleProjectSite.FindByRoleIdProjectIdSiteId(userRole.IntValue, projectId, siteId);
            return userRoleProjectSiteRow;
        }

        /// <summary>
        /// Handles project level roles.
        /// </summary>
        /// <param name="projectId"></param>
        /// <returns></returns>
        private UserSetupDataSet.UserRoleProjectRow FindUserRoleProjectRow(UserRoleEnum userRole, int projectId)
        {

            UserSetupDataSet.UserRoleProjectRow userRoleProjectRow = this.DataSet.UserRoleProject.FindByRoleIdProjectId(userRole.IntValue, projectId);
            return userRoleProjectRow;
        }

        private UserSetupDataSet.UserRoleRow FindUserRoleRow(UserRoleEnum userRole)
        {
            UserSetupDataSet.UserRoleRow userRoleRow = this.DataSet.UserRole.FindByRoleId(userRole.IntValue);
            return userRoleRow;
        }

        #endregion

        /// <summary>
        /// If the role being added is one that had been previously deleted on the DataSet,
        /// this method will simply reset the row
        /// </summary>
        /// <param name="role"></param>
        /// <returns>Was a previously deleted UserRoleRow reset?</returns>
        private bool ResetPreviouslyDeletedUserRoleRow(int roleId)
        {
            foreach (UserSetupDataSet.UserRoleRow rolerRow in this.DataSet.UserRole)
            {
                if (rolerRow.RowState == DataRowState.Deleted)
                {
                    string columnName = this.DataSet.UserRole.RoleIdColumn.ToString();
                    int currentDbRoleId = (int) rolerRow[columnName, DataRowVersion.Original];
                    if (currentDbRoleId == roleId)
                    {
                        rolerRow.RejectChanges();
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// If the role being added is one that had been previously deleted on the DataSet,
        /// this method will simply reset the row
        /// </summary>
        /// <param name="role"></param>
        /// <returns>Was a previously deleted UserRoleRow reset?</returns>
        private bool ResetPreviouslyDeletedUserRoleProjectRow(int roleId, int projectId)
        {
            foreach (UserSetupDataSet.UserRoleProjectRow rolerRow in this.DataSet.UserRoleProject)
            {
                if (rolerRow.RowState == DataRowState.Deleted)
                {
                    DataColumn roleColumn = this.DataSet.UserRoleProject.RoleIdColumn;
                    DataColumn projectColumn = this.DataSet.UserRoleProject.ProjectIdColumn;

                    int currentDbRoleId = (int) rolerRow[roleColumn, DataRowVersion.Original];
                    int currentDbProjectId = (int) rolerRow[projectColumn, DataRowVersion.Original];
                    if (currentDbRoleId == roleId && currentDbProjectId == projectId)
                    {
                        rolerRow.RejectChanges();
                        return true;
                    }
                }
            }
            return false;
        }
        
        /// <summary>
        /// If the role being added is one that had been previously deleted on the DataSet,
        /// this method will simply reset the row
        /// </summary>
        /// <param name="role"></param>
        /// <returns>Was a previously deleted UserRoleRow reset?</returns>
        private bool ResetPreviouslyDeletedUserRoleProjectSiteRow(int roleId, int projectId, int siteId)
        {
            foreach (UserSetupDataSet.UserRoleProjectSiteRow roleRow in this.DataSet.UserRoleProjectSite)
            {
                if (roleRow.RowState == DataRowState.Deleted)
                {
                    DataColumn roleColumn = this.DataSet.UserRoleProjectSite.RoleIdColumn;
                    DataColumn projectColumn = this.DataSet.UserRoleProjectSite.ProjectIdColumn;
                    DataColumn siteColumn = this.DataSet.UserRoleProjectSite.SiteIdColumn;

                    int currentDbRoleId = (int) roleRow[roleColumn, DataRowVersion.Original];
                    int currentDbProjectId = (int) roleRow[projectColumn, DataRowVersion.Original];
                    int currentDbSiteId = (int) roleRow[siteColumn, DataRowVersion.Original];
                    if (currentDbRoleId == roleId && currentDbProjectId == projectId && currentDbSiteId == siteId)
                    {
                        roleRow.RejectChanges();
                        return true;
                    }
                }
            }
            return false;
        }
    }

}
