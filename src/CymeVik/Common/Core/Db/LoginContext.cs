/*
 * Username and password pair, set after construction or given together to the constructor.
 */
namespace CymeVik.Common.Core.Db
{
    public class LoginContext
    {
        public string Password { get; set; }
        public string Username { get; set; }

        public LoginContext() { }

        public LoginContext(string username, string password)
        {
            Username = username;
            Password = password;
        }
    }
}
