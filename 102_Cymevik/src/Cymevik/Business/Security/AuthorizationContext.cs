/*
 * Holds a user's LoginResult and answers authorization questions from it: which projects the user
 * can reach for a role, and whether a requested URL is allowed. A flat list of upper-cased role
 * codes is built from the login's system roles and from every project's role-site rows. HasAccess
 * matches the first folder of an app-relative URL against that list by prefix. The list must be
 * rebuilt whenever the project dictionary is replaced, which ResetProjectsFromDatabase does;
 * RefreshProjectFromDatabase swaps one project and leaves the list as it is. URL handling reads
 * HttpContext.Current, so those methods need a live web request.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Web;
using CymeVik.Business.Projects;
using CymeVik.Common.Core.Configuration;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Common.Core.License;
using CymeVik.Data.Xsd;

namespace CymeVik.Business.Security
{
	public class AuthorizationContext
	{	
		public const string DEVELOPMENT_LOGIN = "demoAdmin";
		private const string DEVELOPMENT_PASSWORD = "pw";	
		private const int SUPERUSER_ID = 1;

		#region Constructors
		/// <summary>
		/// With security switched off, logs in as the fixed development account and builds its
		/// roles. With security on, no login result is held: IsLoggedIn is false, UserId is
		/// int.MinValue, and properties that read the login result without a null check throw.
		/// </summary>
		public AuthorizationContext()
		{	
			if (!CymeVikWebConfigPropertiesFactory.GetApplicationInstance().IsSecurityOn)
			{
				LoginResult loginResult = SecurityManager.GetLoginInformation(DEVELOPMENT_LOGIN, DEVELOPMENT_PASSWORD); 
				_loginResult = loginResult;
				PopulateRoleCodeList();
			}							
		}

		public AuthorizationContext(LoginResult loginResult)
		{
			_loginResult = loginResult;
			PopulateRoleCodeList();
		}
		#endregion

		#region Properties
		public int CustomerId
		{
			get { return _loginResult.CustomerId; }
		}

		public CymeVikLicense CustomerLicense
		{
			get { return _loginResult.CustomerLicense; }
		}

		public int DaysPasswordIsValid
		{
			get { return _loginResult.DaysPasswordIsValid; }
		}

		public int FailedLoginAttemptsAllowed
		{
			get { return _loginResult.FailedLoginAttemptsAllowed; }
		}

		public string HashedPassword
		{
			get { return _loginResult.HashedPassword; }
		}

		public bool HideInaccessibleUniversalVariables
		{
			get { return _loginResult.HideInaccessibleUniversalVariables; }
		}

		public Boolean IsLoggedIn
		{
			get { return _loginResult != null && _loginResult.IsLoggedIn; }
		}

		public string LoginName
		{
			get
			{
				if (_loginResult != null)
				{
					return _loginResult.LoginName;
				}
				return "";
			}
		}

		public int MinimumPasswordLength
		{
			get { return _loginResult.MinimumPasswordLength; }
		}

		public int PasswordNonRepeatCount
		{
			get { return _loginResult.PasswordNonRepeatCount; }
		}

		public IDictionary Projects
		{
			get
			{
				if (_loginResult != null)
				{
					return _loginResult.Projects;
				}
				return new Hashtable();
			}
		}

		public string UserEmail
		{
			get { return _loginResult.UserEmail; }
		}

		public int UserId
		{
			get
			{
				if (_loginResult != null)
				{
					return _loginResult.UserId;
				}
				return int.MinValue;
			}
		}

		public SqlInt32 UsersSubjectId
		{
			get
			{
				if (_loginResult != null)
				{
					return _loginResult.UsersSubjectId;
				}
				return SqlInt32.Null;
			}
		}

		public UserType UserType
		{
			get
			{
				if (_loginResult != null)
				{
					return _loginResult.UserType;
				}
				return UserType.NoUserType;
			}
		}
		#endregion

		/// <summary>
		/// Returns the projects in which DoesRoleExist reports the role. An empty project
		/// dictionary gives an empty list.
		/// </summary>
		public ArrayList GetProjectListByRole(UserRoleEnum role)
		{
			ArrayList projectValues = new ArrayList();

			foreach (ProjectValue projectValue in Projects.Values)
			{
				if (projectValue.DoesRoleExist(role))
				{
					projectValues.Add(projectValue);
				}
			}

			return projectValues;
		}

		public ArrayList GetProjectListByUrl(string url)
		{
			string rolecode = GetRoleCodeFromUrl(url);
			UserRoleEnum userRole = UserRoleEnum.GetRoleFromCode(rolecode);
			return GetProjectListByRole(userRole);
		}

		/// <summary>
		/// Upper-cases the URL, strips the application path, and returns the text before the first
		/// slash. Example: with application path /App, /app/Admin/List.aspx becomes ADMIN/LIST.ASPX
		/// and yields ADMIN. If no slash is left, IndexOf gives -1 and Substring throws.
		/// </summary>
		public string GetRoleCodeFromUrl(string url)
		{
			string upperCaseUrl = url.ToUpper();
			upperCaseUrl = RemoveWebPathFromUrl(upperCaseUrl);

			int folderEnd = upperCaseUrl.IndexOf("/");

			return upperCaseUrl.Substring(0, folderEnd);
		}

		/// <summary>
		/// The checks run in order: the superuser id bypasses everything, then security being off
		/// allows all, then a null URL is refused. A /MOBILE/ segment is collapsed so mobile pages
		/// are checked as their desktop paths. Without a login, UserId is int.MinValue and never
		/// matches the superuser id.
		/// </summary>
		public Boolean HasAccess(string url)	
		{
			//is super user
			if (UserId == SUPERUSER_ID)
				return true;

			Boolean securityOn = CymeVikWebConfigPropertiesFactory.GetApplicationInstance().IsSecurityOn;
			if (!securityOn)
				return true;

			if (url == null)
				return false;

			string upperCaseUrl = url.ToUpper();
			upperCaseUrl = upperCaseUrl.Replace("/MOBILE/", "/");
			if (IsUnsecuredPage(upperCaseUrl))
				return true;

			upperCaseUrl = RemoveWebPathFromUrl(upperCaseUrl);

			return HasRole(upperCaseUrl);
		}
		
		/// <summary>
		/// Builds a DataTable.Select filter such as SiteId=5 AND RoleCode='X' and grants access
		/// only when exactly one row matches. Zero rows and duplicate rows both give false.
		/// </summary>
		public Boolean HasAccessToSiteAndRole(ProjectValue projectValue, int siteId, UserRoleEnum role)
		{
			string filter = "{0}={1} AND {2}='{3}'";
			filter = string.Format(filter,
						"SiteId",
						siteId,
						"RoleCode",
						role.Code);
			System.Data.DataRow[] userRoleProjectSites = projectValue.UserRoleProjectSiteDataSet.UserRoleProjectSite.Select(filter);
			return (userRoleProjectSites.Length == 1);
		}

		public Boolean HasRole(UserRoleEnum roleToCheck)
		{
			return (HasRole(roleToCheck.Code));
		}

		public void ResetProjectsFromDatabase()
		{
			// Roles are repopulated because _userRoles is derived from the dictionary that was
			// just replaced.
			_loginResult.Projects = ProjectManager.GetProjectsForUser(CustomerId, UserId, UserType, UsersSubjectId);
			PopulateRoleCodeList();
		}

		#region Private methods
		/// <summary>
		/// Matches by prefix: a stored code ABC grants both ABC/PAGE.ASPX and ABCD. The stored
		/// codes are already upper-cased.
		/// </summary>
		private Boolean HasRole(string roleToCheck)
		{
			foreach (string roleCode in _userRoles)
			{
				if (roleToCheck.ToUpper().StartsWith(roleCode))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Static, and reads HttpContext.Current, so it needs a request. The first group matches by
		/// prefix under the application path. default.aspx must match exactly, and the mobile
		/// prefix is checked without the application path.
		/// </summary>
		public static bool IsUnsecuredPage(string url)
		{
			url = url.ToUpper();
			string appPath  = HttpContext.Current.Request.ApplicationPath;
			
			if (url.StartsWith((appPath + "/WebServices").ToUpper()) 
				|| url.StartsWith((appPath + "/Insecure").ToUpper())
				|| url.StartsWith((appPath + "/Help").ToUpper())
				|| url.StartsWith((appPath + "/RadControls").ToUpper())
				|| url.StartsWith((appPath + "/WebResource.axd").ToUpper())
				|| url.StartsWith((appPath + "/CuteSoft_Client").ToUpper()))
			{
				return true;
			}

			string defaultAspx = appPath + "/default.aspx";
			string controlsDirectory = appPath + "/Controls/";
			
			string home = (appPath + "/Home").ToUpper();
			string security = (appPath + "/Security/").ToUpper();
			string userUpdate = (appPath + "/SystemSetup/UserManagement/UserUpdate.aspx").ToUpper();
			string quickHelp = (appPath + "/QuickHelp").ToUpper();
			string mobile = "/CYMEVIK.WEB.MOBILE";
			string subjectHome = (appPath + "/SubjectHome").ToUpper();

			if ((url.Equals((defaultAspx).ToUpper()) || url.StartsWith(controlsDirectory.ToUpper()) || url.StartsWith(home) || url.StartsWith(quickHelp) || url.StartsWith(security) || url.StartsWith(subjectHome) || url.StartsWith(mobile) || url.StartsWith(userUpdate)))
			{
				return true;
			}
	
			return false;
		}

		public ProjectValue RefreshProjectFromDatabase(int projectId)
		{
			ProjectValue updatedProject =
				ProjectManager.GetProjectValueForUser(CustomerId, UserId, projectId);
			// A lost project is removed from the cached list before the exception.
			if (updatedProject == null)
			{
				Projects.Remove(projectId);
				throw new CymeVikException(ExceptionErrorType.Concurrency, "You no longer have access to this project");
			}
			Projects[projectId] = updatedProject;
			return updatedProject;
		}

		/// <summary>
		/// Cuts the application path and the slash after it by length alone, so case does not
		/// matter. Example: /App gives 4 + 1 = 5, so /APP/ADMIN/X.ASPX becomes ADMIN/X.ASPX. A root
		/// path / trims to empty, so only the leading slash is cut.
		/// </summary>
		private string RemoveWebPathFromUrl(string url)
		{
			string appPath  = HttpContext.Current.Request.ApplicationPath;
			int startOfAppPath = appPath.TrimEnd('/').Length + 1;
			return url.Substring(startOfAppPath);
		}

		/// <summary>
		/// Subject-project users and a null dictionary end with an empty list, so HasRole fails for
		/// them. Project role codes are added once each, while system codes are added as given,
		/// duplicates included.
		/// </summary>
		private void PopulateRoleCodeList()
		{
			_userRoles.Clear();
			
			if (Projects == null || UserType == UserType.SubjectProject)
				return;

			foreach (string s in _loginResult.SystemRoleCodes)
			{
				_userRoles.Add(s.ToUpper());
			}

			foreach (ProjectValue projectValue in Projects.Values)
			{
				foreach (UserRoleProjectSiteDataSet.UserRoleProjectSiteRow roleRow in projectValue.UserRoleProjectSiteDataSet.UserRoleProjectSite)
				{
					string roleCode = roleRow.RoleCode.ToUpper();
					if (!_userRoles.Contains(roleCode))
					{
						_userRoles.Add(roleCode);
					}
				}
			}
		}

		#endregion

		private readonly IList _userRoles = new ArrayList();
		private LoginResult _loginResult;
	}
}
