/*
 * Holds regexes for paths served without login and reports whether a URL's path, after cutting off
 * any query or fragment, matches one of them anywhere in the path, ignoring case.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace CymeVik.Web.UI.Security
{
	public class InsecureUrls
	{
		private static readonly InsecureUrls _instance = new InsecureUrls();
		public static InsecureUrls Instance
		{
			get { return _instance; }
		}

		private readonly IList<string> _inSecureUrls = new List<string>();

		public InsecureUrls()
		{
			Add("/Account/Login.aspx");
			Add("/Errors");
			_inSecureUrls.Add(".*[.]css$");
			_inSecureUrls.Add(".*[.]js$");
			_inSecureUrls.Add(".*/Login.aspx$");
			_inSecureUrls.Add(".*WebResource[.]axd$");
		}

		public bool IsInsecureUrl(String url)
		{
			int queryIndex = url.IndexOfAny(new[] { '?', '#' });
			String path = queryIndex < 0 ? url : url.Substring(0, queryIndex);
			foreach (String entry in _inSecureUrls)
			{
				if (Regex.IsMatch(path, entry, RegexOptions.IgnoreCase))
				{
					return true;
				}
			}
			return false;
		}

		private void Add(String urlRegex)
		{
			// A leading "~" is dropped so app-relative entries can match inside raw request paths,
			// e.g. "~/Errors" becomes "/Errors".
			if (urlRegex.StartsWith("~"))
			{
				urlRegex = urlRegex.Substring(1);
			}
			_inSecureUrls.Add(urlRegex);
		}
	}
}
