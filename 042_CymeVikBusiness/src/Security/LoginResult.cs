/*
 * Describes the outcome of a login attempt for one user. Identity fields such as customer, user
 * id, email and hashed password come from the wrapped UserLogin, and some setters write through to
 * it. The caller fills in the role lists and per-project roles, which HasRoleForAnyProject then
 * searches. Login success, password expiry and the date format are derived on read from the error
 * value and the customer cache.
 */
using System.Collections.Generic;
using CymeVik.Business.Customers;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.UserNS;
using CymeVik.Common.Core.Enums;
using CymeVik.Core.Caches;

namespace CymeVik.Business.Security
{
	public sealed class LoginResult
	{
		private string _username;
		private string _usersDateFormat;
		private readonly UserLogin _userLogin;

		public int CustomerId
		{
			get {
				return _userLogin.CustomerId;
			}
		}

		public string UsersDateFormat
		{
			get {
				if (_usersDateFormat == null)
				{
					var customer = CustomerCache.GetValue(CustomerId);
					_usersDateFormat = customer.DefaultDateFormat ?? "";
				}
				return _usersDateFormat;
			}
			set {
				_usersDateFormat = value;
			}
		}

		public IList<int> GlobalRoleIds { get; set; }

		public string HashedPassword
		{
			get { return _userLogin.HashedPassword; }
		}

		public bool IsLoggedIn
		{
			get {
				// _loginError starts as None, so a new result counts as logged in until an error
				// is assigned.
				return LoginError == LoginError.None;
			}
		}

		public bool IsPasswordExpired
		{
			get {
				// Read from the customer cache on every call, and a negative limit means the
				// password never expires. With 90 valid days, a change 91 whole days ago gives 91
				// > 90, so true; 90 days and some hours truncates to 90, so false. Local time is
				// used.
				var validDays = CustomerCache.GetValue(CustomerId).DaysPasswordIsValid;
				if (validDays >= 0)
				{

					var lastChanged = _userLogin.LastPasswordChangeDate;
					var diffDays = (System.DateTime.Now - lastChanged).Days;
					if (diffDays > validDays)
					{
						return true;
					}
				}

				return false;
			}
		}

		public bool IsUserAssignedToAnyWorkspace { get; set; }

		public LoginError LoginError
		{
			get {
				return _loginError;
			}
			set {
				_loginError = value;
			}
		}

		public ICollection<int> GetProjectIds()
		{
			// Returns the dictionary's own key collection, so ProjectRoles must be set.
			return ProjectRoles.Keys;
		}

		public UserLogin UserLogin {
			get { return _userLogin; }
		}

		public string Username
		{
			get {
				return _username;
			}
			set {
				_username = value;
			}
		}

		public IDictionary<int, ProjectRoles> ProjectRoles { get; set; }
		public IList<int> SystemRoleIds { get; set; }
		public string UserEmailAddress
		{
			get { return _userLogin.UserEmailAddress; }
		}
		public int UserId
		{
			get { return _userLogin.UserId; }
		}

		public int? UsersSubjectId
		{
			get { return _userLogin.UsersSubjectId; }
			set { _userLogin.UsersSubjectId = value; }
		}

		public UserType UserType
		{
			get { return _userLogin.UserType; }
			set { _userLogin.UserType = value; }
		}

		private LoginError _loginError = LoginError.None;

		/// <summary>
		/// With no login given, an empty UserLogin is created so the pass-through properties have
		/// something to read.
		/// </summary>
		public LoginResult(UserLogin userLogin = null)
		{
			_username = "";
			_userLogin = userLogin ?? new UserLogin();
		}

		public LoginResult(string username, UserLogin userLogin)
		{
			_username = username;
			_userLogin = userLogin;
		}

		/// <summary>
		/// Global and system roles are looked up in GlobalRoleIds and SystemRoleIds, which must be
		/// set for those types; project and site roles are searched across every project's roles,
		/// and any other role type returns false.
		/// </summary>
		public bool HasRoleForAnyProject(SystemRole role)
		{
			//will return true if for a given SystemRole, this user is assigned the role on any project or all projects
			if (role == null)
				return true;
			if (role.RoleType == RoleType.Global)
				return GlobalRoleIds.Contains(role.RoleId);
			if (role.RoleType == RoleType.SystemRole)
				return SystemRoleIds.Contains(role.RoleId);
			if (ProjectRoles == null)
				return false;
			if (role.RoleType == RoleType.Project || role.RoleType == RoleType.Site)
			{
				foreach (var proj in ProjectRoles.Values)
				{
					if (HasProjectRole(role, proj))
					{
						return true;
					}
				}
			}
			return false;
		}

		private static bool HasProjectRole(SystemRole role, ProjectRoles project)
		{
			// The second test uses reference identity, so only the shared SubjectManagement
			// instance also matches Subject_Core.
			return project.HasRole(role.UserRole)
				||
				(ReferenceEquals(role, SystemRole.SubjectManagement) && project.HasRole(UserRole.Subject_Core)); //alias for backward compat
		}
	}
}
