/*
 * Wraps an ASP.NET MembershipProvider behind IMembershipService. It rejects null or empty
 * arguments with ArgumentException before calling the provider and turns some password change
 * failures into false.
 */
#region

using System;
using System.Web.Security;

#endregion

namespace CymeVik.Web.Mvc.Models
{
    public class AccountMembershipService : IMembershipService
    {
        private readonly MembershipProvider _provider;

        public AccountMembershipService() : this(null)
        {
        }

        public AccountMembershipService(MembershipProvider provider)
        {
            // A null provider, including the one passed by the parameterless constructor, falls
            // back to the application's configured Membership.Provider.
            _provider = provider ?? Membership.Provider;
        }

        /// <summary>
        /// Read from the provider on each access, so it always follows the provider's current
        /// configuration.
        /// </summary>
        public int MinPasswordLength { get { return _provider.MinRequiredPasswordLength; } }


        public bool ValidateUser(string userName, string password)
        {
            if (String.IsNullOrEmpty(userName)) throw new ArgumentException("Value cannot be null or empty.", "userName");
            if (String.IsNullOrEmpty(password)) throw new ArgumentException("Value cannot be null or empty.", "password");

            return _provider.ValidateUser(userName, password);
        }

        public MembershipCreateStatus CreateUser(string userName, string password, string email)
        {
            if (String.IsNullOrEmpty(userName)) throw new ArgumentException("Value cannot be null or empty.", "userName");
            if (String.IsNullOrEmpty(password)) throw new ArgumentException("Value cannot be null or empty.", "password");
            if (String.IsNullOrEmpty(email)) throw new ArgumentException("Value cannot be null or empty.", "email");

            MembershipCreateStatus status;
            // No password question, answer or provider key is passed, and the account is created
            // already approved. The outcome, such as a duplicate user name, comes back only
            // through status.
            _provider.CreateUser(userName, password, email, null, null, true, null, out status);
            return status;
        }

        public bool ChangePassword(string userName, string oldPassword, string newPassword)
        {
            if (String.IsNullOrEmpty(userName)) throw new ArgumentException("Value cannot be null or empty.", "userName");
            if (String.IsNullOrEmpty(oldPassword)) throw new ArgumentException("Value cannot be null or empty.", "oldPassword");
            if (String.IsNullOrEmpty(newPassword)) throw new ArgumentException("Value cannot be null or empty.", "newPassword");

            // The underlying ChangePassword() will throw an exception rather
            // than return false in certain failure scenarios.
            try
            {
                // Passing true marks the user as online, which updates their last activity time as
                // part of the lookup.
                MembershipUser currentUser = _provider.GetUser(userName, true /* userIsOnline */);
                return currentUser.ChangePassword(oldPassword, newPassword);
            }
            catch (ArgumentException) { return false; }
            catch (MembershipPasswordException) { return false; }
        }
    }
}
