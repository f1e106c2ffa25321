/*
 * Gives instance-based access to the current user: the login is read through a newly created
 * SessionManager on each read, and the username comes from the HttpContext identity.
 */
using CymeVik.Business.Security;
using CymeVik.Web.UI.Utils;
using System.Web;

namespace CymeVik.Web.UI.Core
{
	public class Env2
	{
		public static Env2 Instance = new Env2();

		public virtual string Username { get { return HttpContext.Current.User.Identity.Name; } }
		
		public int CustomerId { get { return LoginResult.CustomerId; } }
		
		public LoginResult LoginResult { get { return new SessionManager().AuthorizationContext.LoginResult; } }
		
		public int UserId { get { return LoginResult.UserId; } }

		public int? UsersSubjectId { get { return LoginResult.UsersSubjectId; } }
	}
}
