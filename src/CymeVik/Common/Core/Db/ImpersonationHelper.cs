using System;
using System.Runtime.InteropServices;
using System.Security.Principal;
using CymeVik.Common.Core.Errors;

namespace CymeVik.Common.Core.Db
{
    /// <summary>
    /// Runs the current thread as a Windows account that must be a local administrator, until
    /// Unimpersonate is called. The user name may carry its domain as "DOMAIN\user".
    /// </summary>
    public class ImpersonationHelper
    {
        private const int LogonInteractive = 2;
        private const int LogonProviderDefault = 0;
        private const int ErrorLogonFailure = 1326;
        private const int ErrorCallNotImplemented = 120;

        private readonly string _username;
        private readonly string _password;
        private WindowsImpersonationContext _context;

        public ImpersonationHelper(string username, string password)
        {
            _username = username;
            _password = password;
        }

        /// <summary>
        /// Returns null when the thread now runs as the account, else the error that stopped it.
        /// </summary>
        public CymeVikError Impersonate()
        {
            WindowsIdentity identity;
            CymeVikError error = LogOn(out identity);
            if (error == null)
            {
                _context = identity.Impersonate();
            }
            return error;
        }

        /// <summary>
        /// As Impersonate, for an account that must also be a local administrator.
        /// </summary>
        public CymeVikError ImpersonateLocalAdministrator()
        {
            WindowsIdentity identity;
            CymeVikError error = LogOn(out identity);
            if (error != null)
            {
                return error;
            }

            if (!new WindowsPrincipal(identity).IsInRole(WindowsBuiltInRole.Administrator))
            {
                return ErrorDefinition.SystemConfiguration.UserNotWindowsAdmin.ToError();
            }

            _context = identity.Impersonate();
            return null;
        }

        private CymeVikError LogOn(out WindowsIdentity identity)
        {
            identity = null;
            string domain = ".";
            string user = _username;
            int slash = user.IndexOf('\\');
            if (slash >= 0)
            {
                domain = user.Substring(0, slash);
                user = user.Substring(slash + 1);
            }

            IntPtr token;
            try
            {
                if (!LogonUser(user, domain, _password, LogonInteractive, LogonProviderDefault, out token))
                {
                    int errorCode = Marshal.GetLastWin32Error();
                    return errorCode == ErrorLogonFailure
                        ? ErrorDefinition.SystemConfiguration.InvalidWindowsCredentials.ToError()
                        : ErrorDefinition.SystemConfiguration.WindowsLoginFailed.ToError(errorCode);
                }
            }
            catch (DllNotFoundException)
            {
                // No Windows logon service on this system.
                return ErrorDefinition.SystemConfiguration.WindowsLoginFailed.ToError(ErrorCallNotImplemented);
            }

            identity = new WindowsIdentity(token);
            return null;
        }

        public void Unimpersonate()
        {
            if (_context != null)
            {
                _context.Undo();
                _context = null;
            }
        }

        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern bool LogonUser(string username, string domain, string password, int logonType, int logonProvider, out IntPtr token);
    }
}
