/*
 * Principal that keeps the supplied credentials and is built on a fixed session and a
 * username-only security context; CymeVikAuthorization.IsAuthorized passes it for every URL.
 */
using CymeVik.Business.Security;
using CymeVik.Business.Sessions;

namespace CymeVik.Web.UI.Security
{
	public class WindowsAdminPrincipal : CymeVikPrincipal
	{
		public string Username { get; private set; }
		public string Password { get; private set; }

		public WindowsAdminPrincipal(string username, string password)
			: base(new Session(0, int.MaxValue, -1, null, System.DateTime.Now, 30, System.DateTime.MaxValue, System.DateTime.Now, "127.0.0.1", null, null), new UserSecurityContext(username))
		{
			Username = username;
			Password = password;
		}
	}
}
