/*
 * Carries a user account between the web API and the business User type. One constructor copies a
 * User into the model for responses. ToBusinessObject copies a subset of fields back into a new
 * User, using an id supplied by the caller. Several values, such as creation date, login dates,
 * failed attempts, lock state and the photo flag, are copied out but not back.
 */
using System;
using System.Collections.Generic;
using CymeVik.Web.Services.Controllers.Stxapi.Models.Subjects;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;
using CymeVik.Common.Core.DataTypes;
using BusinessCustomer = CymeVik.Business.Customers.Customer;
using CymeVik.Common.Core.Security;
using CymeVik.Web.Services.Models;
using CymeVik.Business.Security;
using CymeVik.Business.Services.Locator;
using UserTypeModel = CymeVik.Web.Services.Models.AccountModel.UserTypeModel;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models.Accounts
{
    public class AccountModel
    {
        public int Id { get; set; }

        public string AbVersion { get; set; }

        public bool Active { get; set; }

        public DateTime CreationDate { get; set; }

        public string EmailAddress { get; set; }

        public bool ExpirePassword { get; set; }

        public int FailedLoginAttempts { get; set; }

        public string FirstName { get; set; }

        public string IpExclusionFilter { get; set; }

        public string IpInclusionFilter { get; set; }

        public string MiddleInitial { get; set; }

        public string LastName { get; set; }

        public bool HasPhoto { get; set; }

        public CymeVikDateTime LastLogin { get; set; }

        public CymeVikDateTime LastPasswordChange { get; set; }

        public bool Locked { get; set; }

        public bool MultiFactorAuthentication { get; set; }

        public int PrimaryCustomerId { get; set; }

        public bool ReceiveEmailNotifications { get; set; }

        public bool ServiceAccount { get; set; }

        public int? SessionTimeoutMinutes { get; set; }

        public int? SubjectId { get; set; }

        public string Username { get; set; }

        public UserTypeModel UserType { get; set; }

        public bool Verified { get; set; }

        public DateTime LastUpdateDate { get; set; }

        public AccountModel()
        {
        }

        /// <summary>
        /// Maps business names onto API names, for example IsActive to Active, IsServiceAccount to
        /// ServiceAccount, LastLoginDate to LastLogin and IsVerified to Verified.
        /// </summary>
        public AccountModel(User user)
        {
            this.Id = user.UserId;
            this.AbVersion = user.AbVersion;
            this.Active = user.IsActive;
            this.CreationDate = user.CreationDate;
            this.EmailAddress = user.EmailAddress;
            this.FailedLoginAttempts = user.FailedLoginAttempts;
            this.FirstName = user.FirstName;
            this.IpExclusionFilter = user.IpExclusionFilter;
            this.IpInclusionFilter = user.IpInclusionFilter;
            this.MiddleInitial = user.MiddleInitial;
            this.LastName = user.LastName;
            this.HasPhoto = user.HasPhoto;
            this.LastLogin = user.LastLoginDate;
            this.LastPasswordChange = user.LastPasswordChangeDateNullable;
            this.Locked = user.Locked;
            this.MultiFactorAuthentication = user.MultiFactorAuthentication;
            // A User with no primary customer gets 0 here, because GetValueOrDefault on a null
            // int? yields 0.
            this.PrimaryCustomerId = user.PrimaryCustomerId.GetValueOrDefault();
            this.ReceiveEmailNotifications = user.ReceiveEmailNotifications;
            this.ServiceAccount = user.IsServiceAccount;
            this.SessionTimeoutMinutes = user.SessionTimeoutMinutes;
            this.SubjectId = user.SubjectId;
            this.Username = user.Username;
            // The enum cast keeps the numeric value, so UserTypeModel and the user's type id must
            // use the same numbering. A number with no matching member still casts without error.
            this.UserType = (UserTypeModel) user.UserTypeId;
            this.Verified = user.IsVerified;
            this.LastUpdateDate = user.LastUpdateDate;
        }

        /// <summary>
        /// The new User's id comes from the userId argument and not from the model's Id, so the Id
        /// in a request body does not decide which user is built.
        /// </summary>
        public User ToBusinessObject(int userId)
        {
            // CreationDate, FailedLoginAttempts, HasPhoto, LastLogin, LastPasswordChange, Locked
            // and ExpirePassword are not set here. PrimaryCustomerId is always assigned, so a user
            // read with none comes back as 0 rather than null.
            return new User()
            {
                UserId = userId,
                AbVersion = this.AbVersion,
                IsActive = this.Active,
                EmailAddress = this.EmailAddress,
                FirstName = this.FirstName,
                IpExclusionFilter = this.IpExclusionFilter,
                IpInclusionFilter = this.IpInclusionFilter,
                MiddleInitial = this.MiddleInitial,
                LastName = this.LastName,
                MultiFactorAuthentication = this.MultiFactorAuthentication,
                PrimaryCustomerId = this.PrimaryCustomerId,
                ReceiveEmailNotifications = this.ReceiveEmailNotifications,
                IsServiceAccount = this.ServiceAccount,
                SessionTimeoutMinutes = this.SessionTimeoutMinutes,
                SubjectId = this.SubjectId,
                Username = this.Username,
                UserType = (Common.Core.Enums.UserType)this.UserType,
                IsVerified = this.Verified,
                LastUpdateDate = this.LastUpdateDate
            };
        }
    }
}
