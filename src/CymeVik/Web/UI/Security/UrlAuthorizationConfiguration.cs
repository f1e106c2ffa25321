/*
 * Stores three rule sets (secure roots, exclusions and required roles per pattern) and answers
 * authorization questions after turning each URL into an application-relative "~/..." form. A URL
 * passes when it lies outside every secure root, is excluded, or matches a role pattern that the
 * user's assignments satisfy; callers must add secure roots before the role patterns under them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Security;

namespace CymeVik.Web.UI.Security
{
	public class UrlAuthorizationConfiguration
	{
		private readonly IList<string> _excluded = new List<string>();

		private readonly IDictionary<string, IList<UserRole>> _requiredRole =
			new Dictionary<string, IList<UserRole>>();

		private readonly IList<string> _securePaths = new List<string>();

		public void Exclude(String urlRegex)
		{
			_excluded.Add(urlRegex);
		}

		public static string GetComparableUrl(string applicationPath, string url)
		{
			string newUrl = GetRelative(url);
			newUrl = ReplaceApplicationPathWithTilde(applicationPath, newUrl);
			return newUrl;
		}

		public bool IsAuthorized(string applicationPath, String url, IEnumerable<UserRoleAssignment> userRoleAssignments = null)
		{
			String newUrl = GetComparableUrl(applicationPath, url);

			// Open by default: the role table is consulted only for secure, non-excluded URLs, and
			// a null assignment list never satisfies it.
			if (!IsSecurePath(newUrl) || IsExcluded(newUrl) || HasRole(userRoleAssignments, newUrl))
			{
				return true;
			}

			return false;
		}

		public bool IsPublic(string applicationPath, string url)
		{
			return IsAuthorized(applicationPath, url);
		}

		public virtual void RequireRole(string urlRegex, UserRole role)
		{
			// The pattern text itself is matched against the secure roots, so "~/mvc/.*" passes
			// through the root "~/mvc/.*", while a pattern outside all roots throws.
			if (!IsSecurePath(urlRegex))
			{
				throw new Exception("The base path for this URL is not required: " + urlRegex);
			}

			if (!_requiredRole.ContainsKey(urlRegex))
			{
				_requiredRole.Add(urlRegex, new List<UserRole>());
			}

			_requiredRole[urlRegex].Add(role);
		}

		public void SecurePath(string urlRegex)
		{
			_securePaths.Add(urlRegex);
		}

		private static string GetRelative(string url)
		{
			// Absolute URLs are cut down to path and query; relative ones pass through unchanged.
			if (url.Contains("://"))
			{
				Uri uri = new Uri(url);
				// path and query doesn't include the fragment
				return uri.PathAndQuery;
			}
			return url;
		}

		private bool HasRole(IEnumerable<UserRoleAssignment> roleAssignments, string newUrl)
		{
			if (roleAssignments == null)
			{
				return false;
			}
			return _requiredRole.Any(v => HasRoleAssignment(v.Key, v.Value, newUrl, roleAssignments));
		}

		private static bool HasRoleAssignment(string urlRegex, IList<UserRole> requiredRoles, string newUrl, IEnumerable<UserRoleAssignment> userRoleAssignments)
		{
			if (userRoleAssignments == null)
			{
				return false;
			}

			// Anchored at the start and case-insensitive; a null entry in the role list admits any
			// user with a non-null assignment list.
			return Regex.IsMatch(newUrl, "^(?:" + urlRegex + ")", RegexOptions.IgnoreCase) && (requiredRoles.Contains(null) || userRoleAssignments.Any(ra => requiredRoles.Contains(ra.Role)));
		}

		private bool IsExcluded(String newUrl)
		{
			string path = GetPathWithoutQuery(newUrl);
			return _excluded.Any(v => Regex.IsMatch(path, "^(?:" + v + ")$", RegexOptions.IgnoreCase));
		}

		private static string GetPathWithoutQuery(string url)
		{
			int index = url.IndexOfAny(new[] { '?', '#' });
			return index < 0 ? url : url.Substring(0, index);
		}

		private bool IsSecurePath(String newUrl)
		{
			return _securePaths.Any(v => Regex.IsMatch(newUrl, v, RegexOptions.IgnoreCase));
		}

		/// <summary>
		/// Examples with application path "/Site": "/Site/app/x" gives "~/app/x" and "/Site" gives
		/// "~/"; with "/", "/app/x" first becomes "app/x" and then "~/app/x". Paths not under the
		/// application path are returned unchanged.
		/// </summary>
		private static string ReplaceApplicationPathWithTilde(string applicationPath, string newUrl)
		{
			string result = newUrl;
			try
			{
				// The prefix test ignores case, so a differently cased path still gets the "~".
				if (result.StartsWith(applicationPath, StringComparison.OrdinalIgnoreCase))
				{
					result = result.Substring(applicationPath.Length);
					if (result.Length == 0 || result[0] != '/')
					{
						result = "~/" + result;
					}
					else
					{
						result = "~" + result;
					}
				}

				return result;
			}
			catch (Exception ex)
			{
				throw new Exception(String.Format("Error adding tilde to URL for Application Path ({0}) and url ({1})", applicationPath, newUrl), ex);
			}
		}
	}
}
