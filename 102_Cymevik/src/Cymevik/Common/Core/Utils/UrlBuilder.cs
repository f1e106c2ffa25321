/*
 * Builds a site-relative URL from an app-relative path plus an ordered list of name/value pairs,
 * encrypting selected values. Callers build it directly or through CreateForController, call
 * AddParameter any number of times, then call ToAbsoluteUrl. Parameters keep the order they were
 * added in, and duplicate names are all written out. A value is encrypted only when the builder's
 * flag is on and EncryptedValueWhiteList returns a salt for that parameter's name.
 */
using System.Collections.Generic;
using System.Text;
using System.Web;
using CymeVik.Common.Core.Encryption;

namespace CymeVik.Common.Core.Utils
{
    public class UrlBuilder
    {
        public bool EncryptParameters { get; private set; }

        public string Hostname { get; private set; }

        public string Query { get; private set; }
        
        public List<NameValue> Parameters { get; private set; }

        public string Path { get; private set; }

        public int Port { get; private set; }
        
        public string Protocol { get; private set; }

        public UrlBuilder(bool encryptParameters, string path, string query = "")
        {
            EncryptParameters = encryptParameters;
            Path = path;
            Query = query;

            Parameters = new List<NameValue>();
        }

        public void AddParameter<T>(string name, T value)
        {
            this.Parameters.Add(new NameValue(name, value));
        }

        public static UrlBuilder CreateForController(bool encryptParameters, string controller, string action)
        {
            // For example, controller "Orders" and action "Edit" give the path
            // "~/app/Orders/Edit".
            string path = string.Format(MvcUrlTemplate, controller, action);
            return new UrlBuilder(encryptParameters, path, "");
        }

        /// <summary>
        /// Returns the absolute url for this url builder without the hostname portion of the url.
        /// </summary>
        /// <returns>The url without the hostname portion of the url.</returns>
        public string ToAbsoluteUrl()
        {
            StringBuilder url = new StringBuilder(Path);

            // With no parameters the path is returned without a trailing "?".
            if (Parameters.Count > 0)
            {
                url.Append("?");

                for (int i = 0; i < Parameters.Count; i++)
                {
                    NameValue parameter = Parameters[i];

                    if (i > 0)
                    {
                        url.Append("&");
                    }

                    url.Append(parameter.Name);
                    url.Append("=");

                    // Yes! This is hacky. If a value is in the HasSalt dictionary, we want to encrypt it.
                    string salt = EncryptedValueWhiteList.GetSalt(parameter.Name);
                    // A null value becomes an empty string, so the pair is written as "name=" and
                    // is not dropped.
                    object value = (parameter.Value ?? "");

                    // The flag and a non-empty salt are both needed; either alone leaves the value
                    // as plain text.
                    if (!string.IsNullOrEmpty(salt) && this.EncryptParameters)
                    {
                        value = EncryptionUtils.EncryptModelParameter(salt, value);
                    }
                    url.Append(value);
                }
            }

            // VirtualPathUtility resolves the leading "~" against the application's virtual root,
            // so Path must be app-relative or rooted. With the application at "/",
            // "~/app/Orders/Edit?id=5" becomes "/app/Orders/Edit?id=5".
            return VirtualPathUtility.ToAbsolute(url.ToString());
        }

        public string ToExternal()
        {
            return null;
        }

        private const string MvcUrlTemplate = "~/app/{0}/{1}";
    }
}
