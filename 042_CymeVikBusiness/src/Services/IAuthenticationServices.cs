/*
 * Contract for logging in, building and authorizing login results, and reading login history.
 * Login's referenceId and portal default to null and validatePassword defaults to true.
 * GetUserLogin takes a nullable user id and a user name.
 */
using System;
using System.Collections.Generic;
using CymeVik.Business.Portals;
using CymeVik.Business.Security;
using CymeVik.Business.UserNS;

namespace CymeVik.Business.Services
{
    public interface IAuthenticationServices
    {
        void AuthorizeLoginResult(LoginResult loginResult);

        IList<LoginLog> GetLoginHistory(int userId, DateTime? fromDate);
        LoginResult GetLoginResult(Portal portal, int userId);
        UserLogin GetUserLogin(int? userId, string userName, bool activeUsersOnly);
        LoginAttempt Login(string username, string password, string ipAddress, bool includeAllErrors, string referenceId = null, Portal portal = null, bool validatePassword = true);
    }
}
