/*
 * Holds a username and password pair, set through properties or the two-argument constructor.
 */
namespace CymeVik.Common.Core.Db
{
  public class LoginContext
  {
    public string Password { get; set; }
    public string Username { get; set; }

    public LoginContext()
    {
    }
    public LoginContext(string username, string password)
    {
      Username = username;
      Password = password;
    }
  }
}
