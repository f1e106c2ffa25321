/*
 * Maps a User business object to a flat web-service model and back. The constructor copies the
 * user's fields, renaming some of them (IsActive to Active, LastLoginDate to LastLogin) and
 * computing Locked from the failed-login count. ToBusinessObject builds a new User from the
 * editable fields only. Id, FailedLoginAttempts, LastLogin, LastPasswordChange and Locked are not
 * copied back, and the target id comes from the caller rather than from Id.
 */
using System;
using CymeVik.Business.Security;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models
{
    public class UserModel
    {
        #region Properties

        public int Id { get; set; }

        public string AbVersion { get; set; }

        public bool Active { get; set; }

        public string EmailAddress { get; set; }

        public int FailedLoginAttempts { get; set; }

        public string FirstName { get; set; }

        public string IpExclusionFilter { get; set; }

        public string IpInclusionFilter { get; set; }

        public DateTime? LastLogin { get; set; }

        public string LastName { get; set; }

        public DateTime LastPasswordChange { get; set; }
        
        public bool Locked { get; set; }

        public string MiddleInitial { get; set; }

        public bool MultiFactorAuthentication { get; set; }

        public int? SelectedCustomerId { get; set; }

        public bool ServiceAccount { get; set; }

        public string Username { get; set; }

        public bool Verified { get; set; }

        public DateTime LastUpdateDate { get; set; }

        #endregion Properties

        #region Constructors

        public UserModel() { }

        /// <summary>
        /// Reads members of user directly, so a null user throws a NullReferenceException.
        /// </summary>
        public UserModel(User user)
        {
            this.Id = user.UserId;
            this.AbVersion = user.AbVersion;
            this.Active = user.IsActive;
            this.EmailAddress = user.EmailAddress;
            this.FailedLoginAttempts = user.FailedLoginAttempts;
            this.FirstName = user.FirstName;
            this.IpExclusionFilter = user.IpExclusionFilter;
            this.IpInclusionFilter = user.IpInclusionFilter;
            this.ServiceAccount = user.IsServiceAccount;
            this.LastLogin = user.LastLoginDate;
            this.LastName = user.LastName;
            this.LastPasswordChange = user.LastPasswordChangeDate;
            // Locked is computed, not read from the user: 4 failed attempts gives false, and 5 or
            // more gives true.
            this.Locked = user.FailedLoginAttempts >= 5;
            this.MiddleInitial = user.MiddleInitial;
            this.MultiFactorAuthentication = user.MultiFactorAuthentication;
            this.SelectedCustomerId = user.SelectedCustomerId;
            this.Username = user.Username;
            this.Verified = user.IsVerified;
            this.LastUpdateDate = user.LastUpdateDate;
        }

        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// The returned User takes its id only from userId; this model's Id property is not used
        /// here.
        /// </summary>
        public User ToBusinessObject(int? userId)
        {
            var user = new User();

            // With no userId, the new User goes through Reset instead of receiving an id;
            // otherwise userId.Value becomes its UserId.
            if (userId == null)
            {
                user.Reset();
            }
            else
            {
                user.UserId = userId.Value;
            }

            user.AbVersion = AbVersion;
            user.IsActive = Active;
            user.EmailAddress = EmailAddress;
            user.FirstName = FirstName;
            user.IpExclusionFilter = IpExclusionFilter;
            user.IpInclusionFilter = IpInclusionFilter;
            user.LastName = LastName;
            user.MiddleInitial = MiddleInitial;
            user.MultiFactorAuthentication = MultiFactorAuthentication;
            user.SelectedCustomerId = SelectedCustomerId;
            user.Username = Username;
            user.IsServiceAccount = ServiceAccount;
            user.IsVerified = Verified;
            // LastUpdateDate is copied back unchanged from whatever value the model carries.
            user.LastUpdateDate = LastUpdateDate;

            return user;
        }

        #endregion Public Methods
    }
}
