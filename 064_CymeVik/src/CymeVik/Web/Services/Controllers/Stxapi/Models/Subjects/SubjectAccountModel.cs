/*
 * Maps a subject user account between the business User and this API model, in both directions.
 * The constructor copies account state from a User, derives the locked flag and leaves names out
 * unless asked. ToBusinessObject builds a new subject User from the model plus customer, project
 * and subject ids supplied by the caller, and decides how the password is set. Password and
 * ExpirePassword are only read by ToBusinessObject; the constructor never fills them.
 */
using CymeVik.Business.Security;
using CymeVik.Common.Core.Enums;
using System;
using System.Web;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models.Subjects
{
    public class SubjectAccountModel
    {
        public string AbVersion { get; set; }
        public bool Active { get; set; }
        public DateTime Created { get; set; }
        public string EmailAddress { get; set; }
        public bool ExpirePassword { get; set; }
        public int FailedLoginAttempts { get; set; }
        public string FirstName { get; set; }
        public int Id { get; set; }
        public DateTime? LastLogin { get; set; }
        public string LastName { get; set; }
        public DateTime? LastPasswordChange { get; set; }
        public DateTime LastUpdateDate { get; set; }
        public bool Locked { get; set; }
        public string MiddleInitial { get; set; }
        public string Password { get; set; }
        public bool SendNotifications { get; set; }
        public int SubjectId { get; set; }
        public string Username { get; set; }
        public bool Verified { get; set; }

        public SubjectAccountModel() { }
        /// <summary>
        /// Throws for any user without a subject id, so only subject accounts can be turned into
        /// this model.
        /// </summary>
        public SubjectAccountModel(User user, bool showNames)
        {
            if (user.SubjectId == null)
            {
                throw new Exception("Model only valid for subject user accounts.");
            }

            this.AbVersion = user.AbVersion;
            this.Active = user.IsActive;
            this.Created = user.CreationDate;
            this.FailedLoginAttempts = user.FailedLoginAttempts;
            this.EmailAddress = user.EmailAddress;
            this.Id = user.UserId;
            this.LastLogin = user.LastLoginDate;
            this.LastPasswordChange = user.LastPasswordChangeDate;
            this.LastUpdateDate = user.LastUpdateDate;
            // Locked is derived, not stored: with 4 failed attempts it is false, with 5 or more it
            // is true.
            this.Locked = (user.FailedLoginAttempts >= 5);
            this.SendNotifications = user.SendNotifications;
            this.SubjectId = user.SubjectId.Value;
            this.Username = user.Username;
            this.Verified = user.IsVerified;

            // Without showNames the three name properties stay null.
            if (showNames)
            {
                this.FirstName = user.FirstName;
                this.MiddleInitial = user.MiddleInitial;
                this.LastName = user.LastName;
            }
        }

        /// <summary>
        /// The model's SubjectId, Created, Locked and LastPasswordChange are not copied back; the
        /// subjectId parameter is used instead, and the user type is always set to SubjectUser.
        /// </summary>
        public User ToBusinessObject(int customerId, int projectId, int subjectId)
        {
            var obj = new User();
            obj.CustomerId = customerId;
            obj.AbVersion = this.AbVersion;
            obj.IsActive = this.Active;
            obj.EmailAddress = this.EmailAddress;
            obj.FailedLoginAttempts = this.FailedLoginAttempts;
            obj.FirstName = this.FirstName;
            obj.UserId = this.Id;
            obj.LastLoginDate = this.LastLogin;
            obj.LastName = this.LastName;
            obj.LastUpdateDate = this.LastUpdateDate;
            obj.MiddleInitial = this.MiddleInitial;
            obj.ProjectId = projectId;
            obj.SendNotifications = this.SendNotifications;
            obj.SubjectId = subjectId;
            obj.Username = this.Username;
            obj.UserType = UserType.SubjectUser;
            obj.IsVerified = this.Verified;

            var isInsert = obj.IsInsert();
            // A null or empty Password leaves no password set on the returned object when IsInsert
            // is false; only a new record gets a generated one.
            if (!string.IsNullOrEmpty(this.Password))
            {
                obj.SetAndHashPassword(this.Password);
            }
            else if (isInsert)
            {
                //Set a random password that can't be guessed...
                obj.SetAndHashPassword(Guid.NewGuid().ToString() + "A");
                obj.ExpirePassword();
            }

            // Runs after either password path, so one request can set a new password and expire it
            // at once.
            if (this.ExpirePassword)
            {
                obj.ExpirePassword();
            }

            return obj;
        }
    }
}
