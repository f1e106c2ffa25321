using System;
using CymeVik.Common.Core.Applications;

namespace CymeVik.Common.Core
{
	public class LoginCredentials
	{
		private string _domain;
		private bool _isWindowsCredentials;
		private string _password;
		private string _username;

		public string Domain
		{
			get { return _domain; }
		}

		public string DomainAndUserName
		{
			get
			{
				if (!String.IsNullOrEmpty(_domain))
				{
					return _domain + "\\" + Username;
				}
				return Username;
			}
		}

		public bool IsSaAccount
		{
			get
			{
				// Only non-Windows logins can count as sa; the comparison ignores case, and a null
				// Username throws.
				if (!IsWindowsCredentials && Username.ToLower() == "sa")
				{
					return true;
				}
				return false;
			}
		}

		public bool IsWindowsCredentials
		{
			get { return _isWindowsCredentials; }
		}

		public string Password
		{
			get { return _password; }
		}

		public string Username
		{
			get { return _username; }
		}

		public LoginCredentials(string username, string password, string connectionString)
		{
			var csm = new SqlServerConnectionStringManager(connectionString);
			// With integrated security the username and password passed in are kept instead of the
			// connection string's. Otherwise a connection-string user id that contains a backslash
			// is treated as Windows credentials.
			if (csm.IntegratedSecurity)
			{
				Initialize(username, password, csm.IntegratedSecurity);
				return;
			}
			if (csm.UserId.IndexOf("\\") != -1)
			{
				Initialize(csm.UserId, csm.Password, true);
				return;
			}
			Initialize(csm.UserId, csm.Password, false);
		}

		public LoginCredentials(string username, string password, bool isWindowsCredentials)
		{
			Initialize(username, password, isWindowsCredentials);
		}

		private void Initialize(string username, string password, bool isWindowsCredentials)
		{
			string domain = null;
			if (username.Contains("\\"))
			{
				// Only the first two parts are kept, so a\b\c gives domain a and user b.
				string[] parts = username.Split("\\".ToCharArray());
				domain = parts[0];
				username = parts[1];
			}
			_username = username;
			_password = password;
			_domain = domain;
			_isWindowsCredentials = isWindowsCredentials;
		}
	}
}
