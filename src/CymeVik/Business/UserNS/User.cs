/*
 * Wraps one user held in a typed UserSetupDataSet, reading and writing its single Users row and
 * the child tables for system roles, project roles, project-site roles, per-project alias names
 * and notification settings. Edits only change in-memory rows and their DataRowState, and the
 * dataset exposed through DataSet is what other code persists. Role changes go through Set methods
 * that look up the row by key and then add it or delete it. Adding first revives a matching
 * Deleted row, and deleting first accepts stored rows so they can be revived. The
 * _lastUpdateUserId value is stamped on most rows this class creates or edits, and passwords reach
 * the row hashed through PasswordHash.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Linq;

using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Encryption;
using CymeVik.Core;
using CymeVik.Data.Xsd;
using System.Linq;
using CymeVik.Common.Core.Validation;

namespace CymeVik.Business.UserNS
{
  /// <summary>
  /// All state lives in _thisRow and _dataSet. When the dataset passed in did not hold exactly one
  /// Users row, _thisRow is null, and members that read it directly, such as UserType, throw
  /// NullReferenceException.
  /// </summary>
  public sealed class User : IUser
  {
    /// <summary>
    /// The id recorded as the last updater. It is copied onto new role and attribute rows, and
    /// property setters pass it to DataSetUtils.
    /// </summary>
    private int _lastUpdateUserId;


    /// <summary>
    /// True only while the Users row is still in the Added state, as after the first constructor. A
    /// null _thisRow gives false, because comparing a lifted null with Added is false.
    /// </summary>
    public bool IsNew { get { return _thisRow?.RowState == DataRowState.Added; } }

    /// <summary>
    /// The setter rewrites LastUpdateUserId on every row of the three role tables, but not on the
    /// Users, UserProject or UserProjectAttribute rows. Assigning a column turns an Unchanged row
    /// into Modified, so this marks every unchanged role row as changed.
    /// </summary>
    public int LastUpdateUserId
    {
      get { return _lastUpdateUserId; }
      set
      {
        _lastUpdateUserId = value;
        foreach (var userRoleRow in _dataSet.UserRole)
        {
          userRoleRow.LastUpdateUserId = _lastUpdateUserId;
        }

        foreach (var userRoleProjectRow in _dataSet.UserRoleProject)
        {
          userRoleProjectRow.LastUpdateUserId = _lastUpdateUserId;
        }

        foreach (var userRoleProjectSiteRow in _dataSet.UserRoleProjectSite)
        {
          userRoleProjectSiteRow.LastUpdateUserId = _lastUpdateUserId;
        }
      }
    }

    /// <summary>
    /// A plain auto-property that is never read from or written to any dataset row in this class.
    /// </summary>
    public Binary RowVersion { get; set; }

    // constructor for creating a new instance of a user
    public User(int lastUpdateUserId, int primaryCustomerId, UserType userType)
    {
      // The new row starts with zero failed logins, unverified, MFA off and a password change date
      // of now. UserId and the name columns are left to later setters.
      _lastUpdateUserId = lastUpdateUserId;
      _dataSet = new UserSetupDataSet();
      var row = _dataSet.Users.NewUsersRow();
      row.PrimaryCustomerId = primaryCustomerId;
      row.FailedLoginAttempts = 0;
      row.LastUpdateUserId = lastUpdateUserId;
      row.LastPasswordChangeDate = DateTime.Now;
      row.UserTypeId = (int)userType;
      row.IsVerified = false;
      row.MultiFactorAuthentication = false;
      // After AddUsersRow the row is Added, so IsNew is true and OriginalUsername, OriginalEmail
      // and OriginalPassword return null until its changes are accepted.
      _dataSet.Users.AddUsersRow(row);
      _thisRow = row;
    }

    // constructor for constructing a user based on a user dataset that was already generated
    public User(int lastUpdateUserId, UserSetupDataSet userDataSet)
    {
      _lastUpdateUserId = lastUpdateUserId;
      _dataSet = userDataSet;
      // Only a dataset with exactly one Users row gets bound. With zero or several rows, _thisRow
      // stays null, though _dataSet is still kept.
      if (_dataSet.Users.Count == 1)
      {
        _thisRow = userDataSet.Users[0];
      }
    }

    readonly UserSetupDataSet.UsersRow _thisRow;
    readonly UserSetupDataSet _dataSet;
    public UserSetupDataSet DataSet { get { return _dataSet; } }

    /// <summary>
    /// Casts the stored id straight to the enum, so an id with no enum member still yields that
    /// numeric value.
    /// </summary>
    public UserType UserType { get { return (UserType)_thisRow.UserTypeId; } }

    /// <summary>
    /// Uses the narrowest scope given. A site id means a project-site lookup in which a null
    /// projectId becomes 0, so HasRole(r, null, 5) searches the key (r.RoleId, 0, 5). Otherwise a
    /// project id means a project lookup, and with neither the system role table is checked. A
    /// project-scope check never looks at system or site rows.
    /// </summary>
    public bool HasRole(UserRole role, int? projectId, int? siteId)
    {
      if (siteId != null)
      {
        return FindUserRoleProjectSiteRow(role, projectId ?? 0, siteId.Value) != null;
      }

      if (projectId != null)
      {
        return FindUserRoleProjectRow(role, projectId.Value) != null;
      }

      return HasSystemRole(role);
    }


    public bool HasSystemRole(UserRole role)
    {
      // Deleted rows are skipped, so a revoked role no longer counts. SingleOrDefault throws
      // InvalidOperationException if two live rows share the role id.
      return _dataSet.UserRole.SingleOrDefault(r => r.RowState != DataRowState.Deleted && r.RoleId == role.RoleId) != null;
    }

    [Obsolete("This method is not used in the new UI")]
    public IList GetSystemRoles(bool isAssigned)
    {
      IList roles = new ArrayList();
      foreach (UserSetupDataSet.AllRolesRow aRole in _dataSet.AllRoles)
      {
        // Keeps only AllRoles entries of role type Customer whose assignment, found by a
        // primary-key lookup in UserRole, equals isAssigned. Passing false therefore returns the
        // customer roles not yet assigned.
        if (UserRole.GetSystemRole(aRole.RoleId).RoleType == RoleType.Customer && (_dataSet.UserRole.FindByRoleId(aRole.RoleId) != null) == isAssigned)
        {
          roles.Add(aRole);
        }
      }

      return roles;
    }

    /// <summary>
    /// Acts only when the wanted state differs from the current one. A missing row with shouldAdd
    /// adds it, and a present row without shouldAdd deletes it. The other two combinations do
    /// nothing.
    /// </summary>
    public void SetGlobalOrSystemLevelRole(UserRole systemRole, bool shouldAdd)
    {
      var userRoleRow = FindUserRoleRow(systemRole);
      if (userRoleRow == null && shouldAdd)
      {
        AddUserRole(systemRole);
      }
      else if (userRoleRow != null && !shouldAdd)
      {
        DeleteUserRole(systemRole);
      }
    }

    public void SetAsModifiedIfAnyRolesModified()
    {
      // Only an Unchanged Users row is touched. Added and Modified rows already count as changed,
      // and a Deleted row is left alone.
      if (_thisRow.RowState != DataRowState.Unchanged)
        return;

      // A role row in any of the three tables that is Added, Modified or Deleted counts as a
      // change.
      var anyRolesModified = _dataSet.UserRole.Any(r => r.RowState != DataRowState.Unchanged) ||
                             _dataSet.UserRoleProject.Any(r => r.RowState != DataRowState.Unchanged) ||
                             _dataSet.UserRoleProjectSite.Any(r => r.RowState != DataRowState.Unchanged);

      if (anyRolesModified)
      {
        _thisRow.Username = _thisRow.Username; // just to set the thisrow rowstate as modified
      }
    }

    private void AddUserRole(UserRole role)
    {
      // Reviving a matching Deleted row comes first and returns early, so the type check below
      // applies only when a new row must be created.
      if (ResetPreviouslyDeletedUserRoleRow(role.RoleId))
        return;

      // Only Customer and Global role types may get a new UserRole row; any other type throws a
      // plain Exception.
      if (role.RoleType != RoleType.Customer && role.RoleType != RoleType.Global)
      {
        throw new Exception("This method can only be used to add global and system roles");
      }

      var row = _dataSet.UserRole.NewUserRoleRow();
      row.RoleId = role.RoleId;
      row.RoleName = role.Name;
      // UserId comes from the Users row, so for a new user it is whatever that column holds at
      // this moment.
      row.UserId = UserId;
      row.LastUpdateUserId = _lastUpdateUserId;

      _dataSet.UserRole.AddUserRoleRow(row);
    }

    private void DeleteUserRole(UserRole systemRole)
    {
      var row = FindUserRoleRow(systemRole);
      if (row != null)
      {
        // Stamping before AcceptChanges folds the stamp into the row's original version. Trace for
        // a stored Unchanged row: the stamp makes it Modified, AcceptChanges makes it Unchanged,
        // Delete makes it Deleted, and a later re-grant calls RejectChanges, which leaves it
        // Unchanged. A revoke followed by a re-grant before saving therefore leaves no pending
        // change.
        row.LastUpdateUserId = _lastUpdateUserId;
        // For a stored row AcceptChanges first makes the row Unchanged, so Delete marks it Deleted.
        // The row stays in the table, and ResetPreviouslyDeletedUserRoleRow can find it and
        // restore it if the same role is granted again before saving. A row still in the Added
        // state was never stored, so Delete removes it outright.
        if (row.RowState != DataRowState.Added)
          row.AcceptChanges();
        row.Delete();
      }
    }

    /// <summary>
    /// The same toggle as SetGlobalOrSystemLevelRole, keyed by role and project. With grantRole
    /// true and a row present, or false and no row, nothing changes.
    /// </summary>
    public void SetProjectRole(UserRole role, int projectId, bool grantRole)
    {
      var userRoleProjectRow = FindUserRoleProjectRow(role, projectId);
      if (userRoleProjectRow == null & grantRole)
      {
        AddUserRoleProject(role, projectId);
      }
      else if (userRoleProjectRow != null && !grantRole)
      {
        DeleteUserRoleProject(role, projectId);
      }
    }

    /// <summary>
    /// The same toggle, keyed by role, project and site. A site grant neither needs nor adds a
    /// project-level row for the same role.
    /// </summary>
    public void SetProjectSiteRole(UserRole role, int projectId, int siteId, bool grantRole)
    {
      var userRoleProjectSiteRow = FindUserRoleProjectSiteRow(role, projectId, siteId);
      if (userRoleProjectSiteRow == null & grantRole)
      {
        AddUserRoleProjectSite(role, projectId, siteId);
      }
      else if (userRoleProjectSiteRow != null && !grantRole)
      {
        DeleteUserRoleProjectSite(role, projectId, siteId);
      }
    }


    private void DeleteUserRoleProject(UserRole systemRole, int projectId)
    {
      var row = FindUserRoleProjectRow(systemRole, projectId);
      if (row != null)
      {
        row.LastUpdateUserId = _lastUpdateUserId;
        // Same order as in DeleteUserRole. Accepting a stored row before Delete keeps it in the
        // table as Deleted, so ResetPreviouslyDeletedUserRoleProjectRow can bring it back.
        if (row.RowState != DataRowState.Added)
          row.AcceptChanges();
        row.Delete();
      }
    }

    private void DeleteUserRoleProjectSite(UserRole role, int projectId, int siteId)
    {
      var row = FindUserRoleProjectSiteRow(role, projectId, siteId);
      if (row != null)
      {
        row.LastUpdateUserId = _lastUpdateUserId;
        // Same order as in DeleteUserRole. Accepting a stored row before Delete keeps it in the
        // table as Deleted, so ResetPreviouslyDeletedUserRoleProjectSiteRow can bring it back.
        if (row.RowState != DataRowState.Added)
          row.AcceptChanges();
        row.Delete();
      }
    }

    private void AddUserRoleProjectSite(UserRole systemRole, int projectId, int siteId)
    {
      // A matching Deleted row is revived instead of adding a new one, so there stays one row per
      // role, project and site.
      if (ResetPreviouslyDeletedUserRoleProjectSiteRow(systemRole.RoleId, projectId, siteId))
        return;

      var row = _dataSet.UserRoleProjectSite.NewUserRoleProjectSiteRow();
      row.UserId = UserId;
      row.RoleId = systemRole.RoleId;
      row.RoleName = systemRole.Name;
      row.ProjectId = projectId;
      row.SiteId = siteId;
      row.LastUpdateUserId = _lastUpdateUserId;

      _dataSet.UserRoleProjectSite.AddUserRoleProjectSiteRow(row);
    }

    private void AddUserRoleProject(UserRole systemRole, int projectId)
    {
      // The same revival rule as AddUserRoleProjectSite, matched on role and project only.
      if (ResetPreviouslyDeletedUserRoleProjectRow(systemRole.RoleId, projectId))
        return;

      var row = _dataSet.UserRoleProject.NewUserRoleProjectRow();
      row.UserId = UserId;
      row.RoleId = systemRole.RoleId;
      row.RoleName = systemRole.Name;
      row.ProjectId = projectId;
      row.LastUpdateUserId = _lastUpdateUserId;

      _dataSet.UserRoleProject.AddUserRoleProjectRow(row);
    }

    public String GetAliasFirstName(int projectId)
    {
      // Users of any type other than Normal always get null here, whatever the UserProject table
      // holds.
      if (UserType != UserType.Normal) // non-regular users should only have a single first name and are blank for last name
        return null;

      // When no UserProject row exists for the project, the null-conditional access returns null.
      return _dataSet.UserProject.FindByProjectId(projectId)?.AliasFirstName;
    }

    public String GetAliasLastName(int projectId)
    {
      if (UserType != UserType.Normal) // non-regular users should only have a single first name and are blank for last name
        return null;

      var row = _dataSet.UserProject.FindByProjectId(projectId);
      // Unlike GetAliasFirstName, this checks a present row with IsAliasLastNameNull and returns
      // null instead of reading a null column.
      if (row == null || row.IsAliasLastNameNull())
        return null;

      return row.AliasLastName;
    }

    public void DeleteAliasNames(int projectId)
    {
      // Applies to every user type, unlike the other alias methods. A row already Deleted is left
      // alone, and for an Added row Delete removes it from the table outright.
      var userProjectRow = _dataSet.UserProject.FindByProjectId(projectId);
      if (userProjectRow != null && userProjectRow.RowState != DataRowState.Deleted)
      {
        userProjectRow.Delete();
      }
    }

    public void SetAliasNames(int projectId, String firstName, String lastName)
    {
      // Only Normal users get alias names; for any other type the call returns without changing
      // anything.
      if (UserType != UserType.Normal) // non-regular users should only have a single first name and are blank for last name
        return;

      var userProjectRow = _dataSet.UserProject.FindByProjectId(projectId);
      if (userProjectRow != null)
      {
        // An existing row is updated column by column through the three-argument DataSetUtils
        // overload, which is given no LastUpdateUserId column.
        DataSetUtils.SetStringValue(userProjectRow, _dataSet.UserProject.AliasFirstNameColumn, firstName);
        DataSetUtils.SetStringValue(userProjectRow, _dataSet.UserProject.AliasLastNameColumn, lastName);
      }
      else
      {
        // A new row gets ProjectId, UserId and names that are trimmed here, with null kept as
        // null. LastUpdateUserId is not set on it.
        var row = _dataSet.UserProject.NewUserProjectRow();
        row.ProjectId = projectId;
        row.UserId = UserId;
        row.AliasFirstName = (firstName == null) ? null : firstName.Trim();
        row.AliasLastName = (lastName == null) ? null : lastName.Trim();
        _dataSet.UserProject.AddUserProjectRow(row);
      }
    }

    #region Properties

    /// <summary>
    /// Most properties in this region read and write one Users column through DataSetUtils. Their
    /// setters also hand over the LastUpdateUserId column and _lastUpdateUserId along with the
    /// value.
    /// </summary>
    public int UserId
    {
      get { return DataSetUtils.GetIntValue(_thisRow, _dataSet.Users.UserIdColumn); }
      set { DataSetUtils.SetIntValue(_thisRow, _dataSet.Users.UserIdColumn, value, _dataSet.Users.LastUpdateUserIdColumn, _lastUpdateUserId); }
    }

    public int PrimaryCustomer
    {
      get { return DataSetUtils.GetIntValue(_thisRow, _dataSet.Users.PrimaryCustomerIdColumn); }
      set { DataSetUtils.SetIntValue(_thisRow, _dataSet.Users.PrimaryCustomerIdColumn, value, _dataSet.Users.LastUpdateUserIdColumn, _lastUpdateUserId); }
    }
    public String AbVersion
    {
      get { return DataSetUtils.GetStringValue(_thisRow, _dataSet.Users.AbVersionColumn); }
      set { DataSetUtils.SetStringValue(_thisRow, _dataSet.Users.AbVersionColumn, value, _dataSet.Users.LastUpdateUserIdColumn, _lastUpdateUserId); }
    }

    public String GlobalId
    {
      get { return DataSetUtils.GetStringValue(_thisRow, _dataSet.Users.GlobalIdColumn); }
      set { DataSetUtils.SetStringValue(_thisRow, _dataSet.Users.GlobalIdColumn, value, _dataSet.Users.LastUpdateUserIdColumn, _lastUpdateUserId); }
    }

    public int? SubjectId
    {
      // Uses the nullable reader, so a null column yields null instead of a number.
      get { return DataSetUtils.GetNullableIntValue(_thisRow, _dataSet.Users.SubjectIdColumn); }
      set { DataSetUtils.SetIntValue(_thisRow, _dataSet.Users.SubjectIdColumn, value, _dataSet.Users.LastUpdateUserIdColumn, _lastUpdateUserId); }
    }

    // this does NOT modify the LastUpdateUserId/Date since it is a login attempt

    public int FailedLoginAttempts
    {
      get { return DataSetUtils.GetIntValue(_thisRow, _dataSet.Users.FailedLoginAttemptsColumn); }
      set
      {
        // If the row was Unchanged, AcceptChanges makes the new count part of the original version
        // and returns the row to Unchanged, so the count alone never marks the user as edited. An
        // Added or Modified row keeps its state, and the count joins its pending change.
        var originalRowState = _thisRow.RowState;
        _thisRow.FailedLoginAttempts = value;
        if (originalRowState == DataRowState.Unchanged)
        {
          _thisRow.AcceptChanges();
        }
      }
    }

    public DateTime CreationDate
    {
      get { return DataSetUtils.GetDateTimeValue(_thisRow, _dataSet.Users.CreationDateColumn); }
      set { DataSetUtils.SetDateTimeValue(_thisRow, _dataSet.Users.CreationDateColumn, value, _dataSet.Users.LastUpdateUserIdColumn, _lastUpdateUserId); }
    }

    public DateTime LastPasswordChangeDate
    {
      get { return DataSetUtils.GetDateTimeValue(_thisRow, _dataSet.Users.LastPasswordChangeDateColumn); }
      set { DataSetUtils.SetDateTimeValue(_thisRow, _dataSet.Users.LastPasswordChangeDateColumn, value, _dataSet.Users.LastUpdateUserIdColumn, _lastUpdateUserId); }
    }

    public DateTime? LastLoginDate
    {
      get { return DataSetUtils.GetNullableDateTimeValue(_thisRow, _dataSet.Users.LastLoginDateColumn); }
      set { DataSetUtils.SetDateTimeValue(_thisRow, _dataSet.Users.LastLoginDateColumn, value, _dataSet.Users.LastUpdateUserIdColumn, _lastUpdateUserId); }
    }

    /// <summary>
    /// A second name for Username that shares its column.
    /// </summary>
    public String UserName
    {
      get { return Username; }
      set { Username = value; }
    }

    public String Username
    {
      get { return DataSetUtils.GetStringValue(_thisRow, _dataSet.Users.UsernameColumn); }
      set { DataSetUtils.SetStringValue(_thisRow, _dataSet.Users.UsernameColumn, value, _dataSet.Users.LastUpdateUserIdColumn, _lastUpdateUserId); }
    }

    public String OriginalUsername
    {
      get
      {
        // For an Unchanged row the current value is also the original. A Modified row returns its
        // Original version, and an Added row, a Deleted row or no row at all gives null.
        if (_thisRow?.RowState == DataRowState.Unchanged)
        {
          return _thisRow.Username;
        }

        if (_thisRow?.RowState == DataRowState.Modified)
        {
          return (string)_thisRow["Username", DataRowVersion.Original];
        }

        return null;
      }
    }

    public String Title
    {
      get { return DataSetUtils.GetStringValue(_thisRow, _dataSet.Users.TitleColumn); }
      set { DataSetUtils.SetStringValue(_thisRow, _dataSet.Users.TitleColumn, value, _dataSet.Users.LastUpdateUserIdColumn, _lastUpdateUserId); }
    }

    public String FirstName
    {
      get { return DataSetUtils.GetStringValue(_thisRow, _dataSet.Users.FirstNameColumn); }
      set { DataSetUtils.SetStringValue(_thisRow, _dataSet.Users.FirstNameColumn, value, _dataSet.Users.LastUpdateUserIdColumn, _lastUpdateUserId); }
    }

    public String MiddleInitial
    {
      get { return DataSetUtils.GetStringValue(_thisRow, _dataSet.Users.MiddleInitialColumn); }
      set { DataSetUtils.SetStringValue(_thisRow, _dataSet.Users.MiddleInitialColumn, value, _dataSet.Users.LastUpdateUserIdColumn, _lastUpdateUserId); }
    }

    public String LastName
    {
      get { return DataSetUtils.GetStringValue(_thisRow, _dataSet.Users.LastNameColumn); }
      set { DataSetUtils.SetStringValue(_thisRow, _dataSet.Users.LastNameColumn, value, _dataSet.Users.LastUpdateUserIdColumn, _lastUpdateUserId); }
    }

    public DateTime? LastUpdateDate
    {
      get { return DataSetUtils.GetNullableDateTimeValue(_thisRow, _dataSet.Users.LastUpdateDateColumn); }
      set { DataSetUtils.SetDateTimeValue(_thisRow, _dataSet.Users.LastUpdateDateColumn, value, _dataSet.Users.LastUpdateUserIdColumn, _lastUpdateUserId); }
    }

    public String EmailAddress
    {
      get { return DataSetUtils.GetStringValue(_thisRow, _dataSet.Users.EmailAddressColumn); }
      set { DataSetUtils.SetStringValue(_thisRow, _dataSet.Users.EmailAddressColumn, value, _dataSet.Users.LastUpdateUserIdColumn, _lastUpdateUserId); }
    }

    public String IpInclusionFilter
    {
      get { return DataSetUtils.GetStringValue(_thisRow, _dataSet.Users.IpInclusionFilterColumn); }
      set { DataSetUtils.SetStringValue(_thisRow, _dataSet.Users.IpInclusionFilterColumn, value, _dataSet.Users.LastUpdateUserIdColumn, _lastUpdateUserId); }
    }

    public String IpExclusionFilter
    {
      get { return DataSetUtils.GetStringValue(_thisRow, _dataSet.Users.IpExclusionFilterColumn); }
      set { DataSetUtils.SetStringValue(_thisRow, _dataSet.Users.IpExclusionFilterColumn, value, _dataSet.Users.LastUpdateUserIdColumn, _lastUpdateUserId); }
    }

    public String OriginalEmail
    {
      get
      {
        // Follows the same state rules as OriginalUsername, but when the email is null in the
        // relevant version it returns null instead of casting.
        if (_thisRow?.RowState == DataRowState.Unchanged && !_thisRow.IsNull(_dataSet.Users.EmailAddressColumn))
        {
          return _thisRow.EmailAddress;
        }

        if (_thisRow?.RowState == DataRowState.Modified && !_thisRow.IsNull(_dataSet.Users.EmailAddressColumn, DataRowVersion.Original))
        {
          return _thisRow[_dataSet.Users.EmailAddressColumn, DataRowVersion.Original] as string;
        }

        return null;
      }
    }

    public Boolean HasPhoto
    {
      get { return DataSetUtils.GetBooleanValue(_thisRow, _dataSet.Users.HasPhotoColumn); }
      set { DataSetUtils.SetBooleanValue(_thisRow, _dataSet.Users.HasPhotoColumn, value, _dataSet.Users.LastUpdateUserIdColumn, _lastUpdateUserId); }
    }

    public Boolean IsActive
    {
      get { return DataSetUtils.GetBooleanValue(_thisRow, _dataSet.Users.IsActiveColumn); }
      set { DataSetUtils.SetBooleanValue(_thisRow, _dataSet.Users.IsActiveColumn, value, _dataSet.Users.LastUpdateUserIdColumn, _lastUpdateUserId); }
    }

    public Boolean IsServiceAccount
    {
      get { return DataSetUtils.GetBooleanValue(_thisRow, _dataSet.Users.IsServiceAccountColumn); }
      set { DataSetUtils.SetBooleanValue(_thisRow, _dataSet.Users.IsServiceAccountColumn, value, _dataSet.Users.LastUpdateUserIdColumn, _lastUpdateUserId); }
    }

    public Boolean ReceiveEmailNotifications
    {
      get { return DataSetUtils.GetBooleanValue(_thisRow, _dataSet.Users.ReceiveEmailNotificationsColumn); }
      set { DataSetUtils.SetBooleanValue(_thisRow, _dataSet.Users.ReceiveEmailNotificationsColumn, value, _dataSet.Users.LastUpdateUserIdColumn, _lastUpdateUserId); }
    }

    public Boolean IsVerified
    {
      get { return DataSetUtils.GetBooleanValue(_thisRow, _dataSet.Users.IsVerifiedColumn); }
      set { DataSetUtils.SetBooleanValue(_thisRow, _dataSet.Users.IsVerifiedColumn, value, _dataSet.Users.LastUpdateUserIdColumn, _lastUpdateUserId); }
    }
    public Boolean IsEmailInvalid
    {
      // True whenever EmailAddressValidator.Validate returns anything other than null for the
      // current address.
      get { return EmailAddressValidator.Validate(EmailAddress) != null; }
    }

    public Boolean MultiFactorAuthentication
    {
      get { return DataSetUtils.GetBooleanValue(_thisRow, _dataSet.Users.MultiFactorAuthenticationColumn); }
      set { DataSetUtils.SetBooleanValue(_thisRow, _dataSet.Users.MultiFactorAuthenticationColumn, value, _dataSet.Users.LastUpdateUserIdColumn, _lastUpdateUserId); }
    }

    /// <summary>
    /// Holds the last plain value given to SetAndHashPassword, set even when the hash stays
    /// unchanged. It is never written to the dataset.
    /// </summary>
    public String PasswordRaw { get; private set; }
    public String Password
    {
      get { return DataSetUtils.GetStringValue(_thisRow, _dataSet.Users.PasswordColumn); }
      private set { DataSetUtils.SetStringValue(_thisRow, _dataSet.Users.PasswordColumn, value, _dataSet.Users.LastUpdateUserIdColumn, _lastUpdateUserId); }
    }

    public String OriginalPassword
    {
      get
      {
        // Follows the same state rules as OriginalUsername. The value is the stored hash, not
        // PasswordRaw.
        if (_thisRow?.RowState == DataRowState.Unchanged)
        {
          return _thisRow.Password;
        }

        if (_thisRow?.RowState == DataRowState.Modified)
        {
          return (string)_thisRow["Password", DataRowVersion.Original];
        }

        return null;
      }
    }

    #endregion // Properties


    public void ExpirePassword()
    {
      // SqlDateTime.MinValue is the earliest value SQL Server's datetime type accepts, so this
      // pushes the last change date as far back as that type can store. The setter passes the
      // LastUpdateUserId column along as usual.
      var minDate = System.Data.SqlTypes.SqlDateTime.MinValue;
      LastPasswordChangeDate = minDate.Value; // expire old password
    }

    public void SetHashedPassword(string hashedPassword)
    {
      // Stores the given string as it is, without hashing it and without changing
      // LastPasswordChangeDate.
      Password = hashedPassword;
    }

    public void SetAndHashPassword(String password)
    {
      PasswordRaw = password;
      string oldPassword = Password;

      // The early return covers a value equal to the stored string and a value that PasswordHash
      // finds matches the stored hash. Setting the current password again therefore neither
      // rehashes it nor moves LastPasswordChangeDate.
      if (password == oldPassword || PasswordHash.DoesPasswordMatch(password, oldPassword))
        return;

      String hashedPassword = PasswordHash.CreatePassword(password);
      // This overload is given no LastUpdateUserId column, so when it reports a change the stamp
      // and the new change date are written here instead.
      if (DataSetUtils.SetStringValue(_thisRow, _dataSet.Users.PasswordColumn, hashedPassword))
      {
        _thisRow.LastUpdateUserId = _lastUpdateUserId;
        LastPasswordChangeDate = DateTime.Now;
      }
    }

    /// <summary>
    /// Should this user send notifications for the given Project?
    /// </summary>
    public void SetSendNotifications(int projectId, bool sendNotifications)
    {
      // The attribute row is looked up by project id alone, and when present it is updated with
      // the new flag and the usual LastUpdateUserId column.
      UserSetupDataSet.UserProjectAttributeRow projectAttributeRow = _dataSet.UserProjectAttribute.FindByProjectId(projectId);
      if (projectAttributeRow != null)
        DataSetUtils.SetBooleanValue(projectAttributeRow, _dataSet.UserProjectAttribute.SendNotificationsColumn,
            sendNotifications, _dataSet.UserProjectAttribute.LastUpdateUserIdColumn, _lastUpdateUserId);
      else
      {
        // A missing attribute row means notifications are on, so a row is added only to turn them off.
        if (sendNotifications == false)
        {
          UserSetupDataSet.UserProjectAttributeRow newRow = _dataSet.UserProjectAttribute.NewUserProjectAttributeRow();
          newRow.ProjectId = projectId;
          newRow.UserId = this.UserId;
          newRow.SendNotifications = sendNotifications;
          newRow.LastUpdateUserId = _lastUpdateUserId;

          _dataSet.UserProjectAttribute.AddUserProjectAttributeRow(newRow);
        }
      }
    }

    /// <summary>
    /// Every instance returns the same shared ClassMetadata object.
    /// </summary>
    public ClassMetadata Metadata { get { return ClassMetadata.Instance; } }

    /// <summary>
    /// Holds one PropertyMetadata per column, each built from a name, a flag, an optional number
    /// and a CLR type. Username and Password reuse shared definitions from EntityConstants, and the
    /// private constructor leaves _instance as the only object.
    /// </summary>
    public class ClassMetadata
    {
      public static ClassMetadata Instance { get { return _instance; } }
      private static readonly ClassMetadata _instance = new ClassMetadata();

      public PropertyMetadata UserId = new PropertyMetadata("UserId", true, null, typeof(int));
      public PropertyMetadata CustomerId = new PropertyMetadata("CustomerId", true, null, typeof(int));
      public PropertyMetadata AbVersion = new PropertyMetadata("AbVersion", false, 80, typeof(string));
      public PropertyMetadata Username = EntityConstants.Username;
      public PropertyMetadata UserTypeId = new PropertyMetadata("UserTypeId", true, null, typeof(int));
      public PropertyMetadata SubjectId = new PropertyMetadata("SubjectId", false, null, typeof(int));

      public PropertyMetadata Title = new PropertyMetadata("Title", false, 20, typeof(string));
      public PropertyMetadata FirstName = new PropertyMetadata("FirstName", true, 80, typeof(string));
      public PropertyMetadata MiddleInitial = new PropertyMetadata("MiddleInitial", false, 1, typeof(string));
      public PropertyMetadata LastName = new PropertyMetadata("LastName", true, 80, typeof(string));

      public PropertyMetadata Password = EntityConstants.Password;
      public PropertyMetadata EmailAddress = new PropertyMetadata("EmailAddress", true, 255, typeof(string));
      public PropertyMetadata IsActive = new PropertyMetadata("IsActive", true, null, typeof(Boolean));
      public PropertyMetadata IsDeleted = new PropertyMetadata("IsDeleted", true, null, typeof(Boolean));
      public PropertyMetadata LastPasswordChangeDate = new PropertyMetadata("LastPasswordChangeDate", true, null, typeof(DateTime));

      public PropertyMetadata LastLoginDate = new PropertyMetadata("LastLoginDate", false, null, typeof(DateTime));
      public PropertyMetadata FailedLoginAttempts = new PropertyMetadata("FailedLoginAttempts", true, null, typeof(int));
      public PropertyMetadata CreationDate = new PropertyMetadata("CreationDate", true, null, typeof(DateTime));

      public PropertyMetadata LastUpdateUserId = new PropertyMetadata("LastUpdateUserId", true, null, typeof(int));
      public PropertyMetadata LastUpdateDate = new PropertyMetadata("LastUpdateDate", true, null, typeof(DateTime));

      private ClassMetadata() { }
    }

    #region Role Related Utility Methods

    /// <summary>
    /// The Find helpers call the typed tables' primary-key lookups, taking the role id from the
    /// UserRole argument.
    /// </summary>
    private UserSetupDataSet.UserRoleProjectSiteRow FindUserRoleProjectSiteRow(UserRole systemRole, int projectId, int siteId)
    {
      return _dataSet.UserRoleProjectSite.FindByRoleIdProjectIdSiteId(systemRole.RoleId, projectId, siteId);
    }

    private UserSetupDataSet.UserRoleProjectRow FindUserRoleProjectRow(UserRole systemRole, int projectId)
    {
      return _dataSet.UserRoleProject.FindByRoleIdProjectId(systemRole.RoleId, projectId);
    }

    private UserSetupDataSet.UserRoleRow FindUserRoleRow(UserRole systemRole)
    {
      return _dataSet.UserRole.FindByRoleId(systemRole.RoleId);
    }

    /// <summary>
    /// Reads each Deleted row through its Original version, because a Deleted row's current values
    /// cannot be read. The first match gets RejectChanges, which restores its original values and
    /// the Unchanged state. True tells the caller that no new row is needed.
    /// </summary>
    private bool ResetPreviouslyDeletedUserRoleRow(int roleId)
    {
      foreach (UserSetupDataSet.UserRoleRow userRoleRow in _dataSet.UserRole)
      {
        if (userRoleRow.RowState == DataRowState.Deleted)
        {
            // Indexing by the column's name reaches the same RoleId column as RoleIdColumn.
            string columnName = _dataSet.UserRole.RoleIdColumn.ToString();
            if ((int) userRoleRow[columnName, DataRowVersion.Original] == roleId)
          {
            userRoleRow.RejectChanges();
            return true;
          }
        }
      }

      return false;
    }

    private bool ResetPreviouslyDeletedUserRoleProjectRow(int roleId, int projectId)
    {
      // Both role and project must match. Revoking role 3 on project 7 and then granting role 3 on
      // project 8 adds a new row and leaves the project 7 row Deleted.
      foreach (UserSetupDataSet.UserRoleProjectRow userRoleRow in _dataSet.UserRoleProject)
      {
        if (userRoleRow.RowState == DataRowState.Deleted)
        {
          var projectIdColumn = _dataSet.UserRoleProject.ProjectIdColumn;
          var roleIdColumn = _dataSet.UserRoleProject.RoleIdColumn;
            if ((int)userRoleRow[roleIdColumn, DataRowVersion.Original] == roleId &&
                (int)userRoleRow[projectIdColumn, DataRowVersion.Original] == projectId)
            {
                userRoleRow.RejectChanges();
                return true;
            }
        }
      }

      return false;
    }

    private bool ResetPreviouslyDeletedUserRoleProjectSiteRow(int roleId, int projectId, int siteId)
    {
      // A row is revived only when role, project and site all match its original values. A Deleted
      // row that differs in any one of them stays Deleted.
      foreach (UserSetupDataSet.UserRoleProjectSiteRow userRoleRow in _dataSet.UserRoleProjectSite)
      {
        if (userRoleRow.RowState == DataRowState.Deleted)
        {
          var siteIdColumn = _dataSet.UserRoleProjectSite.SiteIdColumn;
          var projectIdColumn = _dataSet.UserRoleProjectSite.ProjectIdColumn;
          var roleIdColumn = _dataSet.UserRoleProjectSite.RoleIdColumn;
          if ((int)userRoleRow[roleIdColumn, DataRowVersion.Original] == roleId &&
              (int)userRoleRow[projectIdColumn, DataRowVersion.Original] == projectId &&
              (int)userRoleRow[siteIdColumn, DataRowVersion.Original] == siteId)
          {
            userRoleRow.RejectChanges();
            return true;
          }
        }
      }

      return false;
    }

    #endregion

  }
}
