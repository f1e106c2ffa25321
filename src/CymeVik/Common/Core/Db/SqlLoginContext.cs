/*
 * Login credentials for SQL work, with a flag choosing Windows impersonation plus integrated
 * security over a SQL Server login.
 */
namespace CymeVik.Common.Core.Db
{
    public class SqlLoginContext : LoginContext
    {
        public SqlLoginContext()
        {
        }

        public SqlLoginContext(string username, string password, bool isWindowsCredentials)
            : base(username, password)
        {
            IsWindowsCredentials = isWindowsCredentials;
        }

        public bool IsWindowsCredentials { get; set; }
    }
}
