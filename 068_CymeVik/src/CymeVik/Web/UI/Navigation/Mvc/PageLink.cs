/*
 * Builds absolute or relative urls from a base url and a query made of alternating name and value
 * arguments. Each value may be encrypted with a salt found for its name, following the
 * EncryptParameters setting unless a caller forces encryption off.
 */
using JetBrains.Annotations;
using CymeVik.Business.Config;
using CymeVik.Common.Core.Encryption;
using CymeVik.Common.Core.Utils;
using System;
using System.Collections.Specialized;
using System.Web;

namespace CymeVik.Web.UI.Navigation.Mvc
{
	/// <summary> Allows for generic building of an endpoint url with its query parameters </summary>
	public class PageLink
	{
		public string BaseUrl { get; private set; }

		public PageLink(string baseUrl)
		{
			BaseUrl = baseUrl;
		}

		public string GetRelativeUrlNoParameters()
		{
			return GetRelativeUrl(new object[0]);
		}

		public string GetUrlNoParameters()
		{
			return GetUrl(new object[0]);
		}

		protected string GetRelativeUrl(params object[] parameters)
		{
			NameValueCollection query = BuildQuery(parameters);

			return GetRelativeBaseUrl() + "?" + query;
		}

		protected string GetRelativeUrl([NotNull]string queryString)
		{
			return GetRelativeBaseUrl() + "?" + queryString;
		}

		protected string GetUnencryptedUrl(params object[] parameters)
		{
			return GetUrl(BuildQuery(false, parameters).ToString());
		}

		protected string GetUrl([NotNull]string queryString)
		{
			var urlBuilder = new UriBuilder(UrlUtils.CreateExternalUrl(BaseUrl, null));

			urlBuilder.Query = queryString;

			return urlBuilder.ToString();
		}

		/// <summary>
		/// Subclasses pass pairs such as (name, 5); a call with a single string argument binds to
		/// the query-string overload instead.
		/// </summary>
		protected string GetUrl(params object[] parameters)
		{
			return GetUrl(BuildQuery(parameters).ToString());
		}

		private static NameValueCollection BuildQuery(bool encrypt, params object[] parameters)
		{
			var query = HttpUtility.ParseQueryString("");

			// The index advances twice per pass, so the array must hold an even count:
			// unencrypted, ("a", 1, "b", null) yields a=1&b= and a repeated name keeps its last
			// value.
			for (var i = 0; i < parameters.Length; i++)
			{
				var name = parameters[i++].ToString();

				var value = "";

				if (parameters[i] != null)
				{
					value = parameters[i].ToString();
				}

				string salt = EncryptedValueWhiteList.GetSalt(name);

				if (!string.IsNullOrEmpty(salt) & encrypt)
				{
					value = EncryptionUtils.EncryptModelParameter(salt, value);
				}

				query[name] = value;
			}

			return query;
		}

		private static NameValueCollection BuildQuery(params object[] parameters)
		{
			return BuildQuery(ApplicationContext.CymeVikSettings.EncryptParameters, parameters);
		}

		private string GetRelativeBaseUrl()
		{
			// Drops the first two characters, expecting BaseUrl to begin with "~/"; with no
			// parameters the relative url ends in a bare "?".
			return BaseUrl.Substring(2);
		}
	}
}
