/*
 * Pairs a URL regex with a role and tests URLs against it unanchored and ignoring case, so the
 * pattern may match anywhere in the URL; ToString gives "pattern - role".
 */
using System;
using System.Text.RegularExpressions;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Web.UI.Security
{
	public class UrlRoleMapping
	{
		private readonly UserRole _role;
		private readonly String _url;

		public UserRole Role
		{
			get { return _role; }
		}

		public String Url
		{
			get { return _url; }
		}

		public UrlRoleMapping(String url, UserRole role)
		{
			_url = url;
			_role = role;
		}

		public static bool DoesMatch(String regexPattern, String url)
		{
			return Regex.IsMatch(url, regexPattern, RegexOptions.IgnoreCase);
		}

		public override String ToString()
		{
			return Url + " - " + Role;
		}

		public bool Matches(String url)
		{
			return DoesMatch(_url, url);
		}
	}
}
