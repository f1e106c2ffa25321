using System.Collections.Concurrent;
using CymeVik.Business.UserNS;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Constants;
using CymeVik.Common.Core.Encryption;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Business.Portals;
using CymeVik.Business.Data.Dao.Security;
using CymeVik.Business.Data.Dao.Subjects;
using CymeVik.Business.Data.Facade;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.Security;
using CymeVik.Business.Sessions;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.SubjectsNS;
using CymeVik.Core.Caches;
using CymeVik.Core.Value;
using CymeVik.Data.Core;
using CymeVik.Data.Dao;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CymeVik.Business.Services.Impl
{
    public class AuthenticationServices : IAuthenticationServices
    {
        public void AuthorizeLoginResult( LoginResult loginResult )
        {
            SecurityFacade.SelectAuthorizationData( loginResult );
        }

        public IList<LoginLog> GetLoginHistory( int userId, DateTime? fromDate )
        {
            return LoginLogDAO.GetList( userId, fromDate );
        }

        /// <summary>
        /// Gets a UserLogin using the specified parameters. All valid parameter combinations/behaviors are:
        /// (1) Specify a userId and load that user (if possible) regardless of activeUsersOnly.
        /// (2) Specify a userName and a True activeUsersOnly to load that user.
        /// (3) Specify a userName and a False activeUsersOnly to load ALL users that have the username, null will be returned if more than one user has
        /// the username.
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="userName"></param>
        /// <param name="activeUsersOnly"></param>
        /// <returns></returns>
        public UserLogin GetUserLogin( int? userId, string userName, bool activeUsersOnly )
        {
            return SecurityDAO.GetUserCustomer( userId, userName, activeUsersOnly );
        }

        public LoginResult GetLoginResult( Portal portal, int userId )
        {
            if( portal != null && portal.UserType == PortalUserType.Portal )
            {
                return null;
            }

            return ServiceLocator<IAuthenticationServices>.Instance.GetLoginResult( userId, true );
        }

        public LoginAttempt Login( string username, string password, string ipAddress, bool includeAllErrors, string referenceId = null, Portal portal = null, bool validatePassword = true )
        {
            // STEP 1: Attempt the login
            var attempt = LoginInternal( username, password, ipAddress, referenceId, portal, validatePassword );

            // STEP 2: Record the new login
            if( validatePassword && !String.IsNullOrEmpty( username ) )
            {
                // Only credential and lockout errors feed the lockout bookkeeping; other failures,
                // such as a missing subject, are still recorded below but never count toward a
                // lock.
                if( attempt.Error != null && 
                    ( attempt.Error.ErrorDefinition == ErrorDefinition.Legacy.InvalidUsernameOrPassword || 
                        attempt.Error.ErrorDefinition == ErrorDefinition.Legacy.AccountLocked ) )
                {
                    // STEP 3: Increment the lockout count when a bogus login error occurs or indicate account is locked
                    if( attempt.UserLogin == null )
                    {
                        // An unknown username has no stored failure count, so it is tracked in
                        // memory instead. This makes a made-up name lock after five tries, the
                        // same as a real account.
                        AccountLockoutManager.Instance.Increment( username );
                    }
                    else if( attempt.UserLogin.FailedLoginAttempts == 5 )
                    {
                        ServiceLocator<IEmailServices>.Instance.SendUnlockAccountEmail( portal, username );
                    }
                }

                // Every attempt with a non-empty username is logged, including successes, unless
                // password checking is off. The user id is null when the username did not resolve.
                SecurityDAO.RecordLogin( attempt.UserLogin != null ? attempt.UserLogin.UserId : ( int? ) null, username, ipAddress, attempt.Error == null, GetSubjectId( attempt ), referenceId );
            }

            // Expired-password and unverified-email errors are only added for callers that ask for
            // them, and only when the login itself succeeded. The session has already been created
            // by then.
            if( includeAllErrors && attempt.Error == null )
            {
                if( attempt.IsPasswordExpired )
                {
                    attempt.Error = ErrorDefinition.Legacy.PasswordExpired.ToError();
                }
                else if( !attempt.IsVerified )
                {
                    // STEP 4: Despite email requirement enforcement on subject creation, ensure the subject being logged in can still
                    // login even without an email address. The initial password is the reference ID of the subject which must be true when no email
                    // exists on the subject and the tablet is creating them.
                    var isCreatingSubject = attempt.UserType == UserType.Subject && String.IsNullOrEmpty( attempt.LoginResult.UserEmailAddress );

                    if( !isCreatingSubject )
                    {
                        attempt.Error = ErrorDefinition.Legacy.EmailAddressNotVerified.ToError();
                    }
                }
            }

            return attempt;
        }

        private static int? GetSubjectId( LoginAttempt attempt )
        {
            // The subject's id from the tablet-style login wins over the id mapped to the
            // logged-in user's own account.
            return attempt.SubjectLoginResult != null ? attempt.SubjectLoginResult.UsersSubjectId : ( attempt.UserLogin == null ) ? null : attempt.UserLogin.UsersSubjectId;
        }

        /// <summary>
        /// Every failure path returns before a session is created. Steps 2 and 3 stay ahead of the
        /// password check so that a locked or unknown account never reaches the hash comparison.
        /// </summary>
        private LoginAttempt LoginInternal( string username, string password, string ipAddress, string referenceId = null, Portal portal = null, bool validatePassword = true )
        {
            // STEP 1: Load the user login record (which will not include permission nor subject mapping information)
            var login = GetUserLogin( null, username, true );

            // STEP 2: Check the lockout manager to ensure we never load the passwords of a locked account, even when the username doesn't exist
            if( AccountLockoutManager.Instance.IsLocked( username, login ) )
            {
                return new LoginAttempt( login, ErrorDefinition.Legacy.AccountLocked.ToError(), ErrorCode.AccountLocked );
            }

            // STEP 3: Handle this error at this point, this data was unavailable to the LockoutManager
            if( login == null )
            {
                var error = ErrorDefinition.Legacy.InvalidUsernameOrPassword.ToError();
                return new LoginAttempt( null, error, ErrorCode.SecurityLoginFailed, username );
            }

            // STEP 4: Validate the password
            if( validatePassword && !PasswordHash.DoesPasswordMatch( password, login.HashedPassword ) )
            {
                return new LoginAttempt( login, ErrorDefinition.Legacy.InvalidUsernameOrPassword.ToError(), ErrorCode.SecurityLoginFailed );
            }

            // STEP 5: Collect the permission information for the user
            var loginResult = new LoginResult( username, login );
            AuthorizeLoginResult( loginResult );

            if( loginResult.UserType == UserType.Subject )
            {
                // A subject without project roles, or without a portal when no project allows
                // legacy subject login, gets the generic credentials error so the reason is not
                // revealed.
                if( loginResult.ProjectRoles.Count == 0 || ( portal == null && !CanLogIntoLegacyPortal( loginResult ) ) )
                {
                    var error = ErrorDefinition.Legacy.InvalidUsernameOrPassword.ToError();
                    return new LoginAttempt( login, error, ErrorCode.SecurityLoginFailed, username );
                }
            }

            // STEP 6: For subject logins, attempt to find and load the specified subject
            LoginResult subjectLoginResult = null;
            // A reference id means a user is logging in on behalf of a subject, and the session
            // then belongs to the subject instead of the user.
            if( referenceId != null )
            {
                var subjectService = ServiceLocator<ISubjectServices>.Instance;
                var subjectId = subjectService.GetSubjectIdFromReferenceId( login.CustomerId, referenceId );
                if( !subjectId.HasValue )
                {
                    return new LoginAttempt( login, ErrorDefinition.Legacy.NotAuthorizedToLoginSubject.ToError(), ErrorCode.AccessDistinctTablet );
                }

                var subject = subjectService.GetSubject( login.UserId, subjectId.Value, true, false );

                // STEP 6.1: When no user exists yet, create one and mark it as active
                if( subject.User == null )
                {
                    // Creating the subject's user account on first login is a side effect of this
                    // method. It runs before the role checks below, so it persists even if those
                    // checks reject the login.
                    subject.User = ServiceLocator<IUserServices>.Instance.CreateDefaultUser( login.CustomerId, login.UserId, UserType.Subject );
                    subject.User.IsActive = true;
                    subjectService.Update( login.UserId, subject, true );
                }
                else if( !subject.User.IsActive )
                {
                    return new LoginAttempt( login, ErrorDefinition.Legacy.NotAuthorizedToLoginSubject.ToError(), ErrorCode.AccessDistinctTablet );
                }

                // STEP 6.2: Load the login result for the subject
                subjectLoginResult = ServiceLocator<IAuthenticationServices>.Instance.GetLoginResult( subject.User.UserId, true );
                // Only projects where the subject has roles and the signed-in user holds the
                // subject administration role at the subject's site are kept.
                subjectLoginResult.ProjectRoles = GetValidSubjectProjectRoles( subjectId.Value, SystemRole.SubjectAdministration, loginResult.ProjectRoles.Values, subjectLoginResult.ProjectRoles.Values );
                if( subjectLoginResult.ProjectRoles.Count == 0 || ( portal == null && !CanLogIntoLegacyPortal( subjectLoginResult ) ) )
                {
                    return new LoginAttempt( login, ErrorDefinition.Legacy.NotAuthorizedToLoginSubject.ToError(), ErrorCode.AccessDistinctTablet );
                }
            }

            // STEP 7: Create a session
            int customerId = subjectLoginResult == null ? login.CustomerId : subjectLoginResult.CustomerId;
            int userId = subjectLoginResult == null ? login.UserId : subjectLoginResult.UserId;

            var session = ServiceLocator<ISessionServices>.Instance.Create( customerId, userId, ipAddress, portal );
            var attempt = new LoginAttempt( login, loginResult, subjectLoginResult, session );

            // STEP 8: When logging into a portal, ensure the logged in user or subject is allowed to use that portal
            var logAttempt = attempt.SubjectLoginResult ?? attempt.LoginResult;
            // The session is already created before this check, and a rejection here does not end
            // it.
            if( portal != null && !CanLoginToPortal( portal, logAttempt ) )
            {
                var error = ErrorDefinition.Legacy.InvalidUsernameOrPassword.ToError();
                return new LoginAttempt( login, error, ErrorCode.SecurityLoginFailed, username );
            }

            return attempt;
        }

        /// <summary>
        /// This returns true when at least one of the roles' projects allows subject login while
        /// subject portals are disabled for that project.
        /// </summary>
        private static bool CanLogIntoLegacyPortal( LoginResult loginResult )
        {
            foreach( var item in loginResult.ProjectRoles )
            {
                var projectId = item.Key;

                ProjectValue value = ServiceLocator<ICacheServices>.Instance.GetProjectValue( projectId );
                if( value.AllowSubjectsToLogin && !value.EnableSubjectPortals )
                {
                    return true;
                }
            }

            return false;
        }

        private static bool CanLoginToPortal( Portal portal, LoginResult result )
        {
            if( portal.UserType == PortalUserType.User )
            {
                return result.UserType == UserType.User;
            }

            if( portal.UserType == PortalUserType.Subject && result.UserType == UserType.Subject )
            {
                // This assumes every subject login maps to a subject id. The Value call throws if
                // the id is null.
                var subjectId = result.UserLogin.UsersSubjectId.Value;

                var siteId = ServiceLocator<ISubjectServices>.Instance.GetSiteId( portal.ProjectId, subjectId );
                if( !siteId.HasValue )
                {
                    return false;
                }

                var portalId = ServiceLocator<IPortalServices>.Instance.GetPortalIdForSiteOrDefault( portal.ProjectId, siteId.Value );

                // The comparison passes only when a portal id was found and it equals the
                // requested portal. A missing id would otherwise compare as zero.
                return ( portal.PortalId == portalId.GetValueOrDefault() ) ? portalId.HasValue : false;
            }

            return false;
        }

        /// <summary>
        /// SingleOrDefault throws if the subject holds more than one roles entry for the same
        /// project.
        /// </summary>
        private static Dictionary<int, ProjectRoles> GetValidSubjectProjectRoles( int subjectId, SystemRole userRoleRequired, IEnumerable<ProjectRoles> userRoles, ICollection<ProjectRoles> subjectRoles )
        {
            var subjectService = ServiceLocator<ISubjectServices>.Instance;

            var roles = new Dictionary<int, ProjectRoles>();
            foreach( var userProjectRoles in userRoles )
            {
                var matchingSubjectRoles = subjectRoles.SingleOrDefault( v => v.ProjectId == userProjectRoles.ProjectId );
                if( matchingSubjectRoles == null )
                {
                    continue;
                }

                var siteId = subjectService.GetSiteId( userProjectRoles.ProjectId, subjectId );
                if( !siteId.HasValue )
                {
                    continue;
                }

                if( userProjectRoles.HasRoleAndSite( userRoleRequired, siteId.Value ) )
                {
                    roles.Add( userProjectRoles.ProjectId, matchingSubjectRoles );
                }
            }

            return roles;
        }

        /// <summary>
        /// Tracks the invalid username counts for use with the account lockout mechanism.
        /// </summary>
        public class AccountLockoutManager
        {
            public static AccountLockoutManager Instance = new AccountLockoutManager();
            private readonly ConcurrentDictionary<string, int> _invalidUsernameFailureCounts = new ConcurrentDictionary<string, int>();

            public void Force( string username )
            {
                // A first-time username is stored with a count of one and is not yet locked. Only
                // an existing entry jumps to 99, which is well past the threshold of five.
                _invalidUsernameFailureCounts.AddOrUpdate( username, 1, ( key, value ) => 99 );
            }

            public void Increment( string username )
            {
                _invalidUsernameFailureCounts.AddOrUpdate( username, 1, ( key, value ) => value + 1 );
            }

            /// <summary>
            /// Empty usernames are never locked. A known login's stored count takes precedence over
            /// the in-memory count, so in-memory increments for an existing account are ignored.
            /// </summary>
            public bool IsLocked( string userName, UserLogin login )
            {
                if( String.IsNullOrEmpty( userName ) )
                {
                    return false;
                }

                if( login != null )
                {
                    return login.FailedLoginAttempts >= 5;
                }

                int value;
                if( _invalidUsernameFailureCounts.TryGetValue( userName, out value ) )
                {
                    return value >= 5;
                }

                return false;
            }

            /// <summary>
            /// This clears the count for every username at once, unlocking all unknown-username
            /// lockouts.
            /// </summary>
            internal void Reset()
            {
                _invalidUsernameFailureCounts.Clear();
            }
        }
    }
}
