/*
 * Authenticates a user by username and password, with an optional device-based second factor,
 * password-rule checks, portal access rules and an admin "log in as subject" path selected by a
 * reference id, and can then open a session. Login wraps LoginInternal and adds the side effects:
 * emailing device codes and unlock links, feeding the lockout manager and writing the login log.
 * LoginInternal runs every check inside one SqlContext and returns a LoginAttempt at the first
 * failure. GetLoginResultInternal builds the user's LoginResult with roles, and the static helpers
 * decide subject, portal and customer selection. GetLoginAttempt and LoginTemporary reuse
 * LoginInternal with different validation flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.Data.Dao.Security;
using CymeVik.Business.Portals;
using CymeVik.Business.Security;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.Services.Utils;
using CymeVik.Business.Sessions;
using CymeVik.Business.UserNS;
using CymeVik.Common.Core.Encryption;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Security;
using CymeVik.Common.Core.Utils;
using CymeVik.Data.Core;
using CymeVik.Data.Dao;
using UserRole = CymeVik.Common.Core.Enums.UserRole;
using UserRoleDAO = CymeVik.Business.Data.Dao.Security.UserRoleDAO;

namespace CymeVik.Business.Services.Impl
{
    public class AuthenticationServices : IAuthenticationServices
    {
        public void ClearAuthenticationCache(int userId)
        {
            // Drops the cached login result for this user from the web API cache, so the next
            // lookup rebuilds it.
            CymeVik.Web.UI.Core.CymeVikWebApiCache.Instance.ClearLoginResultCache(userId);
        }

        public IList<Security.LoginLog> GetLoginHistory(int userId, DateTime? fromDate)
        {
            return LoginLogDAO.GetList(userId, fromDate);
        }

        public UserLogin GetUserLogin(int? userId, string userName, bool activeUsersOnly, SqlContext context)
        {
            return SecurityDAO.GetUserLoginData(userId, userName, activeUsersOnly, false, context);
        }

        public LoginResult GetLoginResult(Portals.Portal portal, int userId, DateTime sessionStartTime, SqlContext context)
        {
            // Wraps the caller's context in a new SqlContext. Passing a null login makes
            // GetLoginResultInternal load the user's data itself, and tracking accounts are
            // excluded.
            using (var sqlContext = new SqlContext(context, false))
            {
                return GetLoginResultInternal(portal, userId, null, false, sessionStartTime, sqlContext);
            }
        }

        public LoginAttempt GetLoginAttempt(string username, string ipAddress, Portal portal)
        {
            // Runs the user, IP, lockout and portal checks without checking a password. Because
            // validatePassword is false, no second factor is required, password rules are skipped
            // and no session is created.
            return LoginInternal(username, "", ipAddress, Guid.Empty, null, false, false, false, portal, null, null, false);
        }

        public LoginAttempt LoginTemporary(string username, string password, string ipAddress, Guid deviceId, string authenticationCode)
        {
            // Checks the password and password rules without a portal, reference id or project.
            // The device is not remembered and no session is created.
            return LoginInternal(username, password, ipAddress, deviceId, authenticationCode, false, true, true, null, null, null, false);
        }

        public LoginAttempt Login(string username, string password, string ipAddress, Guid deviceId, string authenticationCode, bool rememberDevice, bool validatePasswordRules = true, Portal portal = null, string referenceId = null, int? projectId = null, bool createSession = true)
        {
            var attempt = LoginInternal(username, password, ipAddress, deviceId, authenticationCode, rememberDevice, true, validatePasswordRules, portal, referenceId, projectId, createSession);
            // The pending code is set only on the DeviceNotAuthenticated return in LoginInternal,
            // so the email goes out only when a user was found and a new code was just issued.
            if (attempt.UserLogin != null && !string.IsNullOrEmpty(attempt.PendingAuthenticationCode) && attempt.Errors?.Any(e => e.ErrorDefinition == AuthenticationUtils.DeviceNotAuthenticated) == true)
            {
                ServiceLocator<IEmailServices>.Instance.SendDeviceAuthenticationCode(attempt.UserLogin, attempt.PendingAuthenticationCode);
            }

            // The lockout counting, unlock email and login log below are all keyed by username, so
            // they are skipped when no username was given.
            if (!string.IsNullOrEmpty(username))
            {
                var isFailure = AuthenticationUtils.IsLoginFailure(attempt);
                if (isFailure)
                {
                    // A null UserLogin covers unknown usernames and subjects rejected by
                    // CanSubjectLogIn. The lockout manager is then fed the typed username and
                    // portal code instead of a user record.
                    if (attempt.UserLogin == null)
                    {
                        AccountLockoutManager.Instance.Increment(username, portal?.Code);
                    }
                    else if (attempt.UserLogin.FailedLoginAttempts == 5)
                    {
                        var projectValue = projectId == null ? null : ServiceLocator<ICacheServices>.Instance.GetProjectValue(projectId.Value);
                        ServiceLocator<IEmailServices>.Instance.SendUnlockAccountEmail(projectValue, portal, username);
                    }
                }
                if (attempt.UserLogin != null)
                {
                    // Logs successes and any failure that carries an error other than
                    // PasswordNeedsToChange. A login whose only error is a password-rule failure
                    // is therefore not written to the log.
                    if (attempt.Success || attempt.Errors.Any(e => e.ErrorDefinition != AuthenticationUtils.PasswordNeedsToChange))
                    {
                        var userId = attempt.UserLogin?.UserId;
                        // When an admin logged in as a subject, the log records the impersonated
                        // subject's id.
                        var subjectId = GetSubjectId(attempt);
                        LoginLogDAO.RecordLogin(userId, username, ipAddress, attempt.Success, attempt.LoginResultReason, isFailure, subjectId, referenceId);
                    }
                }
            }

            return attempt;
        }

        internal LoginAttempt LoginInternal(string username, string password, string ipAddress, Guid deviceId, string authenticationCode, bool rememberDevice, bool validatePassword, bool validatePasswordRules, Portal portal, string referenceId, int? projectId, bool createSession)
        {
            // When a portal and a project id are both given they must agree. For example,
            // portal.ProjectId 10 with projectId 11 throws.
            if (portal != null)
            {
                if (projectId != null && portal.ProjectId != projectId.Value)
                {
                    throw new Exception($"When logging into a portal, the portal's projectId ({portal.ProjectId}) must match the supplied projectId: {projectId.Value} ");
                }
            }

            // A session may only be created after both the password and the password rules have
            // been checked.
            if (createSession)
            {
                if (!validatePassword || !validatePasswordRules)
                {
                    throw new Exception("Cannot create session unless password and password rules are validated");
                }
            }

            // Stays DeviceAuthenticationNotRequired unless the second-factor branch replaces it.
            // It ends up as the reason on a successful attempt.
            var result = LoginResultReason.DeviceAuthenticationNotRequired;
            // Holds a failure found before the lockout check. The failure is reported only after
            // that check, so a locked account reports AccountLocked first.
            var error = LoginResultReason.None;
            var userServices = ServiceLocator<IUserServices>.Instance;
            // Captured once, so role expiry checks, LoginResult and the session all use the same
            // instant.
            var sessionStartTime = DateTime.Now;

            using (var sqlContext = new SqlContext(true))
            {
                // Only active users are loaded. An inactive user's name behaves like an unknown
                // username.
                var userLogin = SecurityDAO.GetUserLoginData(null, username, true, false, sqlContext);
                if (userLogin == null)
                {
                    error = LoginResultReason.InvalidUsername;
                }
                else if (!IpFilterUtils.IsIpAddressAuthorized(ipAddress, userLogin.IpInclusionFilter, userLogin.IpExclusionFilter))
                {
                    // An IP rejection returns straight away, before the lockout check and before
                    // the password is looked at.
                    return new LoginAttempt(userLogin, LoginResultReason.UnauthorizedIpAddress, AuthenticationUtils.UnauthorizedIpAddress.ToError(ipAddress));
                }
                // loginResult is null when no user was found, and also when the portal is of type
                // Portal, because GetLoginResultInternal returns null then.
                var loginResult = userLogin == null ? null : GetLoginResultInternal(portal, userLogin.UserId, userLogin, false, sessionStartTime, sqlContext);
                // A subject that may not log in here is treated like an unknown user. Clearing
                // userLogin routes it to the generic error below.
                if (userLogin?.UserType == UserType.Subject && !CanSubjectLogIn(portal, loginResult, sqlContext))
                {
                    userLogin = null;
                    error = LoginResultReason.AccessToPortalNotAllowed;
                }

                // Uses the stored username when one was resolved and falls back to the typed one,
                // so unknown names are also checked against the lockout state.
                if (AccountLockoutManager.Instance.IsLocked(loginResult?.Username ?? username, portal?.Code, userLogin))
                {
                    return new LoginAttempt(userLogin, LoginResultReason.AccountLocked, AuthenticationUtils.AccountLocked.ToError());
                }

                if (error != LoginResultReason.None || userLogin == null || loginResult == null)
                {
                    // Every case here returns the same InvalidUsernameOrPassword error and a null
                    // user. Only the reason differs.
                    return new LoginAttempt(null, error, AuthenticationUtils.InvalidUsernameOrPassword.ToError());
                }

                if (!DoesPortalTypeMatchUserType(portal, loginResult.UserLogin, referenceId))
                {
                    // A portal type that doesn't fit the user type also shows the generic error,
                    // but the user and the AccessToPortalNotAllowed reason are kept.
                    return new LoginAttempt(userLogin, LoginResultReason.AccessToPortalNotAllowed, AuthenticationUtils.InvalidUsernameOrPassword.ToError());
                }

                // Skipped when validatePassword is false, which is the GetLoginAttempt path.
                if (validatePassword && !PasswordHash.DoesPasswordMatch(password, userLogin.HashedPassword))
                {
                    return new LoginAttempt(userLogin, LoginResultReason.InvalidPassword, AuthenticationUtils.InvalidUsernameOrPassword.ToError());
                }

                // The values of every customer the user belongs to drive the second-factor
                // requirement, device expiry, password rules and the session.
                var customers = CymeVik.Business.Services.Locator.ServiceLocator<ICustomerServices>.Instance.GetCustomers(userLogin.UserId, sqlContext);
                var customerValues = CymeVik.Business.Services.Locator.ServiceLocator<ICacheServices>.Instance.GetCustomerValues(customers.Select(c => c.EntityId)).ToList();
                try
                {
                    // Service accounts never need a second factor, and neither does any call that
                    // skips password validation.
                    var requiresSecondFactor = !userLogin.IsServiceAccount && validatePassword && AuthenticationUtils.RequiresSecondFactor(userLogin, customerValues);

                    if (requiresSecondFactor)
                    {
                        // A device already recorded as authenticated for this user passes without
                        // a code.
                        if (AuthenticationUtils.IsDeviceAuthenticated(userLogin.UserId, deviceId, sqlContext))
                        {
                            result = LoginResultReason.DeviceAuthenticationFound;
                        }
                        else
                        {
                            var deviceExpirationDays = AuthenticationUtils.GetDeviceExpirationDays(customerValues);
                            // No code was supplied. A new pending code is stored and returned on
                            // the attempt, and Login then emails it to the user.
                            if (string.IsNullOrEmpty(authenticationCode))
                            {
                                var pendingAuthenticationCode = PendingAuthenticationCode.Create(userLogin.UserId);
                                PendingAuthenticationCodeDAO.Add(pendingAuthenticationCode, sqlContext);
                                var deviceNotAuthenticatedError = AuthenticationUtils.DeviceNotAuthenticated.ToError(deviceExpirationDays);
                                return new LoginAttempt(userLogin, LoginResultReason.DeviceNotAuthenticated, deviceNotAuthenticatedError) { PendingAuthenticationCode = pendingAuthenticationCode.Code };
                            }

                            if (!AuthenticationUtils.IsAuthenticationCodeValid(userLogin.UserId, authenticationCode, sqlContext))
                            {
                                return new LoginAttempt(userLogin, LoginResultReason.DeviceAuthenticationCodeInvalid, AuthenticationUtils.InvalidDeviceAuthenticationCode.ToError(authenticationCode));
                            }

                            // The device is recorded only on request, and it expires after the
                            // number of days taken from the customer values.
                            if (rememberDevice)
                            {
                                AuthenticationUtils.RecordUserDeviceAsAuthenticated(userLogin.UserId, deviceId, deviceExpirationDays, sqlContext);
                            }

                            result = LoginResultReason.DeviceAuthenticationCodeProvided;
                        }
                    }

                    if (validatePasswordRules)
                    {
                        // The password rules of all the user's customers are merged into one rule
                        // set, and the password is validated against it.
                        var aggregatedRules = PasswordRules.Aggregate(customerValues.Select(v => v.PasswordRules));
                        var validator = new PasswordValidator(new[] { aggregatedRules });
                        // Service accounts are timed from now, so age-based rules measure a
                        // password age of zero for them.
                        var passwordTimestamp = userLogin.IsServiceAccount ? DateTime.Now : userLogin.LastPasswordChangeDate;
                        var passwordErrors = validator.Validate(userLogin.UserId, password, passwordTimestamp);
                        if (passwordErrors.Any())
                        {
                            // Only the first rule error becomes the reason. The error shown is
                            // always PasswordNeedsToChange.
                            var passwordError = AuthenticationUtils.GetReasonFromPasswordError(passwordErrors.First());
                            return new LoginAttempt(userLogin, passwordError, AuthenticationUtils.PasswordNeedsToChange.ToError(userLogin.UserId));
                        }

                        // After a code was used successfully without remembering the device, the
                        // user's pending codes are deleted.
                        if (requiresSecondFactor && !string.IsNullOrEmpty(authenticationCode) && rememberDevice == false)
                        {
                            PendingAuthenticationCodeDAO.Delete(userLogin.UserId, sqlContext);
                        }

                        // Unverified users are stopped, except subjects with no email address on
                        // record. For example, an unverified subject with an empty email passes,
                        // while an unverified normal user never does.
                        if (!loginResult.UserLogin.IsVerified && ((loginResult.UserLogin.UserType != UserType.Subject) || (loginResult.UserLogin.UserType == UserType.Subject && !String.IsNullOrEmpty(loginResult.UserEmailAddress))))
                        {
                            return new LoginAttempt(userLogin, loginResult, null, LoginResultReason.EmailAddressNotVerified, AuthenticationUtils.EmailAddressNotVerified.ToError());
                        }
                    }

                    LoginResult subjectLoginResult = null;
                    var customerValuesForSession = customerValues;
                    // A reference id means a normal user is logging in as a subject. The session
                    // is then built for the subject's user instead of the caller's.
                    if (referenceId != null)
                    {
                        if (userLogin.UserType != UserType.Normal)
                        {
                            return new LoginAttempt(userLogin, LoginResultReason.AdminSubjectLoginNotAuthorized, AuthenticationUtils.NotAuthorizedToLoginSubject.ToError());
                        }

                        // Without a project id, the subjects this admin could log in with the
                        // reference id are looked up. No match gives ReferenceIdNotFound. Any
                        // match gives an error asking for a project, with the matches attached.
                        if (projectId == null)
                        {
                            var searchResults = SecurityDAO.GetSubjectsAdminUserCanLogin(userLogin.UserId, referenceId, sqlContext);
                            return searchResults.Count == 0 ?
                                new LoginAttempt(userLogin, LoginResultReason.AdminSubjectLoginSentInvalidReferenceId, AuthenticationUtils.ReferenceIdNotFound.ToError(referenceId)) :
                                new LoginAttempt(userLogin, LoginResultReason.AdminSubjectLoginSentInvalidProject, AuthenticationUtils.ProjectIdRequiredForLogin.ToError(searchResults));
                        }
                        var projectValue = ServiceLocator<ICacheServices>.Instance.GetProjectValue(projectId.Value);
                        if (projectValue == null)
                        {
                            return new LoginAttempt(userLogin, LoginResultReason.AdminSubjectLoginSentInvalidProject, AuthenticationUtils.NotAuthorizedToLoginSubject.ToError());
                        }

                        // Reference ids are resolved within the project's customer, so the same id
                        // under another customer is not found.
                        var subjectId = CymeVik.Business.Services.Locator.ServiceLocator<ISubjectServices>.Instance.GetSubjectIdFromReferenceId(projectValue.CustomerId, referenceId, sqlContext);
                        if (subjectId == null)
                        {
                            return new LoginAttempt(userLogin, LoginResultReason.AdminSubjectLoginSentInvalidReferenceId, AuthenticationUtils.ReferenceIdNotFound.ToError(referenceId));
                        }

                        // Makes sure the subject has a user account to log in as, creating an
                        // internal one if none exists.
                        var subjectUserId = userServices.GetSubjectsUserIdCreateInternalAccountIfNoneExists(projectValue.CustomerId, subjectId.Value, sqlContext);
                        // Tracking accounts are included here, unlike the caller's own lookup.
                        subjectLoginResult = GetLoginResultInternal(portal, subjectUserId, null, true, sessionStartTime, sqlContext);

                        // Requires an unexpired SubjectAdministration role that matches the
                        // subject's customer, project and site.
                        if (!DoesUserHaveSubjectAdministrationForSubject(sessionStartTime, projectId.Value, loginResult.UserRoles, subjectLoginResult.UserRoles))
                        {
                            return new LoginAttempt(userLogin, LoginResultReason.AdminSubjectLoginNotAuthorized, AuthenticationUtils.NotAuthorizedToLoginSubject.ToError());
                        }

                        if (portal != null)
                        {
                            if (!CanSubjectLogIntoPortal(portal, subjectLoginResult, sqlContext))
                            {
                                return new LoginAttempt(userLogin, LoginResultReason.AdminSubjectLoginSubjectNotAuthorized, AuthenticationUtils.NotAuthorizedToLoginSubject.ToError());
                            }
                        }

                        // The session sees only the customer that owns the project, not all of the
                        // admin's customers.
                        customerValuesForSession = customerValues.Where(c => c.CustomerId == projectValue.CustomerId).ToList();
                    }

                    Session session = null;
                    if (createSession)
                    {
                        // The session user and subject context are the impersonated subject's when
                        // there is one, and otherwise the caller's own.
                        var userIdForSession = (subjectLoginResult?.UserId ?? userLogin.UserId);
                        var subjectIdInContext = subjectLoginResult?.UsersSubjectId ?? userLogin.SubjectId;
                        // For impersonation, the customer is taken from the subject's first role.
                        // Otherwise GetSelectedCustomerId picks it.
                        var selectedCustomerId = (subjectLoginResult?.UserRoles[0].CustomerId) ?? GetSelectedCustomerId(userLogin, loginResult, portal);
                        // The portal's project takes precedence over the supplied projectId.
                        var projectIdInContext = portal?.ProjectId ?? projectId;
                        session = ServiceLocator<ISessionServices>.Instance.Create(selectedCustomerId, userIdForSession, subjectIdInContext, sessionStartTime, ipAddress, projectIdInContext, portal?.PortalId, customerValuesForSession, sqlContext);
                    }

                    return new LoginAttempt(userLogin, loginResult, subjectLoginResult, result, session);
                }
                catch (Exception ex)
                {
                    // The exception goes to the context's handler. If the handler returns
                    // normally, the caller gets a null attempt.
                    sqlContext.HandleException(ex);
                    return null;
                }
            }
        }

        /// <summary>
        /// With a portal, only the portal rule applies. Without one, the subject needs at least one
        /// Subject role in a project marked SubjectAccessible.
        /// </summary>
        private static bool CanSubjectLogIn(Portal portal, LoginResult result, SqlContext sqlContext)
        {
            if (portal != null)
            {
                return CanSubjectLogIntoPortal(portal, result, sqlContext);
            }

            foreach (var userRole in result.UserRoles)
            {
                if (Equals(userRole.Role, UserRole.Subject))
                {
                    if (userRole.ProjectId != null)
                    {
                        var projectValue = CymeVik.Business.Services.Locator.ServiceLocator<ICacheServices>.Instance.GetProjectValue(userRole.ProjectId.Value);
                        if (projectValue.SubjectAccessible)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Passes only for a subject portal and a user with a subject id and at least one role. The
        /// site comes from the first Subject role in the portal's project. If that site is the
        /// portal's own site, access is allowed. Otherwise the portal mapped to that site must be
        /// this portal. For example, a role at site 7 and a portal for site 3 pass only when the
        /// portal found for site 7 has this portal's id.
        /// </summary>
        private static bool CanSubjectLogIntoPortal(Portal portal, LoginResult result, SqlContext sqlContext)
        {
            if (portal.UserType == PortalUserType.Subject && result.UserLogin?.SubjectId != null && result.UserRoles.Count > 0)
            {
                var siteId = result.UserRoles.FirstOrDefault(r => r.ProjectId == portal.ProjectId && Equals(r.Role, UserRole.Subject))?.SiteId;
                if (siteId == null)
                {
                    return false;
                }
                if (siteId == portal.SiteId)
                {
                    return true;
                }
                var portalIdForUserSite = ServiceLocator<IPortalServices>.Instance.GetPortalIdForSiteOrDefault(portal.ProjectId, siteId.Value, sqlContext);
                return portal.PortalId == portalIdForUserSite;
            }

            return false;
        }

        /// <summary>
        /// No portal accepts everyone. Subjects need a subject portal, and a normal user needs a
        /// user portal, or a subject portal when acting through a reference id. Any other user type
        /// throws.
        /// </summary>
        private static bool DoesPortalTypeMatchUserType(Portal portal, UserLogin userLogin, string referenceId)
        {
            if (portal == null)
            {
                return true;
            }
            if (userLogin.UserType == UserType.Subject)
            {
                return portal.UserType == PortalUserType.Subject;
            }
            if (userLogin.UserType == UserType.Normal)
            {
                if (referenceId != null)
                {
                    return portal.UserType == PortalUserType.Subject;
                }
                return portal.UserType == PortalUserType.User;
            }

            throw new Exception($"Unexpected User Type {userLogin.UserType}.");
        }

        /// <summary>
        /// The subject must have a Subject role in the authorized project, otherwise this throws.
        /// The admin role must match that role's customer, project and site. Its expiration is
        /// inclusive, so an expiry equal to the session start still counts.
        /// </summary>
        private static bool DoesUserHaveSubjectAdministrationForSubject(DateTime sessionStartTime, int authorizedProjectId, IEnumerable<UserRoleAssignment> userRoles, IEnumerable<UserRoleAssignment> subjectRoles)
        {
            var subjectRole = subjectRoles.FirstOrDefault(r => r.Role == UserRole.Subject && r.ProjectId == authorizedProjectId);
            if (subjectRole == null)
            {
                throw new Exception("Subject being logged in by admin user is not a subject in project: " + authorizedProjectId);
            }

            return userRoles.Any(r => r.Role == UserRole.SubjectAdministration && r.CustomerId == subjectRole.CustomerId && r.ProjectId == subjectRole.ProjectId && r.SiteId == subjectRole.SiteId && (r.ExpirationDate == null || r.ExpirationDate.Value >= sessionStartTime));
        }

        /// <summary>
        /// Portals of type Portal yield no result. The login is loaded by user id when the caller
        /// did not supply one.
        /// </summary>
        private static LoginResult GetLoginResultInternal(Portal portal, int userId, UserLogin login, bool includeTrackingAccounts, DateTime sessionStartTime, SqlContext sqlContext)
        {
            if (portal?.UserType == PortalUserType.Portal)
            {
                return null;
            }

            if (login == null)
            {
                login = SecurityDAO.GetUserLoginData(userId, null, true, includeTrackingAccounts, sqlContext);
            }
            var loginResult = new LoginResult(login.Username, sessionStartTime, login);
            // Workspace customers are loaded only for users who are not subjects.
            if (loginResult.UserType != UserType.Subject)
            {
                var customersWithWorkspaces = SecurityDAO.GetCustomersWithWorkspaces(loginResult.UserId, sqlContext);
                loginResult.SetCustomersWithWorkspaces(customersWithWorkspaces);
            }
            loginResult.UserRoles = UserRoleDAO.GetUserRoles(loginResult.UserId, null, null, loginResult.UserType, null, null, loginResult.UsersSubjectId, sqlContext);

            // A subject with no roles gets a result marked unsuccessful instead of null.
            if (loginResult.UserType == UserType.Subject && loginResult.UserRoles.Count == 0)
            {
                loginResult.Success = false;
            }

            return loginResult;
        }

        /// <summary>
        /// A portal fixes the customer to its project's owner. Otherwise the user's selected
        /// customer is used while they still have access to it, and the primary customer is used in
        /// every other case. For example, selected 12 and primary 4 with no access to 12 gives 4.
        /// </summary>
        private static int GetSelectedCustomerId(UserLogin userLogin, LoginResult loginResult, Portal portal)
        {
            if (portal != null)
            {
                return CymeVik.Business.Services.Locator.ServiceLocator<ICacheServices>.Instance.GetProjectValue(portal.ProjectId).CustomerId;
            }

            if (userLogin.SelectedCustomerId == null || userLogin.SelectedCustomerId == userLogin.PrimaryCustomerId)
            {
                return userLogin.PrimaryCustomerId;
            }

            var context = new UserSecurityContext(loginResult);
            if (!context.HasAccessToCustomer(userLogin.SelectedCustomerId.Value))
            {
                return userLogin.PrimaryCustomerId;
            }

            return userLogin.SelectedCustomerId.Value;
        }

        /// <summary>
        /// An impersonated subject's id takes precedence over the logged-in user's own subject id.
        /// </summary>
        private static int? GetSubjectId(LoginAttempt attempt)
        {
            if (attempt.SubjectLoginResult != null)
            {
                return attempt.SubjectLoginResult.UsersSubjectId;
            }

            return attempt.UserLogin?.SubjectId;
        }
    }
}
