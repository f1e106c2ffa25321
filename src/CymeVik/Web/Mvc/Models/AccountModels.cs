/*
 * Declares two contracts: one for signing users in and out with an optionally persistent cookie,
 * and one for validating, creating and changing passwords of membership users.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Web.Security;

namespace CymeVik.Web.Mvc.Models {
    public interface IFormsAuthenticationService {
        void SignIn(String userName, Boolean createPersistentCookie);
        void SignOut();
    }

    public interface IMembershipService {
        Int32 MinPasswordLength { get; }

        Boolean ValidateUser(String userName, String password);
        MembershipCreateStatus CreateUser(String userName, String password, String email);
        Boolean ChangePassword(String userName, String oldPassword, String newPassword);
    }
}
