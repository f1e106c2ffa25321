/*
 * Holds SQL Server login settings that are set once in the constructor: a user name, a password
 * and a flag choosing Windows authentication.
 */
namespace CymeVik.Common.Core.Db
{
    public class SqlAuthorizationContext
    {
        public string Username { get; private set;  }
        public string Password { get; private set; }
        public bool UseWindowsAuthentication { get; private set; }

        public SqlAuthorizationContext(string username, string password, bool useWindowsAuthentication)
        {
            Username = username;
            Password = password;
            UseWindowsAuthentication = useWindowsAuthentication;
        }
    }
}
