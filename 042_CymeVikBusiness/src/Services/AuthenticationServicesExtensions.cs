namespace CymeVik.Business.Services
{
    using Security;
    using CymeVik.Common.Core.Enums;
    using CymeVik.Data.Core;
    using CymeVik.Business.UserNS;
    using CymeVik.Business.Services.Locator;

    public static class AuthenticationServicesExtensions
    {

        /// <summary>
        /// Gets the login results for the user with the given ID.
        /// </summary>
        public static LoginResult GetLoginResult(this IAuthenticationServices service, int userId, bool activeUsersOnly = true)
        {
            // The lookup honours activeUsersOnly, so with the default an inactive user counts as
            // not found and throws here.
            var userLogin = service.GetUserLogin(userId: userId, username: null, activeUsersOnly: activeUsersOnly);
            if (userLogin == null)
            {
                throw new System.Exception("User not found");
            }

            var result = CreateLoginResult(userLogin);

            return result;
        }

        /// <summary>
        /// Authorization runs only when the login has no error; later checks depend on the roles it
        /// fills in.
        /// </summary>
        private static LoginResult CreateLoginResult(UserLogin userLogin)
        {
            var result = new LoginResult(userLogin.Username, userLogin);

            // Authenticate the user
            if (result.LoginError == LoginError.None)
            {
                // Authorize the user
                ServiceLocator<IAuthenticationServices>.Instance.AuthorizeLoginResult(result);

                // Check to see if the Investigator has a Project Role
                if ((result.UserType == UserType.Investigator) && (result.ProjectRoles.Count == 0))
                {
                    // An investigator with no project role is reported as not found, so a valid
                    // login gives no access without a role.
                    result.LoginError = LoginError.UsernameNotFound;
                }
            }

            return result;
        }

    }
}
