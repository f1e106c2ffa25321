/*
 * Manages portal sign-in state across the auth cookie, the ASP.NET session and the stored session
 * record. Signing in saves a new cookie and drops any cached authorization context. It then calls
 * UpdateLogoutTime, which rebuilds the context from the cookie and resets the session record's
 * remaining seconds. Sign-out deletes the session record, removes the cookie and runs the shared
 * logout. The static Instance can be replaced internally and the public methods other than
 * UpdateLogoutTime are virtual, so another implementation can stand in.
 */
using System.Web;
using CymeVik.Business.Config;
using CymeVik.Business.Customers;
using CymeVik.Business.Portals;
using CymeVik.Business.Security;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.Sessions;
using CymeVik.Business.UserNS;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Validation;
using CymeVik.Data.Core;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Utils;

namespace CymeVik.Web.UI.CustomPortal
{
	public class PortalAuthentication
	{
		private static PortalAuthentication _instance = new PortalAuthentication();
		public static PortalAuthentication Instance
		{
			get { return _instance; }
			internal set { _instance = value; }
		}

		public virtual void SetAuthCookie(LoginAttempt attempt)
		{
			var cookie = PortalAuthenticationCookie.Create(attempt);
			cookie.Save();
			// The context is removed before UpdateLogoutTime is called, so that method finds none
			// and creates a fresh one from the new cookie's user info.
			HttpContext.Current.Session.Remove(SessionManager.AuthorizationContextKey);
			UpdateLogoutTime(cookie, attempt.SubjectLoginResult.UserLogin.UserEmailAddress);
		}

		/// <summary>
		/// Sets the auth username. Needed when user resets their username
		/// </summary>
		/// <param name="userName"></param>
		public virtual void SetAuthUsername(string userName)
		{
			var cookie = PortalAuthenticationCookie.FromCurrentRequest();
			if (cookie.UserInfo == null) { return; }
			cookie.UserInfo.Username = userName;
			cookie.Save();
			// Needs the session context made at sign-in.
			GetAuthorizationContext().Username = userName;
		}

		public virtual void SignOut()
		{
			var cookie = PortalAuthenticationCookie.FromCurrentRequest();
			if (cookie.UserInfo != null)
			{
				ServiceLocator<ISessionServices>.Instance.Delete(cookie.UserInfo.SessionId);
			}
			cookie.Remove();
			SecurityUtils.PerformLogout(false);
		}

		public void UpdateLogoutTime(PortalAuthenticationCookie cookie, string emailAddress, int remainingSeconds = -1)
		{
			// Any negative value, including the default -1, means the full configured timeout; for
			// example, TimeoutMinutes 20 gives 1200 seconds.
			remainingSeconds = remainingSeconds < -0.9 ? ApplicationContext.CymeVikDbSettings.TimeoutMinutes*60 : remainingSeconds;

			if (cookie.UserInfo == null) { return; }

			// update session context
			var sessionContext = GetAuthorizationContext();
			// An existing context is kept as it is, so a context is built with the given email
			// only when none is stored in the session.
			if (sessionContext == null)
			{
				HttpContext.Current.Session[SessionManager.AuthorizationContextKey] = new PortalAuthenticationContext(cookie.UserInfo, emailAddress);
			}

			// update session info
			var session = ServiceLocator<ISessionServices>.Instance.Get(cookie.UserInfo.SessionId);
			session.RemainingSeconds = remainingSeconds;
			ServiceLocator<ISessionServices>.Instance.UpdateLegacy(session);
		}

		private IAuthorizationContext GetAuthorizationContext()
		{
			return (IAuthorizationContext)HttpContext.Current.Session[SessionManager.AuthorizationContextKey];
		}
	}

	public class PortalAuthenticationContext: IAuthorizationContext
	{
		public PortalAuthenticationContext(CustomPortalAuthenticatedUserInfo userInfo, string email)
		{
			CustomerId = userInfo.CustomerId;
			UserId = userInfo.UserId;
			// UserInfo stores a missing subject as -1, so UsersSubjectId is -1 rather than null
			// when it is built here.
			UsersSubjectId = userInfo.SubjectId;
			Username = userInfo.Username;
			UserEmail = email;
		}

		public bool IsWindowsAdminContext
		{
			get { return false; }
		}

		public int UserId { get; private set; }
		public int? UsersSubjectId { get; private set; }
		public int CustomerId { get; private set; }

		public string Username { get; set; }
		public string UserEmail { get; private set; }
	}
}
