/*
 * Holds the body used to create a user account and turns it into a business User. ToBusinessObject
 * copies the user fields one to one and leaves UserId and LastUpdateDate at their defaults.
 * ProjectId and Locked are carried on the model but are not part of the User it builds.
 */
using BusinessCustomer = CymeVik.Business.Customers.Customer;
using CymeVik.Web.Services.Models;
using CymeVik.Business.Security;
using CymeVik.Business.Services.Locator;
using UserTypeModel = CymeVik.Web.Services.Models.AccountModel.UserTypeModel;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models.Accounts
{
    public class AccountPostModel
    {
        public string AbVersion { get; set; }

        public bool Active { get; set; }

        public string EmailAddress { get; set; }

        public string FirstName { get; set; }

        public string IpExclusionFilter { get; set; }

        public string IpInclusionFilter { get; set; }

        public string LastName { get; set; }

        public bool Locked { get; set; }

        public string MiddleInitial { get; set; }

        public bool MultiFactorAuthentication { get; set; }

        public int PrimaryCustomerId { get; set; }

        public int? ProjectId { get; set; }

        public bool ReceiveEmailNotifications { get; set; }

        public bool ServiceAccount { get; set; }

        public int? SessionTimeoutMinutes { get; set; }

        public int? SubjectId { get; set; }

        public string Username { get; set; }

        public UserTypeModel UserType { get; set; }

        public bool Verified { get; set; }

        /// <summary>
        /// UserType is cast by numeric value to the common UserType enum, so the two enums must
        /// line up. PrimaryCustomerId is always set, so a body without one reaches the User as 0
        /// rather than null.
        /// </summary>
        public User ToBusinessObject()
        {
            return new User()
            {
                AbVersion = AbVersion,
                IsActive = Active,
                EmailAddress = EmailAddress,
                FirstName = FirstName,
                IpExclusionFilter = IpExclusionFilter,
                IpInclusionFilter = IpInclusionFilter,
                MiddleInitial = MiddleInitial,
                LastName = LastName,
                MultiFactorAuthentication = MultiFactorAuthentication,
                PrimaryCustomerId = PrimaryCustomerId,
                ReceiveEmailNotifications = ReceiveEmailNotifications,
                IsServiceAccount = ServiceAccount,
                SessionTimeoutMinutes = SessionTimeoutMinutes,
                SubjectId = SubjectId,
                Username = Username,
                UserType = (Common.Core.Enums.UserType)UserType,
                IsVerified = Verified
            };
        }
    }
}
