using CymeVik.Common.Core.Enums;
using System.Collections.Generic;
using CymeVik.Business.Sessions;
using CymeVik.Business.UserNS;
using CymeVik.Common.Core.Errors;

namespace CymeVik.Business.Security {

	/// <summary>
	/// Holds the intermediate result of an attempt to log in, up until the point that we decide what "user" the 
	/// authentication is for, which is then stored in the result (via class  <see cref="LoginResult"/>.
	/// </summary>
	public class LoginAttempt {
		/// <summary>
		/// This property and the ones that read through UserLogin throw if UserLogin is null.
		/// </summary>
		public bool IsVerified => UserLogin.IsVerified;
		public ICollection<CymeVikError> Errors { get; set; }
		public LoginResult LoginResult { get; }
		public LoginResultReason LoginResultReason { get; }
		private LoginResult _subjectLoginResult;      // Sometimes we have a diff login result for the CRF Site login vs. a regular Site login.
		public LoginResult SubjectLoginResult {
			get => _subjectLoginResult ?? LoginResult; // If it's not explicitly set (i.e. if it's null), just return the LoginResult
			private set => _subjectLoginResult = value;
		}
		public string PendingAuthenticationCode { get; set; }
		public Session Session { get; }
		public UserLogin UserLogin { get; }
		/// <summary>
		/// A null error collection or an empty one both count as success.
		/// </summary>
		public bool Success => Errors == null || Errors.Count == 0;
		public int? UserId => UserLogin.UserId;
		public string Username => UserLogin.Username;
		public UserType UserType => UserLogin.UserType;

		public LoginAttempt(UserLogin userLogin, LoginResult loginResult, LoginResult subjectLoginResult, LoginResultReason resultReason, Session session) {
			UserLogin = userLogin;
			LoginResult = loginResult;
			SubjectLoginResult = subjectLoginResult;
			LoginResultReason = resultReason;
			Session = session;
			Errors = null;
		}

		/// <summary>
		/// This overload sets no LoginResult, so both LoginResult and SubjectLoginResult stay null.
		/// </summary>
		public LoginAttempt(UserLogin userLogin, LoginResultReason resultReason, params CymeVikError[] errors) {
			UserLogin = userLogin;
			LoginResultReason = resultReason;
			Errors = errors;
		}
		/// <summary>
		/// Passing null for subjectLoginResult makes SubjectLoginResult fall back to loginResult.
		/// </summary>
		public LoginAttempt(UserLogin userLogin, LoginResult loginResult, LoginResult subjectLoginResult, LoginResultReason resultReason, params CymeVikError[] errors) {
			UserLogin = userLogin;
			LoginResult = loginResult;
			SubjectLoginResult = subjectLoginResult;
			LoginResultReason = resultReason;
			Errors = errors;
		}
	}
}
