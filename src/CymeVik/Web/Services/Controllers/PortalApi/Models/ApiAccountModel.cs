/*
 * Maps a User business object to and from the shape the account API exchanges. The User
 * constructor copies profile, status and date fields plus every role assignment, but not the
 * password. ToBusinessObject builds a fresh User from the model and hashes a supplied plain
 * password. It leaves the roles and the last password change date unset.
 */
using CymeVik.Business.Security;
using CymeVik.Common.Core.Security;
using System;
using System.Collections.Generic;
using System.Web;

namespace CymeVik.Web.Services.Controllers.PortalApi.Models
{
    public class ApiAccountModel
    {

        public int CustomerId { get; set; }
        public int Id { get; set; }
        public int? SubjectId { get; set; }
        public string Username { get; set; }
        public string FirstName { get; set; }
        public string MiddleInitial { get; set; }
        public string LastName { get; set; }
        public string EmailAddress { get; set; }
        public string Password { get; set; }
        public string AbVersion { get; set; }
        public int FailedLoginAttempts { get; set; }
        /// <summary>
        /// Holds the numeric user type; the casts in both directions rely on the ids 1 and 2
        /// matching UserTypeModel.
        /// </summary>
        public ApiAccountModel.UserTypeModel UserType { get; set; }
        public DateTime CreationDate { get; set; }
        public bool Active { get; set; }
        public bool Verified { get; set; }
        public DateTime? LastLogin { get; set; }
        public DateTime? LastPasswordChange { get; set; }
        public DateTime LastUpdateDate { get; set; }

        /// <summary>
        /// Leaves Roles null; only the User constructor creates that list.
        /// </summary>
        public ApiAccountModel() {
        }

        public ApiAccountModel(User user)
        {
            // .Value throws InvalidOperationException when the user has no primary customer, so
            // the user must have one.
            this.CustomerId = user.PrimaryCustomerId.Value;
            this.Id = user.UserId;
            this.SubjectId = user.SubjectId;
            this.Username = user.Username;
            this.FirstName = user.FirstName;
            this.MiddleInitial = user.MiddleInitial;
            this.LastName = user.LastName;
            this.EmailAddress = user.EmailAddress;
            // This is a plain numeric cast, so an id other than 1 or 2 still converts and gives an
            // unnamed enum value.
            this.UserType = (ApiAccountModel.UserTypeModel) user.UserTypeId;
            this.Active = user.IsActive;
            this.Verified = user.IsVerified;
            this.FailedLoginAttempts = user.FailedLoginAttempts;
            this.CreationDate = user.CreationDate;
            this.LastLogin = user.LastLoginDate;
            this.LastUpdateDate = user.LastUpdateDate;
            // Password is not copied, so a model built here has a null Password.
            this.LastPasswordChange = new DateTime?(user.LastPasswordChangeDate);
            this.AbVersion = user.AbVersion;
            this.Roles = new List<ApiUserRoleAssignmentModel>();
            foreach (UserRoleAssignment roleAssignment in user.RoleAssignments)
                this.Roles.Add(new ApiUserRoleAssignmentModel(roleAssignment));
        }

        public IList<ApiUserRoleAssignmentModel> Roles { get; set; }

        /// <summary>
        /// Builds a new User rather than updating an existing one, and copies FailedLoginAttempts
        /// and the status flags as sent.
        /// </summary>
        public User ToBusinessObject()
        {
            User user = new User();
            user.PrimaryCustomerId = new int?(this.CustomerId);
            user.UserType = (Common.Core.Enums.UserType)this.UserType;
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
            // A null or empty Password leaves the User's password unset and produces no hash, so a
            // client can send the model back without a password.
            if (!string.IsNullOrEmpty(this.Password))
                user.SetAndHashPassword(this.Password);
            user.IsActive = this.Active;
            user.FailedLoginAttempts = this.FailedLoginAttempts;
            return user;
        }

        /// <summary>
        /// The values must match Common.Core.Enums.UserType and the user type ids by number,
        /// because both conversions are plain casts.
        /// </summary>
        public enum UserTypeModel
        {
            User = 1,
            Subject = 2,
        }
    }
}
