/*
 * Turns login fields from a form into a SqlLoginContext.
 */
using CymeVik.Common.Core.Db;
using CymeVik.Web.UI.Core;

namespace CymeVik.Web.App._mvc.Models.SystemConfiguration
{
    public class SqlLoginContextModel
    {
        public bool IsWindowsCredentials { get; set; }

        public virtual string Password { get; set; }

        /// <summary>
        /// When UseWindowsAdminCredentials is set, the entered Username, Password and
        /// IsWindowsCredentials are ignored. The Windows administrator credentials from
        /// SecurityUtils are used instead, with the flag forced to true. Otherwise the three
        /// entered values pass through unchanged. A new object is built on every read.
        /// </summary>
        public SqlLoginContext SqlLoginContext
        {
            get
            {
                if (UseWindowsAdminCredentials)
                {
                    var loginContext = SecurityUtils.GetWindowsAdministratorCredentialsLoginContext();
                    return new SqlLoginContext(loginContext.Username, loginContext.Password, true);
                }

                return new SqlLoginContext(Username, Password, IsWindowsCredentials);
            }
        }

        public virtual string Username { get; set; }

        public bool UseWindowsAdminCredentials { get; set; }
    }
}
