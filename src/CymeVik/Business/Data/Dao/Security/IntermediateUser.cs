/*
 * Holds a user's data as plain public fields and turns it into a User object. ToUser builds a new
 * User on each call with an object initializer, copying every field across as is, with no checks
 * or conversion.
 */
using Newtonsoft.Json.Linq;
using CymeVik.Business.Security;
using System;

namespace CymeVik.Business.Data.Dao.Security
{
    using User = CymeVik.Business.Security.User;
    public class IntermediateUser
    {
        public string EmailAddress;
        public string FirstName;
        public bool IsActive;
        public bool IsDeleted;
        public bool IsVerified;
        /// <summary>
        /// Like PrimaryCustomerId, SessionTimeoutMinutes and SubjectId, this is nullable, so a
        /// missing value stays null in the User that ToUser returns.
        /// </summary>
        public DateTime? LastLoginDate;
        public string LastName;
        /// <summary>
        /// Not nullable: if never set it holds DateTime.MinValue, and ToUser passes that value on
        /// unchanged, as it does for LastUpdateDate.
        /// </summary>
        public DateTime LastPasswordChangeDate;
        public DateTime LastUpdateDate;
        public string MiddleInitial;
        public bool MultiFactorAuthentication;
        public int? PrimaryCustomerId;
        public bool ReceiveEmailNotifications;
        public bool IsServiceAccount;
        public int? SessionTimeoutMinutes;
        public int? SubjectId;
        public string Title;
        public int UserId;
        public string Username;
        public int UserTypeId;

        /// <summary>
        /// The User gets copies of the current field values, so assigning these fields later does
        /// not change a User already returned.
        /// </summary>
        public User ToUser()
        {
            return new User
            {
                EmailAddress = this.EmailAddress,
                FirstName = this.FirstName,
                IsActive = this.IsActive,
                IsDeleted = this.IsDeleted,
                IsVerified = this.IsVerified,
                LastLoginDate = this.LastLoginDate,
                LastName = this.LastName,
                LastPasswordChangeDate = this.LastPasswordChangeDate,
                LastUpdateDate = this.LastUpdateDate,
                MiddleInitial = this.MiddleInitial,
                MultiFactorAuthentication = this.MultiFactorAuthentication,
                PrimaryCustomerId = this.PrimaryCustomerId,
                ReceiveEmailNotifications = this.ReceiveEmailNotifications,
                IsServiceAccount = this.IsServiceAccount,
                SessionTimeoutMinutes = this.SessionTimeoutMinutes,
                SubjectId = this.SubjectId,
                Title = this.Title,
                UserId = this.UserId,
                Username = this.Username,
                UserTypeId = this.UserTypeId
            };
        }
    }
}
