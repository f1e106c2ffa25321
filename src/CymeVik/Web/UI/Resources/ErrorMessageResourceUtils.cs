using CymeVik.Business.Security;

namespace CymeVik.Web.UI.Resources
{
    /// <summary>
    /// Provides access to resources for error messages.  
    /// </summary>
    public static class ErrorMessageResourceUtils
    {
        /// <summary>
        /// Gets the resource key for the specified login error, or null if it has none.
        /// </summary>
        public static string GetResourceKey(LoginError error)
        {
            string key = null;
            // Login errors not listed here return null, meaning there is no message key.
            switch (error)
            {
                case LoginError.LoginNameNotFound:
                    key = "InvalidUsername";
                    break;

                case LoginError.InvalidPassword:
                    key = "InvalidPassword";
                    break;

                case LoginError.TooManyFailedAttempts:
                    key = "TooManyFailedAttempts";
                    break;
            }

            return key;
        }
    }
}
