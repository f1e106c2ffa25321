/*
 * Declares the login contract: logging in with credentials, device codes and portal options,
 * reading login history and attempts, and clearing a user's cached authentication state.
 */
using System;
using System.Collections.Generic;
using CymeVik.Business.Portals;
using CymeVik.Business.Security;
using CymeVik.Business.UserNS;
using CymeVik.Data.Core;

namespace CymeVik.Business.Services
{
    /// <summary>
    /// Used to verify if a certain login occurrence should be allowed
    /// </summary>
    public interface IAuthenticationServices
    {
        void ClearAuthenticationCache(int userId);

        IList<LoginLog> GetLoginHistory(int userId, DateTime? fromDate);

        /// <summary>
        /// context defaults to null, so callers that are not sharing a SqlContext can leave it out.
        /// </summary>
        LoginResult GetLoginResult(Portal portal, int userId, DateTime sessionStartTime, SqlContext context = null);

        /// <summary>
        /// Takes both a nullable userId and a userName, together with an activeUsersOnly flag and a
        /// required context.
        /// </summary>
        UserLogin GetUserLogin(int? userId, string userName, bool activeUsersOnly, SqlContext context);

        LoginAttempt GetLoginAttempt(string username, string ipAddress, Portal portal);

        /// <summary>
        /// Only the first six arguments are required. Left to their defaults, the rest pass no
        /// portal, reference id or project id, and they keep password-rule validation and session
        /// creation on.
        /// </summary>
        LoginAttempt Login
            (
             string username,
             string password,
             string ipAddress,
             Guid deviceId,
             string authenticationCode,
             bool rememberDevice,
             bool validatePasswordRules = true,
             Portal portal = null,
             string referenceId = null,
             int? projectId = null,
             bool createSession = true
            );

        /// <summary>
        /// Takes the same first five arguments as Login but has no remember-device flag, portal or
        /// session options.
        /// </summary>
        LoginAttempt LoginTemporary
            (
             string username,
             string password,
             string ipAddress,
             Guid deviceId,
             string authenticationCode
            );
    }
}
