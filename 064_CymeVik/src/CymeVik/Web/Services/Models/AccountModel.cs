/*
 * Converts between the `User` business object and a flat account model for the web services. The
 * `User` constructor copies scalar fields and wraps each role assignment in a
 * `UserRoleAssignmentModel`. `ToBusinessObject` goes the other way, building a new `User` from the
 * model and a caller-supplied project id. Roles and `LastPasswordChange` are only copied from the
 * `User` into the model. `Password` is only copied the other way, and only as a hash.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.ComponentModel.DataAnnotations;
using CymeVik.Common.Core.Enums;
using CymeVik.Business.Security;
using CymeVik.Common.Core.Security;

namespace CymeVik.Web.Services.Models
{
  public class AccountModel
  {
    #region Constructors

    public AccountModel()
    {
    }

    public AccountModel(User user)
    {
      // `CustomerId` on the user is nullable, and `.Value` throws `InvalidOperationException` when
      // it is null, so this constructor needs a user that has a customer id.
      this.CustomerId = user.CustomerId.Value;
      this.Id = user.UserId;
      this.SubjectId = user.SubjectId;
      this.Username = user.Username;
      this.FirstName = user.FirstName;
      this.MiddleInitial = user.MiddleInitial;
      this.LastName = user.LastName;
      this.EmailAddress = user.EmailAddress;
      // A plain enum cast never fails: a type id of 1 or 2 maps to `User` or `Subject`, while any
      // other id, such as 3, still casts and yields an unnamed `UserTypeModel` value.
      this.UserType = (UserTypeModel) user.UserTypeId;
      this.Active = user.IsActive;
      this.Verified = user.IsVerified;
      this.FailedLoginAttempts = user.FailedLoginAttempts;
      this.CreationDate = user.CreationDate;
      this.LastLogin = user.LastLoginDate;
      this.LastUpdateDate = user.LastUpdateDate;
      this.LastPasswordChange = user.LastPasswordChangeDate;
      this.AbVersion = user.AbVersion;
      // A fresh list is built on each construction, one model per assignment in source order; if
      // `RoleAssignments` were null the `foreach` would throw `NullReferenceException`.
      this.Roles = new List<UserRoleAssignmentModel>();
      foreach (UserRoleAssignment assignment in user.RoleAssignments)
      {
        this.Roles.Add(new UserRoleAssignmentModel(assignment));
      }
    }

    #endregion

    #region Public Properties

    public int CustomerId { get; set; }
    public int Id { get; set; }
    public int? SubjectId { get; set; }
    public string Username { get; set; }
    public string FirstName { get; set; }
    public string MiddleInitial { get; set; }
    public string LastName { get; set; }
    public string EmailAddress { get; set; }
    /// <summary>
    /// This constructor never sets the password, so it stays null on models built from a `User`; it
    /// only carries a new plain-text password into `ToBusinessObject`.
    /// </summary>
    public string Password { get; set; }
    public string AbVersion { get; set; }

    /// <summary>
    /// How many failed login attempts have been logged.
    /// </summary>
    public int FailedLoginAttempts { get; set; }
    public UserTypeModel UserType { get; set; }

    /// <summary>
    /// When was the account created.
    /// </summary>
    public DateTime CreationDate { get; set; }

    /// <summary>
    /// Is the account active?
    /// </summary>
    public bool Active { get; set; }

    public bool Verified { get; set; }

    /// <summary>
    /// When did the user last log in.
    /// </summary>
    public DateTime? LastLogin { get; set; }

    /// <summary>
    /// When did the user change the password.
    /// </summary>
    public DateTime? LastPasswordChange { get; set; }

    public DateTime LastUpdateDate { get; set; }

    public IList<UserRoleAssignmentModel> Roles { get; set; }

    #endregion

    /// <summary>
    /// The numbers match the `UserTypeId` values cast in the constructor, so the mapping depends on
    /// these exact values.
    /// </summary>
    public enum UserTypeModel
    {
      User = 1,
      Subject = 2
    }

    #region Public Methods

    /// <summary>
    /// The model holds no project id, so the caller supplies one, and null is allowed.
    /// </summary>
    public User ToBusinessObject(int? projectId)
    {
      User user = new User();
      user.CustomerId = this.CustomerId;
      user.ProjectId = projectId;
      user.UserType = this.UserType;
      user.UserId = this.Id;
      user.SubjectId = this.SubjectId;
      user.CreationDate = this.CreationDate;
      user.LastLoginDate = this.LastLogin;
      user.LastUpdateDate = this.LastUpdateDate;
      user.IsActive = this.Active;
      user.IsVerified = this.Verified;
      user.AbVersion = this.AbVersion;
      user.Username = this.Username;
      user.FirstName = this.FirstName;
      user.MiddleInitial = this.MiddleInitial;
      user.LastName = this.LastName;
      user.EmailAddress = this.EmailAddress;
      // A null or empty password skips hashing, so for example `""` leaves the new `User` without
      // a password set through this method.
      if (!String.IsNullOrEmpty(this.Password))
      {
        user.SetAndHashPassword(this.Password);
      }
      user.IsActive = this.Active;
      user.FailedLoginAttempts = this.FailedLoginAttempts;

      return user;
    }
   
    #endregion
  }
}
